/*
 * Collects a parameter block that the registrator sends a few bytes at a time, decodes it into a
 * sample count and thirteen measured values, and stores them as curve constants in a per-plugin
 * file keyed by that count. RegDataReceived drives the flow. While the status code in word 14 says
 * block bytes are arriving, SaveData fills the shared buffer. When the status changes,
 * ReadCriteries parses the buffer, and later packets get the sample count written into words 28
 * and 29.
 */
using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace Brideno.Plugins
{
    public class Drameno42P : BasePlugin
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void BeforeGetSerialNumbers()
        {
            // The base handler runs first, then the criteria file is rewritten from whatever the
            // buffer currently holds.
            base.BeforeGetSerialNumbers();
            ReadCriteries();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
            Progress.Close();
        }
        /// <summary>
        /// Byte image of the parameter block; it has 256 entries, so any high byte from SaveData is
        /// a valid index.
        /// </summary>
        byte[] data = new byte[256];
        /// <summary>
        /// Holds the last value of word 30; a packet counts as new only when this word changes.
        /// </summary>
        int akt73_time_10_of_sec;
        int progress_count;
        int samples;
        /// <summary>
        /// Set while block bytes are being received, so the progress window opens only on the first
        /// such packet and parsing happens once, when reception ends.
        /// </summary>
        bool New_Data_Started = false;
        /// <summary>
        /// Once set, every later packet, new or not, carries the sample count.
        /// </summary>
        bool Akt73_Started = false;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            bool has_new_akt73_time;
            int akt73_1 = raw.DataB[30];
            // A packet is handled only when word 30 differs from the value seen in the previous packet.
            has_new_akt73_time = akt73_1 != akt73_time_10_of_sec;
            akt73_time_10_of_sec = akt73_1;
            if (has_new_akt73_time && raw.HasNewData)
            {
                if (IzmTerminate(raw))
                {
                    if (!New_Data_Started)
                        Progress.Show("Receiving registrator data...", false);
                    SaveData(raw.DataB);
                    New_Data_Started = true;
                    Akt73_Started = false;
                    // The counter is passed before it is incremented, and it restarts from zero
                    // after reception ends.
                    Progress.SetValue(progress_count++, 200);
                }
                else
                {
                    progress_count = 0;
                    // Only the first packet after reception parses the buffer and reports; further
                    // packets with another status just keep the flag cleared.
                    if (New_Data_Started)
                    {
                        ReadCriteries();
                        Akt73_Started = true;
                        Progress.Close();
                        SentTextMessage(((XmlSerrializedObject)Planshet).Name, "Registration started in non-populated mode. Checking time is " + samples.ToString(), NotifyIconType.Info);
                    }
                    New_Data_Started = false;
                }
            }
            if (Akt73_Started)
            {
                // The 32-bit count is split over two 16-bit words, with the low half in word 29
                // and the high half in word 28. For example, 70000 (0x11170) gives 0x1170 and
                // 0x0001.
                raw.DataB[29] = (ushort)(samples & 0xFFFF);
                raw.DataB[28] = (ushort)(samples >> 16);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ReadCriteries()
        {
            MemoryStream mem=new MemoryStream(data);
            BinaryReader rd = new BinaryReader(mem);
            // BinaryReader reads little-endian, so the count comes from bytes 0 to 3, with byte 0
            // lowest.
            samples = rd.ReadInt32();
            // Four floats follow at offsets 78 to 93, and nine doubles at 98 to 169; the bytes in
            // between are skipped.
            mem.Position = 78;
            float currCount = rd.ReadSingle();
            float currCountMean = rd.ReadSingle();
            float outm_1 = rd.ReadSingle();
            float outm_2 = rd.ReadSingle();
            mem.Position = 98;
            double outm_3 = rd.ReadDouble();
            double outm_4 = rd.ReadDouble();
            double outm_5 = rd.ReadDouble();
            double outm_6 = rd.ReadDouble();
            double outm_7 = rd.ReadDouble();
            double outm_8 = rd.ReadDouble();
            double outm_9 = rd.ReadDouble();
            double outm_10 = rd.ReadDouble();
            double outm_11 = rd.ReadDouble();
            string cri_path=RegPaths.ConstPath;
            string cri_file = cri_path + "Drameno42P" + ".cri";
            ConstantsCollection col;
            // Without an existing file a fresh collection is started, and Save then creates the
            // file.
            if (!File.Exists(cri_file))
            {
                col = new ConstantsCollection();
            }
            else
            {
                col = ConstantsCollection.FromFile(cri_file);
            }
            // Each group is filed under the decimal text of the sample count, with an identifier
            // and one name per value.
            SetCurveConstants(col, samples, "outm_u1", new string[] { "Напряжение" }, new double[] { currCount });
            SetCurveConstants(col, samples, "outm_schum_1", new string[] { "Темп. иммерсионной жидкости±1°C", "Высота столба жидкости±1см", "Напряж. моста ±1°C" }, new double[] { currCountMean, outm_1, outm_2 });
            SetCurveConstants(col, samples, "outm_ampl",new string[] { "СЧ min", "СЧ ср", "ПЧС", "СПС", "ПС", "ТВС", "ВГ", "Временной график", "Резерв" }, new double[] { outm_3,outm_4,outm_5,outm_6,outm_7,outm_8,outm_9,outm_10,outm_11});
            col.Save(cri_file);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetCurveConstants(ConstantsCollection collection, int key,string ID, string[] names, double[] consts)
        {
            // Names and values are paired by index, so consts must have at least as many entries
            // as names.
            CurveConstants constant = new CurveConstants(ID);
            for(int i = 0; i < names.Length; i++)
            {
                constant.Collection.Add(new Constant(names[i], consts[i]));
            }
            collection.SetCurveConstants(key.ToString(), constant);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveData(ushort[] src)
        {
            byte lb, hb;
            // Each of the first 14 words carries one byte and its address: the high byte is the
            // buffer index and the low byte is the value, so 0x1234 stores 0x34 at data[0x12].
            for (int i = 0; i < 14; i++)
            {
                ushort s = src[i];
                hb = (byte)(s >> 8);
                // Shifting left as a ushort drops the high byte, and shifting back yields the low
                // byte.
                lb = (byte)((ushort)(s << 8) >> 8);
                data[hb] = lb;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IzmStarted(RegData raw)
        {
            // Tests whether the status code in the high byte of word 14 is zero.
            return (raw.DataB[14]>>8 )== 0x00;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IzmTerminate(RegData raw)
        {
            // Status code 0x40 in the high byte of word 14 marks packets that carry block bytes.
            return (raw.DataB[14] >> 8) == 0x40;
        }
    }
}
