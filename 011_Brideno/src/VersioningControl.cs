using System;
using System.ComponentModel;
using System.Drawing.Design;
using Brideno.Modules;

namespace Brideno
{
#if !EBOOTLOADER
    public class GDescriptionAttribute : DescriptionAttribute
    {
        string az;
        string rus;
        string eng;


        public GDescriptionAttribute(string eng, string rus, string az = null) : base(rus)
        {
            this.rus = "";
            this.eng = "";

            this.Rus = rus;
            this.Eng = eng;
            this.Az = az;
        }

        public string Az
        {
            get
            {
                return az;
            }
            set
            {
                az = value;
            }
        }

        public string Rus
        {
            get
            {
                return rus;
            }
            set
            {
                rus = value;
            }
        }

        public string Eng
        {
            get
            {
                return eng;
            }
            set
            {
                eng = value;
            }
        }

        public string GetLocalized(string propName)
        {

            if (Utils.IsAzer && Az != null)
                return Az;
            if(Utils.IsRussian)
                return Rus;
            if (Eng.Length > 0)
                return Eng;
            return propName;
        }
    }

    public class V6ReleTypeConverter : Int32Converter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (context != null && destinationType == typeof(string))
            {
                Int64? val = (Int64?)context.PropertyDescriptor.GetValue(context.Instance);
                if (val.HasValue)
                {
                    string strValue = string.Format("{0:X16}", val.Value);
                    int index = 14;
                    while (index > 0)
                    {
                        strValue = strValue.Insert(index, "-");
                        index -= 2;
                    }
                    return strValue;
                }
                return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                string str = (value as string);
                str = str.Replace("-", "");
                object val;
                try
                {
                    val = Convert.ToInt64(str, 16);
                }
                catch
                {
                    val = null;
                }
                return val;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
    public class LimitedDoubleConverter : NormDoubleConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                object val = base.ConvertFrom(context, culture, value);
                object res = val;
                LimiterAttribute lim = ((AttributeCollection)context.PropertyDescriptor.Attributes)[typeof(LimiterAttribute)] as LimiterAttribute;
                if (lim != null)
                {
                    if(val is double)
                    { 
                        double dblValue = (double)val;
                        if(lim!=null)
                        { 
                            if(lim.UseMin && dblValue<lim.Min)
                                res = lim.Min;
                            if(lim.UseMax && dblValue > lim.Max)
                                res = lim.Max;
                        }
                    }
                }

                return res;
            }
            catch
            {
                LimiterAttribute lim = ((AttributeCollection)context.PropertyDescriptor.Attributes)[typeof(LimiterAttribute)] as LimiterAttribute;
                if(lim!=null)
                    return (double)lim.Default;
                return context.PropertyDescriptor.GetValue(context.Instance);
            }
        }
    }
#endif

    public class RegEvent
    {
#if !EBOOTLOADER
        public DateTime Time { get; set; } = DateTime.Now;
        public string Text { get; set; }
        public System.Drawing.Icon Icon { get; set; }
       public override string ToString()
        {
            return "control -event " + Utils.GetDateString(Time, false) + "-" + Text;
        }
        public System.Drawing.Color Color 
        {
            get
            {
                if (Icon == System.Drawing.SystemIcons.Warning)
                    return System.Drawing.Color.Orange;
                if (Icon == System.Drawing.SystemIcons.Error)
                    return System.Drawing.Color.Red;
                if (Icon == System.Drawing.SystemIcons.Information)
                    return System.Drawing.Color.Black;

                return System.Drawing.Color.Black;
            }
        }
#endif
    }
}
