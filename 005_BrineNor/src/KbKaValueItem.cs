/*
 * Carries one channel word with its position, label and source key, and shows the same 16 bits in
 * three text forms.
 */
using System;
using System.Windows;

namespace BrineNor;

public class KbKaValueItem
{
    public int Index { get; set; }

    /// <summary>
    /// Имя для отображения в списке
    /// </summary>
    private string _Name;

    public string Name
    {
        get => _Name;
        set
        {
            _Name = value;
            
        }
    }

    /// <summary>
    /// Значение "данного" 16 битного канала КБ/КА
    /// </summary>
    private ushort _Value;

    public ushort Value
    {
        get => _Value;
        set
        {
            _Value = value;
        }
    }


    /// <summary>
    /// Always four hex digits, zero-padded: 10 shows as 0x000A.
    /// </summary>
    public string Hex => $"0x{Value:X4}";

    public string Unsig => Value.ToString();

    /// <summary>
    /// Reinterprets the bits as signed, so 65535 shows as -1 here while Unsig shows 65535.
    /// </summary>
    public string Sig => ((short)Value).ToString();

    private string _Source;

    public string Source
    {
        get => _Source;
        set { 
            _Source = value;
        }
    }
}
