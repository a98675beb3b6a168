/*
 * Adapts the generic HRZ reader to an SKU-type topograph. Interval data is written as a flat run
 * of AMK2000SKU binary records, and every record and condition is accepted. Conditions come from
 * text in the header file, not from interval data.
 */
using System;
using System.Text;
using Brideno.Plugins;
using System.IO.Ports;
using Brideno.Registration;
using System.IO;

namespace Brideno
{
    public class MAK9_SK_HRZ_Reader : HrzReader
    {
        AMK2000SKU m_dev;
        int m_PortStreamIndex;
        String m_uid;

        protected override void BeforeWriteInterval(Registration.IntervalInfo info, Registration.RecSession s, String intervalFile, HrzHeader hdr, string condition)
        {
            // FileMode.Create truncates any existing interval file; each RegData becomes one
            // binary block of five AsInt column values.
            using (FileStream fs = new FileStream(intervalFile, FileMode.Create)) {
                // One record object is reused, but all five fields are reassigned on every pass,
                // so no values carry over between rows.
                AMK2000SKU.DATARECORD dr = new AMK2000SKU.DATARECORD();
                foreach (RegData rd in info.Data) {
                    dr.Value1 = rd.Column1.AsInt();
                    dr.Value2 = rd.Column2.AsInt();
                    dr.Value3 = rd.Column3.AsInt();
                    dr.Value4 = rd.Column4.AsInt();
                    dr.Value5 = rd.Column5.AsInt();
                    byte[] blk = dr.GetByteArray();
                    fs.Write(blk, 0, blk.Length);
                }
            }
        }

        public override int AsmID { get { return (int)DeviceIdentificators.SGD_SKU; } }
        public override int PribType { get { return (int)PribItems.SGD_SK; } }
        protected override bool PrepareRdForInterval(RegData rd)
        {
            return true;
        }
        public override string DeviceName{get {return "СГД-С КС топограф"; } }
        public override string DefaultPlanshet {
            get {
                return "49";
            }
        }

        public MAK9_SK_HRZ_Reader()
        {
        }
        protected override bool ConditionTrue(RegData rd, HrzHeader hdr, string condition)
        {
            return true;
        }
        protected override string[] GetConditions(HrzHeader hdr)
        {
            //this device has no condition value in the interval, but in the header.
            //Therefore the conditions are being extracted differntly
            MemoryStream ms = null;
            try {
                Byte[] address = System.Text.Encoding.UTF8.GetBytes("CONDITIONS ");
                using (FileStream fs = new FileStream(hdr.HrzFilePath, FileMode.Open)) {
                    var buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // Finds the first occurrence of the marker in the whole file; if it is absent,
                    // the single condition "0" is used.
                    var i = Brideno.Plugins.AMK2000SKU.IndexOf(buffer, address);
                    if (i < 0) return new string[] { "0" };
                    // After the full read the stream sits at end of file, so it is moved to just
                    // past the marker.
                    fs.Seek(i + address.Length, SeekOrigin.Begin);
                    ms = new MemoryStream();
                    var chunk = new byte[256];
                    int read;
                    // More than five bytes after the marker falls back to "0"; "12 5" plus one
                    // zero byte, which is five bytes, is accepted.
                    while ((read = fs.Read(chunk, 0, chunk.Length)) > 0) {
                        ms.Write(chunk, 0, read);
                        // должно быть не больше 5 цифр
                        if (ms.Length > 5) return new string[] { "0" };
                    }
                    // GetBuffer can be longer than the data, so only Length bytes are decoded;
                    // trimming and splitting gives {"12","5"}.
                    return Encoding.ASCII.GetString(ms.GetBuffer(), 0, (int)ms.Length).Trim(' ', '\0').Split(' ');
                }
            }
            catch {
                // Any read or decoding error also yields the single "0" condition.
                return new string[] { "0" };
            } finally {
                if (ms != null) ms.Dispose();
            }
        }
    }
}
