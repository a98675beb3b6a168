/*
 * Holds one record of eight 16-bit values, which can be set one by one through the properties or
 * parsed from a byte buffer. The buffer constructor reads the values in field order, 16 bytes in
 * all, each little-endian as BinaryReader reads it, and turns the two flag words into booleans.
 */
using System.IO;


namespace Brideno.Plugins
{
    public class KronosFrame
    {
        private ushort _address;
        private ushort _id;
        private ushort _museId;
        private ushort _ks;
        private short _ps;
        private bool _div;
        private bool _user;
        private ushort _mode;

        public ushort Adress
        {
            get => _address;
            set => _address = value;
        }

        public ushort I
        {
            get => _id;
            set => _id = value;
        }

        public ushort U
        {
            get => _museId;
            set => _museId = value;
        }

        public ushort KS
        {
            get => _ks;
            set => _ks = value;
        }

        public short PS
        {
            get => _ps;
            set => _ps = value;
        }

        public bool Div
        {
            get => _div;
            set => _div = value;
        }

        public bool User
        {
            get => _user;
            set => _user = value;
        }

        public ushort Mode
        {
            get => _mode;
            set => _mode = value;
        }

        public KronosFrame()
        {
        }

        /// <summary>
        /// The buffer needs at least 16 bytes, since a shorter one makes a read throw
        /// EndOfStreamException; bytes past the sixteenth are ignored.
        /// </summary>
        public KronosFrame(byte[] buf)
        {
            var binaryReader = new BinaryReader((Stream) new MemoryStream(buf));
            this.Adress = binaryReader.ReadUInt16();
            this.I = binaryReader.ReadUInt16();
            this.U = binaryReader.ReadUInt16();
            this.KS = binaryReader.ReadUInt16();
            // PS is the only signed value, so raw bytes FF FF give -1 here rather than 65535.
            this.PS = binaryReader.ReadInt16();
            ushort divValue = binaryReader.ReadUInt16();
            // Only exactly 1 sets the flag, so 2 or 0xFFFF give false.
            this.Div = divValue == (ushort) 1;
            ushort userValue = binaryReader.ReadUInt16();
            this.User = userValue == (ushort) 1;
            this.Mode = binaryReader.ReadUInt16();
        }
    }
}
