/*
 * Decodes an acknowledgement byte into seven boolean flags and turns the set flags into a
 * multi-line text report. The constructor reads the byte once, so the flags do not follow later
 * changes to Value. ToString reads only the flag properties, so a flag changed after construction
 * does change the report. Bit 7 of the byte stays in Value but maps to no flag.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace PrivaVio;

public class Kvit
{
    /// <summary>
    /// Raw acknowledgement byte, exposed through Value.
    /// </summary>
    private byte _значение;

    /// <summary>
    /// Reads the acknowledgement byte: its bits 0 to 6 are the flags below, in the order they are
    /// declared.
    /// </summary>
    public Kvit(byte value)
    {
        Value = value;
        // Each flag is tested by a one-bit mask against the parameter. For example, 0x41 sets
        // SumErr (0x01) and ToBeContinue (0x40) and leaves the other five false.
        SumErr = (value & 0x01) != 0;
        ReqCodeErr = (value & 0x02) != 0;
        SumBsiErr = (value & 0x04) != 0;
        AnsBsiErr = (value & 0x08) != 0;
        NoAnsBsi = (value & 0x10) != 0;
        IsContinue = (value & 0x20) != 0;
        ToBeContinue = (value & 0x40) != 0;
    }

    public byte Value
    {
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

    private bool _sumErr;

    private bool _reqCodeErr;

    private bool _sumBsiErr;

    private bool _ansBsiErr;

    private bool _noAnsBsi;

    private bool _isContinue;

    private bool _toBeContinue;

    public bool SumErr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _sumErr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _sumErr = value;
        }
    }

    public bool ReqCodeErr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _reqCodeErr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _reqCodeErr = value;
        }
    }

    public bool SumBsiErr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _sumBsiErr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _sumBsiErr = value;
        }
    }

    public bool AnsBsiErr
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _ansBsiErr;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _ansBsiErr = value;
        }
    }

    public bool NoAnsBsi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _noAnsBsi;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _noAnsBsi = value;
        }
    }

    public bool IsContinue
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _isContinue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _isContinue = value;
        }
    }

    public bool ToBeContinue
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _toBeContinue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _toBeContinue = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        // Messages come out in a fixed order, one per line: the five error flags first, then the
        // all-clear check, then the two continuation flags.
        var sb = new StringBuilder();
        if (SumErr)
        {
            sb.AppendLine("Ошибка контрольной суммы сообщения");
        }
        if (ReqCodeErr)
        {
            sb.AppendLine("Ошибка кода запроса");
        }
        if (SumBsiErr)
        {
            sb.AppendLine("Ошибка КС в ответе");
        }
        if (AnsBsiErr)
        {
            // The tab inside this message is part of the string and appears as is in the output.
            sb.AppendLine("Блок защиты не запрашивает\tидентификатор клиента");
        }
        if (NoAnsBsi)
        {
            sb.AppendLine("Блок защиты не отвечает");
        }
        // This check runs before IsContinue and ToBeContinue are read, so only bits 0 to 4 decide
        // whether the all-clear line is added. For example, 0x20 gives the all-clear line followed
        // by the IsContinue line, and 0x00 gives the all-clear line alone.
        if (sb.Length == 0)
        {
            sb.AppendLine("Все биты сбросились в 0");
        }
        if (IsContinue)
        {
            sb.AppendLine("Устройство не закончило цикл запроса");
        }
        if (ToBeContinue)
        {
            sb.AppendLine("Предыдущий запрос не завершен");
        }
        // Every line, including the last, ends with Environment.NewLine from AppendLine. Because
        // of the all-clear branch, the result always holds at least one line.
        return sb.ToString();
    }
}
