/*
 * Derives two channel values from three named inputs, and splits each new raw block into 50
 * records. Each record carries the latest value seen for each of four record types, and that state
 * persists between calls.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class ShipK : ShipPlugin
    {
        /// <summary>
        /// Last value per record type, kept across Extract calls.
        /// </summary>
        int sh1 = 0;
        int sh2 = 0;
        int sh3 = 0;
        int sh5 = 0;

        protected override void CalcTP(Dictionary<string, double> ch)
        {
            if (ch.ContainsKey("Ц1 Рн1") && ch.ContainsKey("Ц1 Рв") && ch.ContainsKey("Ц1 Wн1"))
            {
                try
                {
                    // Mask 0 only reads the floating-point control word; the full-mask call
                    // restores it after each computation.
                    int a = _controlfp(0, 0);
                    double P = PValue(ch["Ц1 Wн1"], ch["Ц1 Рн1"]);
                    _controlfp(a, uint.MaxValue);

                    int b = _controlfp(0, 0);
                    double t = TxValue(ch["Ц1 Рв"]);
                    _controlfp(b, uint.MaxValue);

                    Utils.Set(ch, "Ц1 P/Pkp", P);
                    Utils.Set(ch, "Ц1 Kp", t);
                }
                catch (DivideByZeroException)
                {
                }
            }
        }

        protected override List<RegData> Extract(RegData rd)
        {
            List<RegData> list = new List<RegData>();
            if (!rd.HasNewData)
            {
                return list;
            }
            ushort[] data = rd.DataB;
            // Fifty four-word records; index 198 is read, so DataB needs at least 199 words.
            for (int i = 0; i < 50; i++)
            {
                int temp = i * 4;
                // The top four bits pick the type: 0x2ABC >> 12 = 2, so sh3 takes word two. Types
                // 4 to 15 still emit a record.
                switch (data[temp] >> 12)
                {
                    case 0x0:
                        sh1 = data[temp + 2];
                        break;
                    case 0x1:
                        sh2 = data[temp + 2];
                        break;
                    case 0x2:
                        sh3 = data[temp + 2];
                        break;
                    case 0x3:
                        sh5 = data[temp + 2];
                        break;
                    default:
                        break;
                }
                ushort[] newdata = new ushort[5];
                newdata[0] = (ushort)sh1;
                newdata[1] = (ushort)sh2;
                newdata[2] = (ushort)sh3;
                newdata[3] = data[1];
                newdata[4] = (ushort)sh5;
                var nrd = rd.Clone();
                nrd.DataB = newdata;
                list.Add(nrd);
            }
            return list;
        }
    }
}
