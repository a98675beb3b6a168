/*
 * Keeps the latest data frame that carries new data, reads the module's ID number from it on
 * request, exports each recorded interval as a LIS file and adds two averaged channels.
 * RegDataReceived feeds LastData, and ReadID depends on it: ReadID sends a request command, waits,
 * then decodes the number from whatever frame is latest through ReadNum.
 */
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;
using System;
using System.IO;

namespace Brideno.Plugins
{
    public class PIMS_90_256 : BasePlugin
    {
        private string ModuleName = "ПИМС-90-256";
        private string Mnem = "PNGD";
        /// <summary>
        /// Stays null until the first frame with HasNewData arrives; until then ReadID does nothing
        /// but open and close the progress window.
        /// </summary>
        protected RegData LastData = null;

        public override void StartRegistring()
        {
            base.StartRegistring();
        }

        public override void RegDataReceived(RegData raw)
        {
            if (raw.HasNewData)
            {
                LastData = raw;
            }
        }


        /// <summary>
        /// Copies idSizeBytes/2 words from data[offset] into a stream as little-endian bytes and
        /// returns the 16-bit value at byte sNOffset + 4 as decimal text. With ReadID's arguments
        /// (32, 128, 48) it copies data[32..95] and reads bytes 52–53, which is the word data[58];
        /// sNOffset + 6 must not exceed idSizeBytes.
        /// </summary>
        public string ReadNum(ushort[] data, int offset, int idSizeBytes, int sNOffset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < idSizeBytes/2; i++)
            {
                bw.Write(data[i + offset]);
            }
            ms.Position = sNOffset + 4; // ИД номер читаем с 4 байта данных идентификационной записи
            return br.ReadUInt16().ToString();
        }
        public async System.Threading.Tasks.Task ReadID()
        {
            // The finally block closes progress only when ShowAsync reported it open, which
            // includes the early return when no frame exists.
            bool prog = await Progress.ShowAsync("Считывание идентификационной записи", true);
            try
            {
                if (LastData != null)
                {
                    Registrator.SendRegComand(new RegCommand("cmd_prm 0 0xE502 100 64   0 0 0 0 "), this);
                    
                    // The pause lets RegDataReceived replace LastData with frames received after
                    // the request.
                    await System.Threading.Tasks.Task.Delay(3000);
                    
                    System.Threading.Thread.Sleep(50);
                    GlobalUI.UI.DoEvents();
                    string data = ReadNum(LastData.DataB, 32, 128, 48);
                    Planshet.PriborNumber.SetNumber(ModuleName, data);
                    Registrator.SendRegComand(new RegCommand("cmd_prm 0 0xE001 6144 7600   0 0 0 0"), this);
                }
                else
                    return;
            }
            finally
            {
                if (prog)
                    await Progress.CloseAsync();
            }
        }
        public override void WritingInterval(string fileName, Registration.IntervalInfo info, RecSession session)
        {
            foreach (var fileType in new string[] { "KASKAD_LIS" })
            {
                string dir = System.IO.Path.Combine(RegPaths.RecordedDataPath, fileType);
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // For fileName "run1.dat" this yields RecordedDataPath/KASKAD_LIS/run1_PNGD.lis,
                // built from the template PNGD_TEMPL.lis in ConstPath.
                var path = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(fileName) + "_" + Mnem + ".lis");
                if (fileType.ToUpper() == "KASKAD_LIS")
                {
                    KaskadLISWriter lisWriter = new KaskadLISWriter();
                    string templ = Path.Combine(RegPaths.ConstPath, Mnem + "_TEMPL.lis");
                    lisWriter.WriteLIS_PNGE(path, templ, session, info, Mnem.ToUpper());
                }
                info.OtherFormatFiles.Add(path);
            }
        }
        /// <summary>
        /// The divisors 12 and 8 are fixed, so an absent SH array counts as 0 instead of shrinking
        /// the average.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            double sumIts = 0;
            double sumCTs = 0;

            for (int i = 2; i <= 13; i++)
            {
                var v = GetSum(data, i);
                sumIts += v;
            }

            for (int i = 15; i <= 22; i++)
            {
                var v = GetSum(data, i);
                sumCTs += v;
            }

            data.Chanels["k_itcr"] = sumIts / 12;
            data.Chanels["k_ctcr"] = sumCTs / 8;
        }

        /// <summary>
        /// Sums elements 2 to 255 (254 values) of the array keyed "SH" + num; returns 0 when the
        /// key is absent and needs at least 256 elements otherwise.
        /// </summary>
        private double GetSum(RegistredData data, int num)
        {
            string key = $"SH{num}";

            double v = 0;
            if (data.FloatArray.ContainsKey(key))
            {
                var val = data.FloatArray[key];
                for (int i = 2; i <= 255; i++)
                {
                    float v1 = val[i];
                    v += v1;
                }
            }

            return v;
        }
    }

}
