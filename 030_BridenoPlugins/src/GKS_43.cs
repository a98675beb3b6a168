/*
 * Turns a RegData record into a binary frame: the depth twice, DataB[0], a ushort mark flag,
 * DataB[257], then 256 DataB values; all other behaviour comes from BaseGKS.
 */
using Brideno.Plugins.GKS;
using System.Linq;
using System.IO;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    public class GKS_43 : BaseGKS
    {
        public override int StatusChNum
        {
            get { return 257; }
        }
        public override byte[] GetFrame(RegData rd)
         {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(rd.DepthCM);
            bw.Write(rd.DepthCM);
            bw.Write(rd.DataB[0]);
            ushort mark = (ushort)(rd.Mark.MMPresent ? 1 : 0);
            bw.Write(mark);
            // DataB needs at least 258 entries: indices 0 and 257 go into the header part, and 1
            // to 256 follow in the loop.
            bw.Write(rd.DataB[257]);

            for (int i = 1; i <= 256; i++)
            {
                bw.Write(rd.DataB[i]);
            }
            return ms.ToArray();
        }
    }
}
