/*
 * Declares enumerations for registration, registrator, remote desktop and update code, each in its
 * own namespace. Several members carry Description attributes with Russian display text, which
 * code can read through System.ComponentModel instead of member names.
 */
using System;
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Values are explicit and not contiguous (1, 2, 11, 12, 13, 21), so casting a stored integer
    /// such as 3 gives an undefined value rather than an error.
    /// </summary>
    public enum ValueFormat
    {
        [Description("Беззнаковое 16-бит")]
        UInt16 = 1,

        [Description("Знаковое 16-бит")]
        Int16 = 2,

        [Description("Беззнаковое 32-бит")]
        UInt32 = 11,

        [Description("Знаковое 32-бит")]
        Int32 = 12,

        [Description("Плав. точка 32-бит")]
        Float = 13,

        [Description("Плав. точка 64-бит")]
        Double = 21,
    }

    public enum ValueSourseType
    {
        [Description("Канал")]
        Channel = 0,

        [Description("Кривая")]
        Curve = 1,

        [Description("Спектр")]
        Spectr = 2,
    }
}

namespace Brideno.Registrators
{
    /// <summary>
    /// Each member's number equals its frequency, so (int)AktorFreq.F200 is 200; NULL is 0, which
    /// is also the default value.
    /// </summary>
    public enum AktorFreq
    {
        F50 = 50,
        F200 = 200,
        F300 = 300,
        F400 = 400,
        NULL = 0,
    }

    /// <summary>
    /// The members are backed by a byte and hold 1 to 3, so the default value 0 names no member.
    /// </summary>
    public enum AktorGekatMode : byte
    {
        [Description("Кронос")]
        Kronos = 3,

        [Description("Актор")]
        Aktor = 2,

        [Description("Гекат")]
        Gekat = 1,
    }

    public enum AktorGekatStabMode : byte
    {
        U,
        I
    }
}

namespace Brideno.RemoteDesktop
{
    public enum RemoteControlActionType
    {
        Mouse,
        Key
    }

    /// <summary>
    /// Each member is a distinct bit, so they combine with OR, e.g. Move | Absolute gives 0x8001.
    /// </summary>
    [Flags]
    public enum MouseEventFlags
    {
        LeftDown = 0x00000002,
        LeftUp = 0x00000004,
        MiddleDown = 0x00000020,
        MiddleUp = 0x00000040,
        Move = 0x00000001,
        Absolute = 0x00008000,
        RightDown = 0x00000008,
        RightUp = 0x00000010
    }
}

namespace Brideno.UpdateService
{
    /// <summary>
    /// Remoting has no Description, unlike the other two members.
    /// </summary>
    public enum UpdateBindingType
    {
        Remoting,

        [Description("WCF через HTTP")]
        WcfOverHttp,

        [Description("Веб-служба")]
        ALI
    }
}
