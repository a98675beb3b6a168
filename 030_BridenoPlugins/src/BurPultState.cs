/*
 * Holds one depth value in centimetres, a short Tense value and four switch flags, and turns them
 * into a command frame. GetCmd first sets DepthBlink, TenseBlink and Beep from the limits in a
 * BurPultConfig. It then writes the values and the packed flag byte into eight bytes and passes
 * them to Brideno.CRC.Add_CRC8, returning its result.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
    public class BurPultState
    {
        private int depthCM;

        private short tense;

        private bool beep;

        private bool sound;

        private bool depthBlink;

        private bool tenseBlink;

        public int DepthCM
        {
            get
            {
                return this.depthCM;
            }
            set
            {
                this.depthCM = value;
            }
        }

        public short Tense
        {
            get
            {
                return this.tense;
            }
            set
            {
                this.tense = value;
            }
        }

        public bool Beep
        {
            get
            {
                return this.beep;
            }
            set
            {
                this.beep = value;
            }
        }

        public bool Sound
        {
            get
            {
                return this.sound;
            }
            set
            {
                this.sound = value;
            }
        }

        public bool DepthBlink
        {
            get
            {
                return this.depthBlink;
            }
            set
            {
                this.depthBlink = value;
            }
        }

        public bool TenseBlink
        {
            get
            {
                return this.tenseBlink;
            }
            set
            {
                this.tenseBlink = value;
            }
        }

        /// <summary>
        /// Packs the flags into bits: Beep 1, Sound 2, DepthBlink 4, TenseBlink 8, and 16 for a
        /// negative depth. For example, Beep and DepthBlink set with depth -5 gives 1|4|16 = 21.
        /// </summary>
        private byte GetFlags()
        {
            bool negativeDepth = DepthCM < 0;
            int beepBit;
            if (Beep)
            {
                beepBit = 1;
            }
            else
            {
                beepBit = 0;
            }
            int flagsToBeep = beepBit;
            int soundBit;
            if (Sound)
            {
                soundBit = 2;
            }
            else
            {
                soundBit = 0;
            }
            int flagsToSound = flagsToBeep | soundBit;
            int depthBlinkBit;
            if (DepthBlink)
            {
                depthBlinkBit = 4;
            }
            else
            {
                depthBlinkBit = 0;
            }
            int flagsToDepthBlink = flagsToSound | depthBlinkBit;
            int tenseBlinkBit;
            if (TenseBlink)
            {
                tenseBlinkBit = 8;
            }
            else
            {
                tenseBlinkBit = 0;
            }
            int flagsToTenseBlink = flagsToDepthBlink | tenseBlinkBit;
            int negativeBit;
            if (negativeDepth)
            {
                negativeBit = 16;
            }
            else
            {
                negativeBit = 0;
            }
            return (byte)(flagsToTenseBlink | negativeBit);
        }

        public byte[] GetCmd(BurPultConfig cfg)
        {
            // The comparison is strict, so a depth equal to the limit does not blink. These three
            // assignments must come before GetFlags, which reads them; any Beep value set earlier
            // is overwritten, while Sound is kept.
            DepthBlink = DepthCM > cfg.DepthLimitCM;
            TenseBlink = (decimal)Tense > cfg.TenseLimit;
            bool beepOn;
            if (TenseBlink)
            {
                beepOn = true;
            }
            else
            {
                beepOn = DepthBlink;
            }
            Beep = beepOn;
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            // Only the magnitude is sent, and its sign travels in flag bit 16. Math.Abs throws
            // OverflowException for int.MinValue.
            int absDepthCM = Math.Abs(DepthCM);
            binaryWriter.Write((byte)7);
            binaryWriter.Write((byte)16);
            // Depth is sent as three bytes, lowest first, so bits above 24 are dropped. For
            // example, 70000 (0x011170) is written as 0x70, 0x11, 0x01.
            binaryWriter.Write((byte)((uint)absDepthCM & 0xFFu));
            binaryWriter.Write((byte)((absDepthCM >> 8) & 0xFF));
            binaryWriter.Write((byte)((absDepthCM >> 16) & 0xFF));
            // Tense is sent as two bytes, lowest first, in 16-bit two's complement, so -1 is
            // written as 0xFF, 0xFF.
            binaryWriter.Write((byte)((uint)Tense & 0xFFu));
            binaryWriter.Write((byte)((Tense >> 8) & 0xFF));
            binaryWriter.Write(GetFlags());
            return Brideno.CRC.Add_CRC8(memoryStream.ToArray());
        }

        public BurPultState()
        {
        }
    }
}
