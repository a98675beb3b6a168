/*
 * Base for fixed-size byte frames built from an int sample array and a depth; derived constructors
 * set the layout fields, then MakeData fills the buffer, and overrides call the base before
 * writing their own bytes.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno.Plugins
{
    public abstract class AinkDataFrame
    {
        public int Depth=0;
        public int startInSource = 1, startInFrame, specSize=48, FrameSize=113, DepthAdr, MMAdr, RawFrameSize;
        byte[] _data;
        public int SpecCount=2;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Depth.ToString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AinkDataFrame()
        {
            startInSource = 1; specSize = 48; FrameSize = 113; SpecCount = 2;
        }

        public byte[] Data { get => _data; set { _data = value;  } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void MakeData(PluginParams prm)
        {
            // The cast throws InvalidCastException when DataB is not an int array.
            MakeData((int[])prm.DataB, prm.Param.Depth_CM);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void MakeData( int[] source,  int depth)
        {
            Depth = depth;
            Data = new byte[FrameSize];
            BinaryWriter mem = new BinaryWriter(new MemoryStream(Data));
            for (int i = 0; i < RawFrameSize / 2; i++)
                mem.Write(LIS.Swap((ushort)source[i + 1]));

            // Every byte starts as 0x99, so any position no later step writes keeps that filler.
            for (int i = 0; i < FrameSize; i++)
                Data[i] = 0x99;
            for (int i = 0; i < specSize; i++)
                for (int j = 0; j < SpecCount; j++)
                    Data[i * SpecCount + j+ startInFrame] = (byte)source[i + startInSource + specSize * j ];

            // Depth is stored little-endian in four bytes, so 1234 (0x4D2) becomes D2 04 00 00.
            Data[DepthAdr] = (byte)(Depth & 0xFF);
            Data[DepthAdr + 1] = (byte)((Depth & 0xFF00) >> 8);
            Data[DepthAdr + 2] = (byte)((Depth & 0xFF0000) >> 16);
            Data[DepthAdr+3] = (byte)((Depth & 0xFF000000) >> 24);

            Data[MMAdr] = 1;
        }
    }
}
