/*
 * Parses a fixed-layout technical block from a byte array into several parts: a tool
 * identification, raw flag and byte sections, a run of BUPTime records and a RecAdr. The data
 * constructor reads sequentially from one MemoryStream. The raw sections go through a
 * BinaryReader, while BUPTime and RecAdr read from the same stream. Each part therefore starts
 * where the previous one stopped, and the statement order fixes the layout. The parameterless
 * constructor only creates an empty ToolID and leaves every other property null until it is set.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace PrivaVio
{
    public class TechBlock
    {
        private ToolID _ToolID;
        private byte[] _ErrFlags;
        private byte[] _Diskr;
        private byte[] _IUAOffTime;
        private byte[] _OffPowerTime;
        private BUPTime[] _Reserv1;
        private BUPTime _SetRegTime;
        private BUPTime[] _Reserv2;
        private BUPTime[] _Times;
        private RecAdr _RecAdr;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TechBlock()
        {
            this.ToolID = new ToolID();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TechBlock(byte[] data)
        {
            this.ToolID = new ToolID();
            var ms = new MemoryStream(data);
            var reader = new BinaryReader(ms);

            // The first 352 bytes are raw sections of fixed length: 256 for ToolID, then 16, 48,
            // 16 and 16. If the data ends early, ReadBytes returns shorter arrays instead of
            // throwing.
            byte[] toolId = reader.ReadBytes(256);
            // ToolID parses its own 256-byte array rather than the stream, so it does not move the
            // shared position.
            this.ToolID.Read(toolId);
            ErrFlags = reader.ReadBytes(16);
            
            Diskr = reader.ReadBytes(48);
            IUAOffTime = reader.ReadBytes(16);
            OffPowerTime = reader.ReadBytes(16);

            // From here on, each part reads directly from ms, starting right after the 352 raw
            // bytes. Three reserved times come first.
            Reserv1 = new BUPTime[3];
            for (int i = 0; i < Reserv1.Length; i++)
                Reserv1[i] = new BUPTime(ms);

            // A single time sits between the two reserved groups, so moving it would shift every
            // later record.
            SetRegTime = new BUPTime(ms);

            Reserv2 = new BUPTime[4];
            for (int i = 0; i < Reserv2.Length; i++)
                Reserv2[i] = new BUPTime(ms);

            // Six times are stored in the order they appear in the data, making 3 + 1 + 4 + 6 = 14
            // BUPTime records in all.
            Times = new BUPTime[6];
            for (int i = 0; i < Times.Length; i++)
                Times[i] = new BUPTime(ms);

            // RecAdr is read last. Any bytes left in data after it are not used by this
            // constructor.
            RecAdr = new RecAdr(ms);

        }

        public ToolID ToolID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._ToolID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._ToolID = value; }
        }

        public byte[] ErrFlags
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._ErrFlags; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._ErrFlags = value; }
        }

        public byte[] Diskr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Diskr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Diskr = value; }
        }

        public byte[] IUAOffTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._IUAOffTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._IUAOffTime = value; }
        }

        public byte[] OffPowerTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._OffPowerTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._OffPowerTime = value; }
        }

        public BUPTime[] Reserv1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Reserv1; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Reserv1 = value; }
        }
        public BUPTime SetRegTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._SetRegTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._SetRegTime = value; }
        }

        public BUPTime[] Reserv2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Reserv2; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Reserv2 = value; }
        }

        public BUPTime[] Times
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Times; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Times = value; }
        }

        public RecAdr RecAdr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._RecAdr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._RecAdr = value; }
        }

    }


}
