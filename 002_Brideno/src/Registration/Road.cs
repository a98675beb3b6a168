/*
 * Describes a named band by its start position and width, with its end position derived as start
 * plus width and shown in a property grid through the ordering, display-name and converter
 * attributes. The RoadWidth setter silently ignores values outside the open range 0 to 100. The
 * constructor and the EndPosition setter write the width field directly and skip that check. Clone
 * makes a deep copy by an XML serialisation round trip. The string-edit interface represents the
 * road by its width alone.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
namespace Brideno.Registration;

[Serializable]
[ComVisible(true)]
[GlobalizedObject("Brideno.Properties.Planshet")]
[TypeConverter(typeof(ObjectInListTypeConverter))]
public class Road : GlobalizedObject, IRoad, IXmlClonable, IStringEditable
{
    private string _Name;
    private bool _Visible;
    private decimal _RoadWidth;
    private bool _Above;
    private decimal _StartPosition;
    private ScaleType _ScaleType;
        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Road()
    {
        yeeWL1ai0lkWlejATIF.XIkAP2aEXk4GGvG8vYU.du5aM9gOibyOa();
        _Name = "";
        _Visible = true;
        // By default a road is visible, has width 10 and starts at 0.
        _RoadWidth = new decimal(10);
    }
        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Road(string name, decimal startPosition, decimal width)
    {
        yeeWL1ai0lkWlejATIF.XIkAP2aEXk4GGvG8vYU.du5aM9gOibyOa();
        _Name = "";
        _Visible = true;
        _RoadWidth = new decimal(10);
        // Start and width go straight to the fields, bypassing the RoadWidth range check: new
        // Road("x", 5, 150) keeps width 150 and reports EndPosition 155.
        Name = name;
        _StartPosition = startPosition;
        _RoadWidth = width;
    }
        
    [Browsable(false)]
    public double Start_Position
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // These read-only double copies of the decimal positions are hidden from the property
            // grid by Browsable(false).
            return (double)StartPosition;
        }
    }
    
    [Browsable(false)]
    public double Road_Width
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (double)RoadWidth;
        }
    }
    
    [Browsable(false)]
    public double End_Position
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return (double)EndPosition;
        }
    }
    
    [PropertyOrder(5)]
    [TxtFormatter]
    [ReadOnly(true)]
    public string Name
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _Name;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _Name = value;
        }
    }
    
    [PropertyOrder(20)]
    [TxtFormatter]
    [GDisplayName("Отображать")]
    [TypeConverter(typeof(BooleanTypeConverter))]
    public bool Visible
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _Visible;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _Visible = value;
        }
    }
    
    [PropertyOrder(10)]
    [TxtFormatter]
    [TypeConverter(typeof(NormDecimalConverter))]
    public decimal RoadWidth
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _RoadWidth;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // Out-of-range input is dropped without an exception, and both 0 and 100 are excluded:
            // setting 100 keeps the previous width.
            if (value <= decimal.Zero)
            {
                return;
            }

            if (value >= new decimal(100))
            {
                return;
            }
                    
            _RoadWidth = value;
        }
    }
    
    [PropertyOrder(20)]
    [TypeConverter(typeof(BooleanTypeConverter))]
    public bool Above
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _Above;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _Above = value;
        }
    }
    
    [PropertyOrder(40)]
    [TypeConverter(typeof(NormDecimalConverter))]
    public decimal StartPosition
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _StartPosition;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _StartPosition = value;
        }
    }
    
    [PropertyOrder(50)]
    [ReadOnly(true)]
    [TypeConverter(typeof(NormDecimalConverter))]
    public decimal EndPosition
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // With start 5 and width 10 this returns 15.
            return StartPosition + RoadWidth;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            // An end at or past the start sets the width directly without the 0–100 check: end 120
            // with start 5 gives width 115. An end before the start throws.
            if (value >= _StartPosition)
            {
                _RoadWidth = value - _StartPosition;
            }
            else
            {
                throw new ArgumentOutOfRangeException(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28482));
            }
        }
    }

    [GDisplayName("Масштаб")]
    [TypeConverter(typeof(EnumTypeConverter))]
    [PropertyOrder(85)]
    public ScaleType ScaleType
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _ScaleType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _ScaleType = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        return Name;
    }
        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IXmlClonable Clone()
    {
        // The serializer round trip copies only what XmlSerializer writes, such as public
        // read/write properties, and returns a new, independent Road.
        var xmlSerializer = new XmlSerializer(GetType());
        var memoryStream = new MemoryStream();
        xmlSerializer.Serialize(memoryStream, this);
        memoryStream.Position = 0L;
        return (Road)xmlSerializer.Deserialize(memoryStream);
    }
        
    [Browsable(false)]
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanConvertFromString()
    {
        // String conversion is always allowed.
        return true;
    }
        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ConvertToString()
    {
        // The string form carries only the width. Name, position and the flags are not included.
        decimal roadWidth = RoadWidth;
        return roadWidth.ToString();
    }
        
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ConvertFromString(string str)
    {
        // The text is normalised before parsing. The result goes through the RoadWidth setter, so
        // unparsable or out-of-range text leaves the width unchanged.
        if (decimal.TryParse(StringExtentions.NormalizeDecimal(str), out var result))
        {
            RoadWidth = result;
        }
    }
}
