/*
 * Reshapes incoming register data for a five-channel tool, then writes it out as fixed-size frames
 * and a two-block header. RegDataReceived keeps the raw words at the start of a 1500-word array
 * and copies each channel's interleaved samples into its own 100-word block from index 999 on.
 * GetFrame writes depth, speed, elapsed time and the raw interleaved samples as a 586-byte record.
 * GetHeader emits 1024 bytes whose binary half records that frame size, the channel layout and
 * Frames.Count. GetFrame resets prevTime on each call, so its elapsed value is measured from the
 * previous frame.
 */
using System;
using System.IO;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Igo90IP : MIDK_134
    {
        public virtual int ChannelSize
        {
            get
            {
                return 54;
            }
        }

        /// <summary>
        /// Samples are interleaved: sample j of channel c sits at ChannelsStart + j × ChannelCount
        /// + c.
        /// </summary>
        public virtual int ChannelCount
        {
            get
            {
                return 5;
            }
        }

        public virtual int ChannelsStart
        {
            get
            {
                return 3;
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            // Inputs under 512 words are left unchanged; 512 covers the highest source index the
            // remap reads, 3 + 53×5 + 4 = 272.
            if (raw.DataB.Length < 512)
            {
                return;
            }
            // 1000 words for the raw copy plus a 100-word block per channel, 1500 in total with
            // five channels.
            ushort[] array = new ushort[1000 + this.ChannelCount * 100];
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                // Words past the end of the new array are dropped, so longer inputs are truncated.
                if (i < array.Length)
                {
                    array[i] = raw.DataB[i];
                }
            }
            for (int channel = 0; channel < this.ChannelCount; channel++)
            {
                for (int j = 0; j < this.ChannelSize; j++)
                {
                    // With the -1, channel c's block starts at 999 + 100c; for example, channel 2,
                    // sample 0 reads source index 3 + 0 + 2 = 5 and lands at 1199. Only 54 of each
                    // block's 100 slots are filled, and the rest stay zero.
                    array[1000 + channel * 100 + j - 1] = raw.DataB[this.ChannelsStart + j * this.ChannelCount + channel];
                }
            }
            raw.DataB = array;
        }

        protected override byte[] GetFrame(RegData rd)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write((float)rd.Depth_M);
            binaryWriter.Write((float)Math.Abs(rd.Speed));
            // Elapsed milliseconds since the prevTime left by the previous call, which the next
            // line replaces.
            binaryWriter.Write((float)(DateTime.Now - this.prevTime).TotalMilliseconds);
            this.prevTime = DateTime.Now;
            binaryWriter.Write((ushort)0);
            // Sixteen-word block: raw words 0 to 2, then words 274, 273 and 275 in that order,
            // with slots 6 to 15 left zero; DataB must hold at least 276 words.
            ushort[] array = new ushort[16];
            array[0] = rd.DataB[0];
            array[1] = rd.DataB[1];
            array[2] = rd.DataB[2];
            array[3] = rd.DataB[274];
            array[4] = rd.DataB[273];
            array[5] = rd.DataB[275];
            for (int i = 0; i < 16; i++)
            {
                binaryWriter.Write(array[i]);
            }
            // The 270 samples in raw interleaved order, not the remapped blocks; the frame totals
            // 12 + 2 + 32 + 540 = 586 bytes.
            for (int k = 3; k < 273; k++)
            {
                binaryWriter.Write(rd.DataB[k]);
            }
            return memoryStream.ToArray();
        }

        public override byte[] GetHeader(IntervalInfo info)
        {
            byte[] textBlock = new byte[512];
            // The 2048-byte buffer cannot grow, so writing past it throws; the later copy keeps
            // only the first 512 bytes.
            MemoryStream textStream = new MemoryStream(new byte[2048]);
            BinaryWriter binaryWriter = new BinaryWriter(textStream);
            WellInfo wellInfo = WellInfo.CurrentWellInfo;
            WriteStr(binaryWriter, "<title line 1>");
            WriteStr(binaryWriter, "<title line 2>");
            WriteStr(binaryWriter, "<title line 3>");
            WriteStr(binaryWriter, "<title line 4>");
            WriteStr(binaryWriter, "<field label>" + wellInfo.Fld + "<line end>");
            WriteStr(binaryWriter, "<well label>" + wellInfo.Well + "<line end>");
            WriteStr(binaryWriter, "<date label>" + info.StartDateTime.ToShortDateString() + "<line end>");
            WriteStr(binaryWriter, "<time label>" + info.StartDateTime.ToShortTimeString() + "<time separator>" + info.EndDateTime.ToShortTimeString() + "<line end>");
            WriteStr(binaryWriter, "<interval label>" + info.Diapason.ToStringM() + "<line end>");
            WriteStr(binaryWriter, "<speed label>" + info.AvgSpeed.ToString("<format>") + "<line end>");
            WriteStr(binaryWriter, "<operator label>" + wellInfo.Operator + "<line end>");
            WriteStr(binaryWriter, "<description label>" + wellInfo.Description + "<line end>");
            WriteStr(binaryWriter, "<footer line 1>");
            WriteStr(binaryWriter, "<footer line 2>");
            // The end marker goes at fixed offset 507, overwriting any text that reached that far.
            textStream.Position = 507L;
            WriteStr(binaryWriter, "<text header end>");
            Array.Copy(textStream.ToArray(), textBlock, 512);

            byte[] binaryBlock = new byte[512];
            // Wrapping binaryBlock directly makes writes land in it, and writing past its 512
            // bytes throws.
            MemoryStream binaryStream = new MemoryStream(binaryBlock);
            binaryWriter = new BinaryWriter(binaryStream);
            binaryWriter.Write(GetStr("<device code>", 12));
            binaryWriter.Write(GetStr("\\Device\\Spirt5_40", 40));
            binaryWriter.Write(GetStr(wellInfo.Fld, 40));
            binaryWriter.Write(GetStr(wellInfo.Well, 10));
            binaryWriter.Write(GetStr(DateTime.Now.ToShortDateString(), 11));
            binaryWriter.Write(GetStr(wellInfo.Operator, 16));
            binaryWriter.Write(GetStr(info.StartDateTime.ToShortTimeString(), 9));
            binaryWriter.Write(GetStr(info.EndDateTime.ToShortTimeString(), 9));
            binaryWriter.Write((float)info.Diapason.DownM);
            binaryWriter.Write((float)info.Diapason.UpM);
            binaryWriter.Write((float)Math.Abs(info.AvgSpeed));
            short deviceNumber = 0;
            // A non-numeric device number leaves 0, because TryParse sets its out value to 0 on
            // failure.
            short.TryParse(info.Device_Number.Default, out deviceNumber);
            binaryWriter.Write(deviceNumber);
            binaryWriter.Write(deviceNumber);
            float[] consts1 = GetConsts("1005281011");
            float[] consts2 = GetConsts("104441110");
            float[] consts3 = GetConsts("440353754");
            float[] consts4 = GetConsts("1235150518");
            // Layout record: frame size 586 (matching GetFrame), the 16-word block, 5 channels and
            // 54 samples per channel, then the frame count as a float.
            binaryWriter.Write((short)586);
            binaryWriter.Write((short)16);
            binaryWriter.Write((short)5);
            binaryWriter.Write((short)54);
            binaryWriter.Write((float)Frames.Count);
            binaryWriter.Write(0f);
            // Elements are taken in a fixed order: second before first for the first two arrays,
            // only element 0 of the third.
            binaryWriter.Write(consts1[1]);
            binaryWriter.Write(consts1[0]);
            binaryWriter.Write(consts2[1]);
            binaryWriter.Write(consts2[0]);
            binaryWriter.Write(consts3[0]);
            binaryWriter.Write((short)0);
            binaryWriter.Write(0f);
            binaryWriter.Write(0f);
            binaryWriter.Write(consts4[0]);
            binaryWriter.Write(consts4[1]);
            binaryStream.Position = 507L;
            // BinaryWriter.Write(string) puts a length prefix before the characters, again at
            // offset 507.
            binaryWriter.Write("<e>");

            // The result is the text block followed by the binary block, 1024 bytes in all.
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(textBlock, 0, textBlock.Length);
            memoryStream.Write(binaryBlock, 0, binaryBlock.Length);
            return memoryStream.ToArray();
        }
    }
}
