/*
 * Plugin that overrides BasePlugin's record start, record stop and raw-data hooks. It keeps a
 * recording flag, a packet list, a packet count and a file index, and imports one native
 * conversion routine.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno.Registration.Chart;
namespace Brideno.Plugins
{
    public class EMDST_MP : BasePlugin
    {
        private bool isRecording;
        private List<byte[]> packets;
        private int packetCount;
        private int fileIndex;

        public override void StartRecord()
        {
        }

        /// <summary>
        /// Binds ConvFile in ConvertEmdsR3.dll with the stdcall convention. The path is marshalled
        /// as an ANSI C string, and the bool goes by default as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("ConvertEmdsR3.dll", EntryPoint = "ConvFile", CallingConvention = CallingConvention.StdCall)]
        private static extern void ConvertFile([MarshalAs(UnmanagedType.LPStr)] string path, bool option);

        public override void StopRecord()
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
