/*
 * Specialises BaseGKS with fixed answers: the status channel number is always 0, and both the
 * header and every frame built from a RegData are null.
 */
using System.Net.Sockets;
using Microsoft.Win32;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public class SGK_SRRK_AKIPS : BaseGKS
    {
        public override int StatusChNum
        {
            get
            {
                return 0;
            }
        }
        public override byte[] GetHeader()
        {
            return null;
        }
        public override byte[] GetFrame(RegData rd)
        {
            return null;
        }
    }
}
