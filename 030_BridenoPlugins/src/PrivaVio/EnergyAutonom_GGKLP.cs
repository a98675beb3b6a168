/*
 * Sends a gain code to the main block, choosing the flash-saving command when saveToFlash is set,
 * and returns the 16-bit value parsed from the reply.
 */
using System.IO;
using System.Threading.Tasks;
using HgT4hZun7n6SeBUDgAu = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu;

namespace PrivaVio;

public class EnergyAutonom_GGKLP : EnergyAutonom
{
    public override byte ToolAdr => 2;

    public async Task<ushort> SetGain(ushort gain, bool saveToFlash)
    {
        BsiCommand command = saveToFlash ? BsiCommand.WriteCodeDiscrFlash : BsiCommand.WriteCodeDiscr;
        AddLog(string.Format(HgT4hZun7n6SeBUDgAu.jauOneo4u95(165396), command, gain), addAlarm: false);
        BsiAns bsiAns = await SendUInt16Value(command, MainBlock_BsiAdr, gain);
        // BinaryReader reads the first two reply bytes little-endian; a reply shorter than two
        // bytes throws EndOfStreamException.
        return new BinaryReader(new MemoryStream(bsiAns.Data)).ReadUInt16();
    }
}
