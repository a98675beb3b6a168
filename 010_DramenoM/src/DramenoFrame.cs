/*
 * Parses 255-byte telemetry frames, optionally corrected with Reed–Solomon. The byte at offset 32
 * gives the position O where a new data header starts. Payload bytes before O continue the
 * previous block, and bytes from O onward begin the next block. A first frame also carries a
 * 12-byte info block right after O, which DramenoInfoFrame unpacks and checks with
 * DramenoHDFrame.crc16.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DramenoM
{
    public class Drameno255Frame
    {
        /// <summary>
        /// Static, so it switches correction for every frame built afterward; frames whose length
        /// is not 255 are never corrected.
        /// </summary>
        public static bool DoDecodeRS { get; set; } = true;

        public Drameno255Frame(byte[] data, bool first)
        {
            Body = data;
            if (DoDecodeRS)
            {
                if (Body.Length == 255)
                {
                    Decode();
                }          
            }
            BinaryReader br = new BinaryReader(new MemoryStream(Body));
            // The body needs at least 33 bytes, or reading O throws at the end of the stream.
            br.BaseStream.Position = 32;
            O = br.ReadByte();
            if (first)
                Info = new DramenoInfoFrame(br.ReadBytes(0x0C));

        }

        void Decode()
        {
            byte[] tem = new byte[255];
            for (int c = 0; c < Body.Length; c++)
                tem[c] = Body[c];

            // A null result marks the frame as uncorrectable; otherwise each byte that differs
            // from the input is written back and counted.
            byte[] res = ReedSolomon.Decode(tem);
            if (res != null)
            {
                for (int c = 0; c < Body.Length; c++)
                {
                    if (Body[c] != res[c])
                    {
                        Body[c] = res[c];
                        RecoverBytesCount++;
                    }
                }
            }
            else
                CantDecodeRS = true;
        }

        public int RecoverBytesCount { get; private set; }

        public bool CantDecodeRS { get; private set; }

        public byte[] Body { get; private set; }
        public DramenoInfoFrame Info { get; private set; }

        public byte O { get; set; }

        public bool HasHeader
        {
            get
            {
                // An O of 255 means no header starts in this frame, so all of its payload belongs
                // to the previous block.
                return O < 255;
            }
        }


        int DataStart
        {
            get
            {
                // Payload starts at 0x21, right after O; the info block pushes it 12 bytes
                // further, to 0x2D.
                return Info == null ? 0x21 : 0x21 + 0x0C;
            }
        }

        public byte[] GetPrevData()
        {
            List<byte> data = new List<byte>();
            // Bounded by both O and the body length; when O is at or below DataStart the result is
            // empty.
            for (int c = DataStart; c < O; c++)
                if (c < Body.Length)
                    data.Add(Body[c]);

            return data.ToArray();
        }

        public byte[] GetDataFromHeader()
        {
            List<byte> data = new List<byte>();
            for (int c = O; c < Body.Length; c++)
                data.Add(Body[c]);

            return data.ToArray();
        }

        public int PrevDataSize
        {
            get
            {
                // 222 bytes without the info block, 210 with it.
                return 255 - DataStart;
            }
        }

    }

    public class DramenoInfoFrame
    {
        public DramenoInfoFrame(byte[] data)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            Time = br.ReadUInt32();
            Counter = br.ReadUInt16();
            ModulesCount = br.ReadByte();
            int sp_rs = br.ReadByte();

            CmdCount = br.ReadByte();

            // Example: a packed byte 0x35 gives TeleSpeed 5 and TeleRes 3.
            TeleSpeed = sp_rs & 0xF;
            TeleRes = (sp_rs >> 4) & 0xF;

            // crc16 runs over all 12 bytes, including the three after CmdCount, and must come out
            // zero.
            CrcOK = DramenoHDFrame.crc16(data, data.Length) == 0;
        }

        public UInt32 Time { get; private set; }
        /// <summary>
        /// счетчик согласно протоколу
        /// </summary>
        public UInt16 Counter { get; private set; }
        /// <summary>
        /// Кол-во модулей
        /// </summary>
        public byte ModulesCount { get; private set; }
        public int TeleSpeed { get; private set; }
        public int TeleRes { get; private set; }
        public int CmdCount { get; private set; }
        public bool CrcOK { get; private set; }

    }
}
