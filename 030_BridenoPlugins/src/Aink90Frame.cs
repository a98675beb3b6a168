/*
 * Builds a 113-byte frame whose two interleaved 48-value channels fill bytes 0 to 95, followed by
 * three zero bytes and source values 100, 99 and 101, with depth at 108 and a marker at 112.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno.Plugins
{
    public class Aink90Frame : AinkDataFrame
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MakeData(int[] source, int depth)
        {
            base.MakeData(source, depth);
            Data[96] = 0;
            Data[97] = 0;
            Data[98] = 0;
            Data[99] = (byte)source[100];
            // Little-endian split, so source[99] = 0x1234 gives byte 100 = 0x34 and byte 101 =
            // 0x12.
            Data[100] = (byte)(source[99] & 0xFF);
            Data[101] = (byte)((source[99] & 0xFF00) >> 8);
            Data[102] = (byte)(source[101] & 0xFF);
            Data[103] = (byte)((source[101] & 0xFF00) >> 8);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink90Frame(PluginParams prm)
        {
            // SpecCount keeps the base default of 2, so i = 47, j = 1 reads source[96] into byte
            // 95.
            specSize = 48;FrameSize = 113; DepthAdr = 108; MMAdr = 112;
            startInFrame = 0;
            MakeData(prm);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink90Frame(int[] source ,int depth)
        {
            specSize = 48; FrameSize = 113; DepthAdr = 108; MMAdr = 112;
            startInFrame = 0;
            MakeData(source, depth);

        }
    }
}
