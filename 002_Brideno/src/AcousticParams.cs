/*
 * Converts a time interval into acoustic wave channel settings and packs them into a fixed
 * 256-byte block, or reads them back. FromInterval builds the values. GetBytes writes a unit
 * string at the start, then a presence byte of 1 at offset 200 followed by four Int16 fields. The
 * byte[] constructor reads that same layout, so the two must stay in step.
 */
using System;
using System.IO;

namespace Brideno
{
    [Serializable]
    public class AcousticParams
    {
        public bool AkkDataPresent;
		private int _WaveStartChannel;
		public int WaveStartChannel
		{
		    get
		    {
		        return _WaveStartChannel;
		    }
		    set
		    {
		        if(_WaveStartChannel == value)
		            return;
		        _WaveStartChannel = value;
			}
		}
		private int _WaveLengthChannel;
		public int WaveLengthChannel
		{
		    get
		    {
		        return _WaveLengthChannel;
		    }
		    set
		    {
		        if(_WaveLengthChannel == value)
		            return;
		        _WaveLengthChannel = value;
			}
		}
		private int _Delta;
		public int Delta
		{
		    get
		    {
		        return _Delta;
		    }
		    set
		    {
		        if(_Delta == value)
		            return;
		        _Delta = value;
			}
		}
		private int _WaveStartMks;
		public int WaveStartMks
		{
		    get
		    {
		        return _WaveStartMks;
		    }
		    set
		    {
		        if(_WaveStartMks == value)
		            return;
		        _WaveStartMks = value;
			}
		}

        /// <summary>
        /// Divides the interval by the channel width Delta using integer division. For example,
        /// StartChanel 10, WaveBigin 100, Delta 4 and interval 500..900 give start channel 10 +
        /// 400/4 = 110 and length 400/4 = 100. A Delta of zero throws DivideByZeroException. Each
        /// result is cast to short, so values outside the 16-bit range wrap.
        /// </summary>
        public static AcousticParams FromInterval(Interval i, int Delta, int StartChanel, int WaveBigin)
        {
            return new AcousticParams()
            {
                WaveStartChannel = (short)(StartChanel + (i.Start - WaveBigin) / Delta),
                WaveLengthChannel = (short)((i.End - i.Start) / Delta),
                WaveStartMks = (short)(i.Start),
                Delta = (short)(Delta),
                AkkDataPresent = true
            };
        }

        public AcousticParams()
        { 
        }

        public AcousticParams(byte[] data)
        {
            MemoryStream stream = new MemoryStream(data);
            BinaryReader r = new BinaryReader(stream);
            stream.Seek(200, SeekOrigin.Begin);
            // Any byte other than 1 at offset 200 means no acoustic data, and the remaining fields
            // keep their defaults. Data shorter than 201 bytes makes ReadByte throw
            // EndOfStreamException.
            if(r.ReadByte() != 1)
            {
                this.AkkDataPresent = false;
                return;
            }
            this.WaveStartChannel = r.ReadInt16();
            this.WaveLengthChannel = r.ReadInt16();
            this.WaveStartMks = r.ReadInt16();
            this.Delta = r.ReadInt16();
            this.AkkDataPresent = true;
        }

        public byte[] GetBytes(string edIzm)
        {
            byte[] data = new byte[256];
            MemoryStream stream = new MemoryStream(data);
            BinaryWriter bw = new BinaryWriter(stream);
            // The unit string is written first. When there is no acoustic data, only this prefix
            // is written and the rest of the block stays zero.
            OldCurve.WriteShortString(edIzm, bw);
            if (!this.AkkDataPresent)
                return data;
            // The marker and fields are written as little-endian Int16 values at offsets 200, 201,
            // 203, 205 and 207, matching the read order in the byte[] constructor.
            stream.Seek(200, SeekOrigin.Begin);
            bw.Write((byte)(1));
            bw.Write((short)this.WaveStartChannel);
            bw.Write((short)this.WaveLengthChannel);
            bw.Write((short)this.WaveStartMks);
            bw.Write((short)this.Delta);
            return data;
        }

    }
}
