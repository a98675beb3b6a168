/*
 * Type converter that adds a ColumnsNamesAttribute to the attribute filter before delegating
 * property lookup, and shows an object as the value of one of its own properties, chosen by
 * ItemIndexAttribute.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Brideno
{
    public class ItemsListArrayConvertor : HeaderArrayConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            Attribute[] atp = attributes;
            // Array.Resize assigns a new, longer array to atp, so the caller's array is left
            // unchanged.
            if(attributes == null)
            atp = new Attribute[]{new ColumnsNamesAttribute()};
            else
            Array.Resize<Attribute>(ref atp, atp.Length+1);

            // Fills the slot added by the resize; when attributes was null this replaces the
            // element just created with an equal fresh one.
            atp[atp.Length-1] = new ColumnsNamesAttribute();
            return base.GetProperties(context, value, atp);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            PropertyInfo[] pis = value.GetType().GetProperties();
            // Stays 0 when no property is marked, so the first property is used; if several are
            // marked, the last one found wins.
            int ind = 0;
            foreach (var prop in pis)
                foreach (Attribute i in prop.GetCustomAttributes(false))
                    if (i is ItemIndexAttribute)
                        ind = (i as ItemIndexAttribute).Index;
            // With properties A, B and C and Index 2, C's value is returned; an index out of
            // range, or an object with no properties, falls back to the base converter.
            if(ind >= 0 && ind < pis.Length)
            return destinationType == typeof(string) ? Convert.ToString(pis[ind].GetValue(value, null), culture) : pis[ind].GetValue(value, null);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
