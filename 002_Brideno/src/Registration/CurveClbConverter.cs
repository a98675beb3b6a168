/*
 * Renders a CurveClb as one line of text. When Enabled is set, it is a Loc() label followed by the
 * length of CalibrationInfo; otherwise it is a second Loc() label. Other values or target types go
 * to TypeConverter.
 */
using System;
using System.ComponentModel;
using Brideno;
using System.Xml.Serialization;
using System.Globalization;

namespace Brideno.Registration
{
    public class CurveClbConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType == typeof(string) 
                && (value is CurveClb))
            {
                CurveClb clb = value as CurveClb;
                // CalibrationInfo is read only in the enabled branch.
                if (clb.Enabled)
                return "Погрешность".Loc() +
                    clb.CalibrationInfo.Length;
                return "Не выполнялась".Loc();
            }
            return base.ConvertTo(context, culture, value, destinationType);
            
        }
    }

}
