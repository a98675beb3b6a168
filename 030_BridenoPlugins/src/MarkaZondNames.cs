/*
 * Turns a one-byte code into a fixed 13-byte record. The record is a 6-byte class label, one mode
 * byte and a 6-byte device name. GetZondNameArr decodes the byte, and StrLen space-pads or cuts
 * each text field and encodes it in Windows-1251.
 */
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    public abstract class MarkaZondNames
    {
        public static byte[] GetZondNameArr(byte n)
        {
            // Bits 3 to 7 pick the device and bits 0 to 1 the mode; e.g. n = 33 (0b00100001) gives
            // type 4, pr 1, so "ИГД", rab 1, "ИСГ-103".
            int type = n >> 3;
            int pr = n & 3;
            int rab = 0;
            string name = "";
            string des = "";
            // Mode 3 selects the ИК family with rab fixed at 1; types other than 1 or 2 leave name
            // empty, which is written as six spaces.
            if (pr == 3)
            {
                rab = 1;
                des = "ИК";
                if (type == 1) { name = "ИК"; }
                else if (type == 2) { name = "ИГН"; }
            }
            else
            {
                rab = pr;
                des = "ИГД";
                switch (type)
                {
                    case 1: name = "ИМС-101М"; break;
                    case 2: name = "ИМС-100М"; break;
                    case 3: name = "Кар-05 (Kar05)"; break;
                    case 4: name = "ИСГ-103"; break;
                    case 5: name = "ИСГ-104"; break;
                    case 6: name = "ИНС-102"; break;
                    case 7: name = "ИНС-101М"; break;
                    case 8: name = "ИНС-104"; break;
                    case 9: name = "ИГН"; break;
                    default: name = ""; break;
                }
            }

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            var bin = new System.IO.BinaryWriter(stream);
            bin.Write(StrLen(des, 6));
            bin.Write((byte)rab);
            bin.Write(StrLen(name, 6));
            return stream.ToArray();
        }

        private static byte[] StrLen(object str, int c)
        {
            // Longer text is cut to c characters, so "Кар-05 (Kar05)" becomes "Кар-05".
            if(((string)str).Length > c) { str = ((string)str).Substring(0, c); }
            while (((string)str).Length < c) { str = str + " "; }
            // Code page 1251 is single-byte, so each field is exactly c bytes.
            return Encoding.GetEncoding(1251).GetBytes((string)str);
        }
    }
}
