using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// Telemetry packet header fields, declared in the order they appear.
    /// </summary>
    public class MainHeader
    {

        public ushort Length { get; set; }
        public byte SegmentsNum { get; set; }
        public byte SegmentCurr { get; set; }
        public byte Counter { get; set; }
        public byte NumModules { get; set; }
        public uint SysTime { get; set; }
        public byte Report { get; set; }
        public byte TlmSpeed { get; set; }
        public ushort CmdCrc { get; set; }
        public ushort Reserved1 { get; set; }
        public byte nCmd { get; set; }
        public byte Reply { get; set; }
        public byte RsDeepness { get; set; }
        public byte Reserved2 { get; set; }

        public ushort CRC16 { get; set; }
        /// <summary>
        /// Only this class can set this flag, so it stays false unless code inside the class
        /// assigns it.
        /// </summary>
        public bool CRC_OK { get; private set; }

    }
}
