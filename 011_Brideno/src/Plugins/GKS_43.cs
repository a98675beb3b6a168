/*
 * GKS variant with no status channels that builds form frames: channel-1 packets pass through
 * unchanged, and other packets become their first 16 data entries, each written with Write2.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class GKS_43 : BaseGKS
    {
        public override int StatusChNum { get { return 0; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] GetFrame(RegData rd)
        {
            if (rd.Channel == 1)
                return rd.data;
            MemoryStream memoryStream = new MemoryStream();
            for (int i = 0; i < 16; i++)
                Write2(memoryStream, rd.data[i]);
            return memoryStream.ToArray();
        }
    }
}
