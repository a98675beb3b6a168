/*
 * Restores flash-recorded intervals by passing each stored frame through a private AMK2000SKU
 * instance, which assembles the acoustic waves and blanks channels of failed modules. Zone layout
 * values are set in the constructor, replaced when an interval opens, and, before the .dat file is
 * scanned, chosen by its size.
 */
using System.IO;

namespace Brideno.Plugins
{

    public class AMK2000SKUFlashDataRestorer : FlashDataRestorer
    {
        /// <summary>
        /// Upper-case part of the device name of the records this restorer takes
        /// (UniversalRestorer.SearchName): the complex's name, HorizComplex.AMK2000_CKU.
        /// </summary>
        public const string StaticName = "АМК-2000СКУ";

        //Конструктор
        public AMK2000SKUFlashDataRestorer()
            : base()
        {
            ReplaceDepth = false;
            // The Plugin field initializer runs before this body, so DataStart (84) is available,
            // giving 34.
            MainDataOffset = Plugin.DataStart - 50;
            ZoneSizeBytes = 4096;
            ZonesDelta = 8;
            FileZoneOffset = 23576;
            DoScanDatFile = true;
        }
        private int FrameCounter = 0;
        AMK2000SKU Plugin = new AMK2000SKU();

        protected override string RestoreInterval(string intervalFile, string datFile, MtPhysDataReader physReader)
        {
            if (datFile != null && File.Exists(datFile))
            {
                bool is42 = new FileInfo(datFile).Length > 1500000000;
                if (!DatFileScaned)
                {
                    // Files above 1.5e9 bytes use offset 23576, smaller ones 6000.
                    FileZoneOffset = is42 ? 23576 : 6000;
                }
            }
            return base.RestoreInterval(intervalFile, datFile, physReader);
        }

        protected override void AfterOpenInterval(Registration.RecordInterval interval)
        {
            base.AfterOpenInterval(interval);
            ZonesDelta = 12;
            // 12 zones of 512 bytes gives 6144.
            ZoneSizeBytes = ZonesDelta * 512;
        }

        protected override bool PrepareData(RegData rd)
        {
            Plugin.RegDataReceived(rd);
            // Written after RegDataReceived replaced DataB, so it lands in the new array; the
            // counter is truncated to a byte and wraps after 255.
            rd.DataB[46] = (byte)(FrameCounter++);
            return true;
        }

        public override void PrepareRegistredData(RegistredData data, RegData rd)
        {
            Plugin.PrepareChannes(data);
        }
    }
}
