using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrineNor
{
  using Brideno;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Markup;

  /// <summary>
  /// Логика взаимодействия для VulcanPorogsPropertyControl.xaml
  /// </summary>
  public partial class VulcanPorogsPropertyControl : UserControl, IPropertyGridEditorControl
  {

    public float[] Porogs { get; set; } = new float[6];
    public VulcanPorogsPropertyControl()
    {
      InitializeComponent();
      DataContext = this;
    }

    public event System.EventHandler<PropertyGridEditorPropertyCahngedEventArgs> PropertyGridValueChanged;

    public void SetPropertyGridValue(object value)
    {
      if (value is float[])
      {
        Porogs = (float[])value;
        DataContext = null;
        DataContext = this;
      }
    }

    public float? P1P
    {
      get
      {
        return Porogs[0];
      }
      set
      {
        if (value.HasValue)
          Porogs[0] = value.Value;
      }
    }
    public float? P1M
    {
      get
      {
        return Porogs[1];
      }
      set
      {
        if (value.HasValue)
          Porogs[1] = value.Value;
      }
    }

    public float? P2P
    {
      get
      {
        return Porogs[2];
      }
      set
      {
        if (value.HasValue)
          Porogs[2] = value.Value;
      }
    }

    public float? P2M
    {
      get
      {
        return Porogs[3];
      }
      set
      {
        if (value.HasValue)
          Porogs[3] = value.Value;
      }
    }

    public float? P3P
    {
      get
      {
        return Porogs[4];
      }
      set
      {
        if (value.HasValue)
          Porogs[4] = value.Value;
      }
    }

    public float? P3M
    {
      get
      {
        return Porogs[5];
      }
      set
      {
        if (value.HasValue)
          Porogs[5] = value.Value;
      }
    }


  }

  public class FloatToTextValueConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (targetType == typeof(Brush))
      {
        if (((float?)Convert(value, typeof(float?), parameter, culture)).HasValue)
          return new SolidColorBrush(Colors.White);
        else
          return ErrorBkBrush;
      }

      if (value is float? && targetType == typeof(string))
      {
        var v = (float?)value;
        return v.HasValue ? v.Value.ToString("0.00") : "";
      }

      if (value is string && targetType == typeof(float?))
      {
        var ss = ((string)value).NormalizeDecimal();
        float flt = 0;
        if (float.TryParse(ss, out flt) && flt >= 0f && flt <= 5f)
          return flt;
        else
          return null;
      }

      throw new NotImplementedException();
    }

    System.Windows.Media.Brush ErrorBkBrush = new SolidColorBrush(new Color() { R = 190, A = 128 });

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value is string && targetType == typeof(float?))
      {
        var ss = ((string)value).NormalizeDecimal();
        float flt = 0;
        if (float.TryParse(ss, out flt) && flt >= 0f && flt <= 5f)
          return flt;
        else
          return null;
      }

      throw new NotImplementedException();
    }
  }
}
