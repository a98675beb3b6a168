/*
 * Writes frames with a 400-byte zero header, then for each record the depth twice, a mark flag
 * between two zero ushorts, and 1024 DataB values; no control is offered.
 */
using Brideno.Plugins.GKS;
using System.Linq;
using System.IO;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    public class GTR_SGK : BaseGKS
    {

        public override int StatusChNum { get { return 29; } }


        public override byte[] GetHeader()
        {
            return new byte[400];
        }

        public override byte[] GetFrame(RegData rd)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(rd.DepthCM);
            bw.Write(rd.DepthCM);
            bw.Write((ushort)0);
            ushort mark = (ushort)(rd.Mark.MMPresent ? 1 : 0);
            bw.Write(mark);
            bw.Write((ushort)0);
            // Copies DataB indices 41 through 1064, which is 1024 values, so DataB needs at least
            // 1065 entries; indices 0 to 40 are never written.
            for (int i = 41; i < 1065; i++)
            {
                bw.Write(rd.DataB[i]);
            }
            return ms.ToArray();
        }
        public override object GetControl(object param)
        {
            return null;
        }

    }
}
