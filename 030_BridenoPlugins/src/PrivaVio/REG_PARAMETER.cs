/*
 * Holds one register setting: a start time, an optional end time, a step split into a whole byte
 * and a 1/256 byte, and a mode byte. Read pulls these from a stream in that order, using BUPTime
 * for the two times and single bytes for the rest. ToArr writes the same order back, so the two
 * methods must change together. Step joins the two step bytes into one decimal and splits a
 * decimal back into them.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

namespace PrivaVio
{
    public class REG_PARAMETER
    {
        private DateTime _StartTime;
        private Nullable<DateTime> _EndTime;
        private byte _StepInt;
        private byte _StepFract;
        private byte _Mode;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Shows Step as the combined decimal rather than the two raw bytes, so StepInt 2 with
            // StepFract 64 prints as 2.25.
            return string.Format("{0} - {1}, {2}, {3}", this.StartTime, this.EndTime, this.Step, this.Mode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public REG_PARAMETER()
        {
        }

        /// <summary>
        /// The caller's stream must be positioned at the start of the record. Both times are read
        /// through BUPTime objects, and then three single bytes are read by a BinaryReader on the
        /// same stream, so each read continues where the previous one stopped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read(Stream s)
        {
            BinaryReader binaryReader = new BinaryReader(s);
            BUPTime bUPTime = new BUPTime();
            bUPTime.Read(s);
            StartTime = bUPTime.Time;
            BUPTime bUPTime2 = new BUPTime();
            bUPTime2.Read(s);
            EndTime = bUPTime2.Time;
            StepInt = binaryReader.ReadByte();
            StepFract = binaryReader.ReadByte();
            Mode = binaryReader.ReadByte();
        }

        /// <summary>
        /// Builds the record in memory in the field order Read expects: start time, end time, whole
        /// step, fractional step, mode. The nullable end time is passed to BUPTime.ToArr as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ToArr()
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write(BUPTime.ToArr(this.StartTime));
            binaryWriter.Write(BUPTime.ToArr(this.EndTime));
            binaryWriter.Write(this.StepInt);
            binaryWriter.Write(this.StepFract);
            binaryWriter.Write(this.Mode);
            return memoryStream.ToArray();
        }

        public DateTime StartTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._StartTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._StartTime = value;
            }
        }

        public DateTime? EndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._EndTime;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._EndTime = value;
            }
        }

        public byte StepInt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._StepInt;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._StepInt = value;
            }
        }

        public byte StepFract
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._StepFract;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._StepFract = value;
            }
        }
        public byte Mode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Mode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Mode = value;
            }
        }

        /// <summary>
        /// Fixed-point value with a resolution of 1/256. StepInt 2 and StepFract 64 give 2 + 64/256
        /// = 2.25.
        /// </summary>
        public decimal Step
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (decimal)this.StepInt + (decimal)this.StepFract / 256;
            }
            // The whole part is truncated toward zero, and the remainder is scaled by 256 and
            // truncated. For example, 2.999 gives StepInt 2 and StepFract 255 (from 255.744),
            // which reads back as about 2.996. The decimal-to-byte casts throw OverflowException
            // for values of 256 or more.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.StepInt = (byte)value;
                this.StepFract = (byte)(256 * (value - this.StepInt));
            }
        }

    }
}
