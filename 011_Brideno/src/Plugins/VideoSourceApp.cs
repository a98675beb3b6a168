/*
 * Packet kinds, with video as 3 and service as 2, plus service packet subtypes from zero to four.
 */
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public enum PacketType
    {
        Video = 3,
        Service = 2
    }

    public enum ServicePacketType
    {
        VIDEO_EOF = 0,
        VIDEO_EMPTY = 1,
        VIDEO_BREAK = 2,
        USER_DAT_PCK = 3,
        UNKNOWN = 4
    }

}
