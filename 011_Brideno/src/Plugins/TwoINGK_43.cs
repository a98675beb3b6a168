/*
 * Specialises BaseGKS with status channel 0 and a null header and frames, and marks certain
 * received records in place.
 */
using System;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class TwoINGK_43 : BaseGKS
    {
        public override void RegDataReceived(RegData raw)
        {
            // Only class 0x25 records whose log is exactly 71 bytes are changed; ORing 0x80 sets
            // the top bit of byte 3, so 0x12 becomes 0x92.
            if (raw.InClasses(0x25))
            {
                if (raw.Log.Length == 71)
                    //Идентификатор
                    raw.Log[3] = (byte)(raw.Log[3] | 0x80);
            }
        }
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
