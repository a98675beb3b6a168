/*
 * Holds four colors as packed ARGB integers. Each color has two properties over one field. The int
 * property is written by XmlSerializer but hidden from the property grid. The Color property is
 * shown in the grid under a display name but skipped in XML. So a saved file keeps plain numbers,
 * and edits made in the grid change the same stored value.
 */
namespace Brideno.Registration;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using TypeConverterAttribute = System.ComponentModel.TypeConverterAttribute;

/// <summary>
/// ExpandableObjectConverter lets the grid unfold the settings in place; ToString returns an empty
/// string so the folded row shows no text.
/// </summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class PlanshColorSettings
{
    int _backColorArgb;

    int _gridColorArgb;

    int _borderColorArgb;

    int _textColorArgb;

    public override string ToString()
    {
        return "";
    }

    public PlanshColorSettings()
    {
        _backColorArgb = Color.White.ToArgb();
        // The three-argument FromArgb sets alpha to 255, so the default grid color is opaque.
        _gridColorArgb = Color.FromArgb(0x81, 0x7F, 0x81).ToArgb();
        _borderColorArgb = Color.FromArgb(0xff, 0x01, 0x01, 0x01).ToArgb();
        _textColorArgb = Color.FromArgb(0xff, 0x01, 0x01, 0x01).ToArgb();
    }

    #region Свойства
    [Browsable(false)]
    public int BackColorArgb
    {
        get { return _backColorArgb; }
        set { _backColorArgb = value; }
    }
    [GDisplayName("Цвет фона"), XmlIgnore]
    public Color BackColor
    {
        get { return Color.FromArgb(BackColorArgb); }
        set { _backColorArgb = value.ToArgb(); }
    }

    [Browsable(false)]
    public int GridColorArgb
    {
        get { return _gridColorArgb; }
        set { _gridColorArgb = value; }
    }
    [GDisplayName("Цвет сетки"), XmlIgnore]
    public Color GridColor
    {
        get { return Color.FromArgb(_gridColorArgb); }
        set { _gridColorArgb = value.ToArgb(); }
    }

    [System.ComponentModel.Browsable(false)]
    public int BorderColorArgb
    {
        get { return _borderColorArgb; }
        set { _borderColorArgb = value; }
    }
    [XmlIgnore]
    [GDisplayName("Цвет линий")]
    public Color BorderColor
    {
        get { return Color.FromArgb(_borderColorArgb); }
        set { _borderColorArgb = value.ToArgb(); }
    }

    [Browsable(false)]
    public int TextColorArgb
    {
        get { return _textColorArgb; }
        set { _textColorArgb = value; }
    }
    [GDisplayName("Цвет текста"), XmlIgnore]
    public Color TextColor
    {
        get { return Color.FromArgb(_textColorArgb); }
        set { _textColorArgb = value.ToArgb(); }
    }
    #endregion Свойства
}
