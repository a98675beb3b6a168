using System;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Plugins.GKS;

namespace Brideno.Plugins
{
    public class KND : BaseGKS
    {
        KNDControl ctrl;
        System.Text.Encoding CP1251;

        public override byte[] GetFrame(RegData rd)
        {
            CP1251 = System.Text.Encoding.GetEncoding(1251);
            // The reading numbered 1 is sent as a header instead of a data frame.
            if (rd.num == 1) return MakeHeader(null);
            return MakeFrame(rd);
        }
        public override object GetControl(object param)
        {
            if (ctrl == null)
            {
                ctrl = new KNDControl();
                ctrl.HeaderMode = true;
            }
            return ctrl;
        }

        bool HeaderMode
        {
            get { return ctrl != null && ctrl.HeaderMode; }
        }

        public override void RegDataReceived(RegData raw)
        {
            // Header mode stays on only while the current reading is number 1.
            if (ctrl != null)
                ctrl.HeaderMode = raw.num == 1;
        }

        public byte[] MakeFrame(RegData rd)
        {
            int c = 0;
            // Layout: bytes 0-2 signature, 3-4 length, 5-6 data type, 7-8 kBat, 9-10 kCh, and
            // 2-byte readings from byte 11 on.
            byte[] rez = new byte[4 + 4800 * 2];//lng
            // Only the first three bytes of the five-byte signature are copied, so the checksum
            // byte it computes never reaches the frame.
            Array.Copy(MakeSignature("GKS", 4), rez, 3);
            // The length is counted in 16-bit words: 9604 bytes gives 4802.
            Array.Copy(BitConverter.GetBytes((short)(rez.Length / 2)), 0, rez, 3, 2);
            Array.Copy(BitConverter.GetBytes((short)3), 0, rez, 5, 2); //тип данных - данные ВП
            Array.Copy(BitConverter.GetBytes(rd.cpu.kBat), 0, rez, 7, 2);
            Array.Copy(BitConverter.GetBytes(rd.cpu.kCh), 0, rez, 9, 2);
            // Fewer than 4800 readings leave the remaining slots zero, and more are dropped.
            for (int i = 0; i < 4800; i++)
            {
                if (i < rd.tv.Count)
                {
                    ushort u16 = rd.tv[i];

                    Array.Copy(BitConverter.GetBytes(u16), 0, rez, 11 + i * 2, 2);
                    c += u16;
                }
                else
                {

                    break;
                }
            }
            // The checksum is the sum of the stored readings halved, XORed with 0xFF, keeping the
            // low byte. A sum of 1000 gives 0xFF ^ 500, stored as 0x0B.
            rez[rez.Length - 1] = (byte)(0xFF ^ (c >> 1));
            return rez;
        }

        public override byte[] GetHeader() { return null; }

        public byte[] MakeHeader(WellInfo w)
        {
            // 4 + 272 + 2560 = 2836 bytes, with a length field of 1418 words.
            byte[] rez = new byte[4 + 68 * 2 * 2 + 20 * 128];
            Array.Copy(MakeSignature("GKS", 4), rez, 3);
            Array.Copy(BitConverter.GetBytes((short)(rez.Length / 2)), 0, rez, 3, 2);
            // Marks every second byte from word 68 on with 255 before the text fields are written.
            for (int i = 68; i < 68 * 3 + 20 * 64; i++) rez[5 + i * 2] = 255;
            // Text fields start at word offsets 0, 10, 20 and 40 past byte 5.
            Array.Copy(CP1251.GetBytes(StrConst.commonUserName), 0, rez, 5 + 0 * 2, StrConst.commonUserName.Length);

            if (SText != null)
            {
                byte[] bySText = CP1251.GetBytes(SText);
                Array.Copy(bySText, 0, rez, 5 + 10 * 2, bySText.Length);
            }

            Array.Copy(CP1251.GetBytes(ctrl.ScheduleName), 0, rez, 5 + 20 * 2, ctrl.ScheduleName.Length);
            Array.Copy(CP1251.GetBytes(ctrl.AreaName), 0, rez, 5 + 40 * 2, ctrl.AreaName.Length);
            if (SSubject != null)
            {
                byte[] bySubject = CP1251.GetBytes(SSubject);
                // The subject is cut to 256 bytes at byte 277.
                int len = Math.Min(bySubject.Length, 2 * 128);
                Array.Copy(bySubject, 0, rez, 5 + 68 * 2 * 2, len);
            }
            // The date and time go in as 2-byte little-endian values from byte 747.
            Array.Copy(BitConverter.GetBytes(DateTime.Now.Year), 0, rez, 5 + 742, 2);
            Array.Copy(BitConverter.GetBytes(DateTime.Now.Month), 0, rez, 5 + 744, 2);
            Array.Copy(BitConverter.GetBytes(DateTime.Now.Day), 0, rez, 5 + 746, 2);
            Array.Copy(BitConverter.GetBytes((ushort)DateTime.Now.Hour), 0, rez, 5 + 748, 2);
            Array.Copy(BitConverter.GetBytes((ushort)DateTime.Now.Minute), 0, rez, 5 + 750, 2);
            Array.Copy(BitConverter.GetBytes((ushort)DateTime.Now.Second), 0, rez, 5 + 752, 2);
            return rez;
        }
        byte[] MakeSignature(string a, int mlng)
        {
            char[] z = a.ToCharArray();
            byte[] rez = new byte[mlng + 1];
            // A signature longer than mlng returns null.
            if (a.Length > mlng) return null;
            for (int i = 0; i < a.Length; i++)
                rez[i] = (byte)z[i];
            rez[mlng] = 255;
            int er = 0;
            for (int i = 0; i < mlng; i++)
                er = er + rez[i];
            // The checksum is the sum of the first mlng bytes shifted right by 2, XORed with 255.
            // For "GKS" the sum is 71+75+83 = 229, and 255 ^ 57 = 198.
            rez[mlng] = (byte)(255 ^ (er >> 2));
            return rez;
        }
    }
}
