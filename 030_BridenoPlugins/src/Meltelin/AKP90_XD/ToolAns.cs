/*
 * A plain data holder for a payload array, an address byte and a command byte; it contains no
 * logic.
 */
namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    public class ToolAns
    {
        public byte[] Data { get; set; }

        public byte ToolAdr { get; set; }

        public byte Cmd { get; set; }
    }
}
