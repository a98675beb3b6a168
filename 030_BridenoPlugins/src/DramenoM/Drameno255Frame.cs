/*
 * Wraps one 255-byte frame. The constructor can repair the bytes with Brideno.ReedSolomon, then
 * reads the byte at offset 32 into O. For a first frame it also reads the next 12 bytes into a
 * DramenoInfoFrame. O splits the body: GetPrevData returns the bytes between the command start and
 * O, and GetDataFromHeader returns the bytes from O to the end. Whether Info was read moves the
 * command start from 33 to 45, so both getters and PrevDataSize depend on the constructor's first
 * flag. The static DoDecodeRS switch is shared by every instance and is read only during
 * construction.
 */
using Brideno;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DramenoM
{
    public class Drameno255Frame
    {
        /// <summary>
        /// Starts as true from the static constructor. Because it is static, setting it changes
        /// every frame built afterwards but leaves already built frames as they are.
        /// </summary>
        static bool doDecodeRS;
        public static bool DoDecodeRS
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Drameno255Frame.doDecodeRS;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                Drameno255Frame.doDecodeRS = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Drameno255Frame()
        {
            Drameno255Frame.doDecodeRS = true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Drameno255Frame(byte[] data, bool first)
        {
            // Body keeps the caller's array rather than a copy, so corrections made by ErrCorr
            // also change the array the caller passed in.
            this.Body = data;
            // Error correction runs before any field is read, so O and Info come from the repaired
            // bytes.
            if (Drameno255Frame.DoDecodeRS)
            {
                this.ErrCorr();
            }
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(this.Body));
            // O sits at offset 32. Reading it leaves the stream at 33, where the 12 info bytes
            // start when first is true.
            binaryReader.BaseStream.Position = 32L;
            this.O = binaryReader.ReadByte();
            if (first)
            {
                this.Info = new DramenoInfoFrame(binaryReader.ReadBytes(12));
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ErrCorr()
        {
            // The body is copied into a fixed 255-byte buffer, and a shorter body is padded with
            // zero bytes at the end.
            byte[] array = new byte[255];
            for (int i = 0; i < this.Body.Length; i++)
            {
                array[i] = this.Body[i];
            }
            byte[] corrected = Brideno.ReedSolomon.Decode(array);
            // When the decoder returns null, Body stays as received, CantDecodeRS is set and
            // RecoverBytesCount stays zero.
            if (corrected == null)
            {
                this.CantDecodeRS = true;
                return;
            }
            // Only positions inside the original body are compared. Each byte that differs is
            // overwritten and counted, so three changed bytes give a RecoverBytesCount of 3.
            for (int j = 0; j < this.Body.Length; j++)
            {
                if (this.Body[j] != corrected[j])
                {
                    this.Body[j] = corrected[j];
                    this.RecoverBytesCount++;
                }
            }
        }

        public int RecoverBytesCount
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.recoverBytesCount;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this.recoverBytesCount = value;
            }
        }
        public bool CantDecodeRS
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.cantDecodeRS;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this.cantDecodeRS = value;
            }
        }
        public byte[] Body
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.body;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this.body = value;
            }
        }
        public DramenoInfoFrame Info
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.info;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this.info = value;
            }
        }
        public byte O
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.o;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.o = value;
            }
        }
        /// <summary>
        /// The value 255 marks a frame with no header. Any smaller value is used as an offset into
        /// Body.
        /// </summary>
        public bool HasHeader
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.O < byte.MaxValue;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetPrevData()
        {
            List<byte> list = new List<byte>();
            // Collects bytes from the command start up to, but not including, O, and skips indexes
            // past the end of the body. For example, O of 50 without Info yields bytes 33 to 49,
            // which is 17 bytes. If O is at or below the start, the result is an empty array.
            for (int i = this.CmdStartIndex; i < this.O; i++)
            {
                if (i < this.Body.Length)
                {
                    list.Add(this.Body[i]);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 33 is the byte right after O. 45 also skips the 12 info bytes that are read for a first
        /// frame.
        /// </summary>
        private int CmdStartIndex { [MethodImpl(MethodImplOptions.NoInlining)] get => Info is null ? 33 : 45; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetDataFromHeader()
        {
            List<byte> list = new List<byte>();
            // Copies everything from offset O to the end. With O of 255 on a 255-byte body, the
            // result is empty.
            for (int i = this.O; i < this.Body.Length; i++)
            {
                list.Add(this.Body[i]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gives the space left for command bytes in a full frame: 222 without Info, 210 with it.
        /// </summary>
        public int PrevDataSize { [MethodImpl(MethodImplOptions.NoInlining)] get => 255 - CmdStartIndex; }

        private int recoverBytesCount;

        private bool cantDecodeRS;

        private byte[] body;

        private DramenoInfoFrame info;

        private byte o;
    }
}
