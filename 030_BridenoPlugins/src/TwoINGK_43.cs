/*
 * Builds binary records: GetHeader returns 270 zero bytes, and GetFrame writes depth, a mark flag
 * written twice, then 128 channel values read from DataB.
 */
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    public class TwoINGK_43 : BaseGKS
    {
        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
        }

        public override int StatusChNum => 158;

        public override byte[] GetHeader()
        {
            return new byte[270];
        }

        public override byte[] GetFrame(RegData rd)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);

            writer.Write(rd.DepthCM); // 4 байта
            // The mark is 1 when MMPresent is set and 0 otherwise.
            ushort mark = (ushort)(rd.Mark.MMPresent ? 1 : 0);
            writer.Write(mark); // 2 байта
            writer.Write(mark); // 2 байта

            // The two loops together copy DataB[2] through DataB[129] in order, since i=1 reads
            // index 2.
            for (int i = 1; i < 65; i++)
            {
                writer.Write(rd.DataB[i + 1]);
            }
            for (int i = 65; i < 129; i++)
            {
                writer.Write(rd.DataB[i + 1]);
            }

            return ms.ToArray();
        }
    }
}
