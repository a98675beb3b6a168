using System;
using PacketType = Brideno.Plugins.KP310VideoPacket.PacketType;
using ServicePacketType = Brideno.Plugins.KP310VideoPacket.ServicePacketType;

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
        /// Packet type from the id in the low byte of word 0 (the high byte is the sync).
        /// </summary>
        public PacketType PkType
        {
            get { return Packet.PkType; }
        }

        /// <summary>
        /// Service type of a service packet from its code in word 1; UNKNOWN otherwise.
        /// </summary>
        public ServicePacketType SrvPacketType
        {
            get { return Packet.SrvPacketType; }
        }

        /// <summary>
        /// Words 0..15 laid out as the KP-310 video packet (id, then 15 payload words, high byte
        /// first), which decodes the type; word 16 is not part of it.
        /// </summary>
        KP310VideoPacket Packet
        {
            get
            {
                var buf = new byte[32];
                for (int i = 0; i < 16 && i < _Data.Length; i++)
                {
                    buf[i * 2] = (byte)(_Data[i] >> 8);
                    buf[i * 2 + 1] = (byte)_Data[i];
                }
                return new KP310VideoPacket(buf);
            }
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
        /// Data keeps the packet's words as received; without a sync argument Sync stays zero.
        /// </summary>
        public PosPacket( UInt16[] data )
        {
            _Data = data;
        }

        public PosPacket( int sync, UInt16[] data ) : this( data )
        {
            _Sync = sync;
        }
    }
}
