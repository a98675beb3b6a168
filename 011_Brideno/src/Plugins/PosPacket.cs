using System;

namespace Brideno.Plugins
{
    public class PosPacket
    {
        /// <summary>
        /// Length of a packet's data block, plus the sync markers that separate packets in the
        /// stream.
        /// </summary>
        public const int DataSize = 17;
        public const byte Sync1 = 0x9B; //длинная синхропосылка
        public const byte Sync2 = 0xFF; //короткая синхропосылка
        public const ushort PacketSync = 0x55AA;

        /// <summary>
        /// Always reports a data packet, whatever the contents.
        /// </summary>
        public PacketType PkType
        {
            get { return PacketType.Data; }
        }

        /// <summary>
        /// Always reports the sync service type, whatever the contents.
        /// </summary>
        public ServicePacketType SrvPacketType
        {
            get { return ServicePacketType.SVK_Sync; }
        }

        private int _Sync;
        public int Sync
        {
            get { return _Sync; }
            set { _Sync = value; }
        }

        ushort[] _Data;
        public ushort[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// The constructors leave Data and Sync at their default values, null and zero.
        /// </summary>
        public PosPacket( UInt16[] data )
        {
        }

        public PosPacket( int sync, UInt16[] data )
        {
        }
    }
}
