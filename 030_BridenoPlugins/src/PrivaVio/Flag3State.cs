/*
 * Splits one status byte into eight boolean flags, one per bit, and keeps the raw byte in Value.
 * All decoding happens once, in the constructor. After that the properties are plain stored
 * values: changing Value does not update the flags, and setting a flag does not change Value.
 */
using System.Runtime.CompilerServices;

namespace PrivaVio;

public class Flag3State
{
    /// <summary>
    /// Raw byte exactly as passed to the constructor, exposed through Value.
    /// </summary>
    private byte _значение;

    public byte Value
    {
        // NoInlining stops the JIT from inlining these accessors, so every read and write of this
        // and the other properties goes through a real call.
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _значение;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _значение = value;
        }
    }

    private bool _errBsiVoltage;

    private bool _errClearFlash;

    private bool _errBsiN2;

    private bool _errBsiN3;

    private bool _errBsiN4;

    private bool _errBsiN5;

    private bool _errBsiN6;

    private bool _errBsiN7;

    public bool ErrBsiVoltage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiVoltage;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiVoltage = value;
        }
    }

    public bool ErrClearFlash
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errClearFlash;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errClearFlash = value;
        }
    }

    public bool ErrBsiN2
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN2 = value;
        }
    }

    public bool ErrBsiN3
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN3;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN3 = value;
        }
    }

    public bool ErrBsiN4
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN4;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN4 = value;
        }
    }

    public bool ErrBsiN5
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN5;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN5 = value;
        }
    }

    public bool ErrBsiN6
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN6;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN6 = value;
        }
    }

    public bool ErrBsiN7
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _errBsiN7;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _errBsiN7 = value;
        }
    }

    /// <summary>
    /// Bit n of flags sets the n-th declared flag, from ErrBsiVoltage at bit 0 to ErrBsiN7 at bit
    /// 7. For example, 0x05 (binary 00000101) sets ErrBsiVoltage and ErrBsiN2 and leaves the other
    /// six false. 0xFF sets all eight and 0x00 clears all eight.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Flag3State(byte flags)
    {
        // The raw byte is stored before the flags, but none of the flag assignments read it back;
        // each one works from the parameter.
        Value = flags;

        ErrBsiVoltage = (flags & 0x01) == 0x01;

        // In C# shift binds tighter than the mask, so this reads (flags >> 1) & 0x01 and tests bit
        // 1 alone; the same holds for each line below.
        ErrClearFlash = (flags >> 1 & 0x01) == 0x01;

        ErrBsiN2 = (flags >> 2 & 0x01) == 0x01;

        ErrBsiN3 = (flags >> 3 & 0x01) == 0x01;

        ErrBsiN4 = (flags >> 4 & 0x01) == 0x01;

        ErrBsiN5 = (flags >> 5 & 0x01) == 0x01;

        ErrBsiN6 = (flags >> 6 & 0x01) == 0x01;

        ErrBsiN7 = (flags >> 7 & 0x01) == 0x01;
    }
}
