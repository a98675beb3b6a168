using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using DramenoM;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Drameno plug-ins as the program makes them (PluginCreator from a config string), and the
    /// Reed-Solomon correction of the 255-byte telemetry frames they receive.
    /// </summary>
    public class DramenoTests
    {
        static DramenoTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        // Reed-Solomon parity for a 255-byte frame of the telemetry code: generator prod (x - a^i),
        // i = 0..31, over GF(2^8) with 0x11D; byte i is the coefficient of x^i, bytes 0..31 the
        // parity (the remainder of the frame with its parity zeroed, divided by the generator).
        static byte[] Encode(byte[] frame)
        {
            Func<int, int, int> mul = (a, b) =>
            {
                int r = 0;
                for (; b != 0; b >>= 1, a = (a << 1) ^ ((a & 0x80) != 0 ? 0x11D : 0))
                    if ((b & 1) != 0) r ^= a;
                return r;
            };
            int[] g = { 1 };
            int root = 1;
            for (int i = 0; i < 32; i++, root = mul(root, 2))
            {
                var n = new int[g.Length + 1];
                for (int k = 0; k < g.Length; k++) { n[k + 1] ^= g[k]; n[k] ^= mul(g[k], root); }
                g = n;
            }
            int[] p = frame.Select(v => (int)v).ToArray();
            for (int i = 0; i < 32; i++) p[i] = 0;
            for (int d = 254; d >= 32; d--)
                for (int k = 0, c = p[d]; k <= 32 && c != 0; k++)
                    p[d - 32 + k] ^= mul(c, g[k]);
            for (int i = 0; i < 32; i++) frame[i] = (byte)p[i];
            return frame;
        }

        [Fact]
        public void Drameno255FrameCorrectsWrongBytesBeforeReadingItsFields()
        {
            var payload = new byte[255];
            payload[32] = 255;                                    // no block header in this frame
            for (int i = 33; i < 255; i++) payload[i] = (byte)(i * 7);
            byte[] sent = Encode(payload);
            byte[] got = (byte[])sent.Clone();
            foreach (int i in new[] { 3, 32, 100, 200, 254 })
                got[i] ^= 0x5A;

            var frame = new Drameno255Frame(got, false);

            Assert.False(frame.CantDecodeRS);
            Assert.Equal(5, frame.RecoverBytesCount);
            Assert.Equal(sent, frame.Body);
            Assert.False(frame.HasHeader);

            byte[] lost = (byte[])sent.Clone();
            for (int i = 0; i < 40; i++)
                lost[i * 6] ^= (byte)(i + 1);
            var bad = new Drameno255Frame(lost, false);
            Assert.True(bad.CantDecodeRS);
            Assert.Equal(0, bad.RecoverBytesCount);
        }

        [Fact]
        public void Akc73RepacksTheSignalWordsOfADataFrame()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.Drameno_Akc73 : 0");
            var b = new ushort[8000];
            b[53] = 7;
            b[54] = 0x0201; b[55] = 0x0403; b[56] = 0x0605; b[57] = 0x0807;
            var raw = new RegData(new ushort[0], b) { HasNewData = true };

            plugin.RegDataReceived(raw);

            Assert.Equal(7, raw.DataB[53]);
            Assert.Equal(0x0605, raw.DataB[54]);
            Assert.Equal(0x0807, raw.DataB[55]);
        }

        [Fact]
        public void DramenoMRegistersAToolFromItsFlashFrameAfterCorrection()
        {
            var plugin = (DramenoMPlugin)Made.Plugin("Brideno : Plugins.DramenoMPlugin : 0");

            // The tool's flash block: HardLength, type, number, date, name, code, dec. number,
            // 28 spare bytes, length, tech size, data size, frequency (85 bytes, no mnemonics).
            var flash = new MemoryStream();
            var w = new BinaryWriter(flash);
            w.Write((ushort)85); w.Write((ushort)ToolType.Ign43);
            w.Write(System.Text.Encoding.ASCII.GetBytes("SN-0042".PadRight(12, '\0')));
            w.Write((byte)13); w.Write((byte)12); w.Write((ushort)2026);
            w.Write(System.Text.Encoding.ASCII.GetBytes("IGN-43".PadRight(16, '\0')));
            w.Write(new byte[6 + 6 + 28]); w.Write((ushort)1500); w.Write((ushort)0); w.Write(0u); w.Write((byte)1);
            // The block frame: address 7, state 0x82 (flash, small header), size, 8 header bytes,
            // the flash block and a CRC16 stored high byte first.
            var hd = new List<byte> { 7, 0x82 };
            hd.AddRange(BitConverter.GetBytes((ushort)(12 + flash.Length + 2)));
            hd.AddRange(new byte[8]);
            hd.AddRange(flash.ToArray());
            ushort crc = DramenoHDFrame.crc16(hd.ToArray(), hd.Count);
            hd.Add((byte)(crc >> 8)); hd.Add((byte)crc);

            var frame = new byte[255];
            frame[32] = 45;                                       // the block starts after the info bytes
            hd.CopyTo(frame, 45);
            Encode(frame);
            frame[50] ^= 0x33; frame[70] ^= 0xFF; frame[3] ^= 1;  // damaged on the way

            var b = new ushort[200];
            b[28] = 130;                                          // 256 bytes follow from word 34
            for (int i = 0; i < 255; i++)
                b[34 + i / 2] |= (ushort)(frame[i] << (i % 2 * 8));
            var raw = new RegData(new ushort[0], b) { HasNewData = true };

            plugin.ExtractRegData(raw);

            HardFlash tool = DramenoMPlugin.Tools[7];
            Assert.Equal("SN-0042", tool.DeviceNumber);
            Assert.Equal("IGN-43", tool.Name);
            Assert.Equal((int)ToolType.Ign43, tool.DeviceType);
        }

        [Fact]
        public void Drameno76AsmReadsTheSegmentHeaderAndCorrectsItsBlocks()
        {
            // Correction is on in the "Стр180" mode, which the config gives as the user types it.
            var plugin = (Drameno76Asm)Made.Plugin("Brideno : Plugins.Drameno76Asm : Режим=Стр180");

            // 8 + 6 leading bytes, the 22-byte segment header (one segment of 283 bytes, counter
            // 77, 32 parity bytes per block), then one 255-byte block.
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(new byte[14]);
            var head = new MemoryStream();
            var hw = new BinaryWriter(head);
            hw.Write((ushort)283); hw.Write((byte)1); hw.Write((byte)0); hw.Write((byte)77); hw.Write((byte)1);
            hw.Write(0u); hw.Write((byte)0); hw.Write((byte)0); hw.Write((ushort)0); hw.Write((ushort)0);
            hw.Write((byte)0); hw.Write((byte)0); hw.Write((byte)0); hw.Write((byte)0);
            w.Write(head.ToArray());
            w.Write(Brideno.Plugins.Drameno76.DramenoM76CRC.crc16(head.ToArray(), 20));
            var block = new byte[255];
            for (int i = 32; i < 255; i++) block[i] = (byte)(i * 3);
            Encode(block);
            block[40] ^= 0x11; block[41] ^= 0x22; block[200] ^= 0x80;
            w.Write(block);
            w.Write((byte)0);
            byte[] bytes = ms.ToArray();

            var b = new ushort[32 + bytes.Length / 2];
            for (int i = 0; i < bytes.Length / 2; i++)
                b[32 + i] = BitConverter.ToUInt16(bytes, 2 * i);
            var raw = new RegData(new ushort[0], b) { HasNewData = true };

            plugin.ExtractRegData(raw);

            Assert.Equal(77, raw.DataB[0]);
            Assert.Equal(3, plugin.RecoverBytesCount);
        }

        // One record as the Drameno-76 recorder sends it: 32 words, then 14 bytes, the 22-byte
        // segment header (one segment, 32 parity bytes a block) and one coded 255-byte block
        // whose 223 payload bytes are the given module packets.
        static RegData Drameno76Record(int depthCM, byte[][] packets)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(new byte[14]);
            var head = new MemoryStream();
            var hw = new BinaryWriter(head);
            hw.Write((ushort)283); hw.Write((byte)1); hw.Write((byte)0); hw.Write((byte)1); hw.Write((byte)1);
            hw.Write(0u); hw.Write(0u); hw.Write(0u); hw.Write((ushort)0);
            w.Write(head.ToArray());
            w.Write(Brideno.Plugins.Drameno76.DramenoM76CRC.crc16(head.ToArray(), 20));
            var block = new byte[255];
            packets.SelectMany(p => p).ToArray().CopyTo(block, 32);
            Encode(block);
            w.Write(block);
            w.Write((byte)0);
            byte[] bytes = ms.ToArray();
            var b = new ushort[32 + bytes.Length / 2];
            for (int i = 0; i < bytes.Length / 2; i++)
                b[32 + i] = BitConverter.ToUInt16(bytes, 2 * i);
            return new RegData(new ushort[0], b) { HasNewData = true, DepthCM = depthCM };
        }

        // A module packet: 12-byte header (length, address, type, status, ...), 4-byte time, data, CRC.
        static byte[] ModPacket(byte address, byte stat, byte[] data)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((ushort)(data.Length + 18)); w.Write(address); w.Write((byte)0); w.Write(stat);
            w.Write(new byte[7]); w.Write(0u); w.Write(data);
            w.Write(Brideno.Plugins.Drameno76.DramenoM76CRC.crc16(ms.ToArray(), (int)ms.Length));
            return ms.ToArray();
        }

        [Fact]
        public void Drameno76AsmGivesReleasedPacketsTheDepthOfTheirOwnRecord()
        {
            var plugin = (Drameno76Asm)Made.Plugin("Brideno : Plugins.Drameno76Asm : 0");
            // The flash dump of Module1 (name at byte 30, calibration from LengthHF + 12 = 90 on),
            // answering at address 5; a packet for no module fills each block.
            var flash = new byte[90];
            flash[12] = 78;
            System.Text.Encoding.ASCII.GetBytes("Module1").CopyTo(flash, 30);

            plugin.ExtractRegData(Drameno76Record(500, new[] { ModPacket(5, 1, flash), ModPacket(99, 0, new byte[97]) }));
            plugin.ExtractRegData(Drameno76Record(1000, new[] { ModPacket(5, 0, new byte[4]), ModPacket(99, 0, new byte[183]) }));
            List<RegData> released = plugin.ExtractRegData(new RegData(new ushort[0], new ushort[40]) { DepthCM = 1040 });

            Assert.Single(released);
            Assert.Equal(1000, released[0].DepthCM);
        }
    }
}
