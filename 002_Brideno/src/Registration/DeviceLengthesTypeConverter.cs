/*
 * Presents a DeviceLengthes value to TypeDescriptor users as a millimetre summary string and, for
 * multi-module devices, as read-only child properties with one per module. GetProperties builds
 * one SimplePropertyDescriptor per module and stores that module's position. GetValue later uses
 * the stored position to read the length from the object it is given, so each descriptor follows
 * whatever module sits at that position.
 */
using System;
using System.ComponentModel;
using Brideno;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace Brideno.Registration
{
    public class DeviceLengthesTypeConverter : System.ComponentModel.ArrayConverter
    {
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<System.ComponentModel.PropertyDescriptor> collection = new List<System.ComponentModel.PropertyDescriptor>();
            DeviceLengthes layers = value as DeviceLengthes;
            // With zero or one module no per-module children are built, and the ArrayConverter
            // default is returned instead.
            if (layers != null && layers.Modules.Count > 1)
                {
                // Each descriptor takes its module's name and its position i, e.g. three modules
                // give indices 0, 1 and 2.
                for (int i = 0; i < layers.Modules.Count; i++)
                    collection.Add(new SimplePropertyDescriptor(
                        typeof(PriborNumber.InnerNumber), typeof(string),
                        layers.Modules[i].Name, i));
                return new System.ComponentModel.PropertyDescriptorCollection(collection.ToArray());
                }
            return base.GetProperties(context, value, attributes);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Without a context the summary is skipped and the base conversion runs.
            if (context == null)
                return base.ConvertTo(context, culture, value, destinationType);
            if (destinationType == typeof(string) && (value is DeviceLengthes)) {

                DeviceLengthes dlg = value as DeviceLengthes;
                if (dlg.Modules.Count == 0)
                    return "";
                // A single module shows only its own length, e.g. 12.5 gives "12.5мм". The format
                // "0.###" keeps at most three decimals, drops trailing zeros and uses the current
                // culture's separator.
                if (dlg.Modules.Count == 1)
                {
                    decimal length = dlg.Modules.First().Length;
                    return length.ToString("0.###") + "мм";
                }
                // Several modules show FullLength, a Loc() label and the module count.
                return dlg.FullLength.ToString("0.###") + "мм, " + 
                    "Кластерный дисплей".Loc() +
                    ", Модулей = " + dlg.Modules.Count + ".";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        private class SimplePropertyDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor
        {
            int Index;
            public SimplePropertyDescriptor(Type componentClass, Type type, string name, int Index) :
                base(componentClass, name, type)
            {
                this.Index = Index;
                // The read-only attribute matches the empty SetValue below, so edits are neither
                // offered nor stored.
                AttributeArray = new Attribute[]
                {
                    new ReadOnlyAttribute(true)
                };
            }

            public override void SetValue(object component, object value)
            {
            }

            public override object GetValue(object component)
            {
                DeviceLengthes list = component as DeviceLengthes;
                // Index is checked against the current count, so a shorter module list gives null
                // instead of an out-of-range error.
                if (list != null && list.Modules.Count > Index)
                {
                    Decimal length = list.Modules[Index].Length;
                    return length.ToString("0.###")+"мм";
                }
                return null;
            }
        }
    }

}
