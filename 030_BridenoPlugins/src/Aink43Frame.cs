/*
 * Builds a 59-byte frame with two interleaved 20-value channels in bytes 0 to 39, single source
 * values from index 97 on packed into bytes 40 to 49, depth at 54 and a marker at 58.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno.Plugins
{
    public class Aink43Frame : AinkDataFrame
    {
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MakeData(int[] source, int depth)
        {
            base.MakeData(source, depth);
            // Values 97, 99 and 101 are split into low then high byte, while 98, 100, 102 and 103
            // keep only their low byte.
            Data[40 ] = (byte)(source[97] & 0xFF); Data[41] = (byte)((source[97] & 0xFF00) >> 8); Data[42] = (byte)source[98];
            Data[43] = (byte)source[100];
            Data[44] = (byte)(source[99] & 0xFF); Data[45]= (byte)((source[99] & 0xFF00) >> 8); Data[46] = (byte)(source[101] & 0xFF);
            Data[47] = (byte)((source[101] & 0xFF00) >> 8); Data[48] = (byte)source[102]; Data[49] = (byte)source[103]; Data[50] = 0x99;
            // Bytes 50 to 53 are set to the base filler value again.
            Data[51] = 0x99; Data[52] = 0x99; Data[53] = 0x99; 
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink43Frame(PluginParams prm)
        {
            // The layout must be set before MakeData runs, because the base sizes the buffer from
            // FrameSize.
            specSize = 20; SpecCount = 2; RawFrameSize = 54; FrameSize = 59; DepthAdr = 54; MMAdr = 58; startInFrame = 0;
            MakeData(prm);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Aink43Frame(int[] source,int depth)
        {
            specSize = 20; SpecCount = 2; RawFrameSize = 54; FrameSize = 59; DepthAdr = 54; MMAdr = 58; startInFrame = 0;
            MakeData(source, depth);

        }
    }
}
