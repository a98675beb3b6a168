/*
 * Builds a 77-byte frame with three interleaved 21-value channels from byte 4, then sets a fixed
 * 2,0,0,0 header and zeroes byte 67; depth and marker bytes come from the base.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno.Plugins
{
    public class  Aink36Frame : AinkDataFrame
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MakeData(int[] source, int depth)
        {
            base.MakeData(source, depth);
            var temp = source[104];
            Data[0] = 0x2;  Data[1] = 0 ; Data[2] = 0; Data[3] = 0 ;          Data[67] = 0;


        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink36Frame(PluginParams prm)
        {
            // RawFrameSize stays 0, so the base raw copy loop runs no times; the channels fill
            // bytes 4 to 66 and depth goes to bytes 72 to 75.
            specSize = 21; SpecCount = 3; FrameSize = 77; DepthAdr = 72; MMAdr = 76;  startInFrame = 4;
            MakeData(prm);
        }
        public Aink36Frame(int[] source, int depth)
        {
            specSize = 21; SpecCount = 3; FrameSize = 77; DepthAdr = 72; MMAdr = 76;  startInFrame = 4;
            MakeData(source, depth);
        }
    }
}
