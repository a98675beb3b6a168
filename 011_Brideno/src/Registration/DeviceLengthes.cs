/*
 * Describes equipment built from named modules, each with a decimal length, and adds those lengths
 * up. DeviceLengthes wraps a list of DeviceLength entries: Set changes one entry's length by name,
 * GetValue sums the entries that share a name, and FullLength sums the whole list. The constructor
 * does not create the list, so Modules must be assigned before any of these members are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Attached to DeviceLength through its TypeConverter attribute; both overrides return null
    /// instead of calling the ArrayConverter base.
    /// </summary>
    public class DeviceLengthesTypeConverter : ArrayConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            return null;
        }
    }

    [TypeConverter(typeof(DeviceLengthesTypeConverter))]
    public class DeviceLength
    {
        private string name;
        private decimal length;
        public string Name { get => name; set => name = value; }
        public decimal Length { get => length; set => length = value; }

        public DeviceLength(string name, decimal l)
        {
            this.name = name;
            this.length = l;
        }


        public DeviceLength()
        {
            this.name = "";
            this.length = 0;
        }
    }

    //применяется например для оборудования, 
    // состоящего из нескольких модулей - в нужной последовательности.
    public class DeviceLengthes
    {
        List<DeviceLength> modules;
        public List<DeviceLength> Modules { get => modules; set => modules = value; }

        public DeviceLengthes()
        {

        }

        /// <summary>
        /// Changes only the first entry whose Name matches; with no match Find returns null and the
        /// assignment throws NullReferenceException.
        /// </summary>
        public void Set(string name, decimal v)
        {
            DeviceLength a = modules.Find(p => p.Name == name);
            a.Length = v;
        }

        /// <summary>
        /// Duplicate names add up: entries A=1.5 and A=2 give GetValue("A") = 3.5, and an unknown
        /// name gives 0.
        /// </summary>
        public decimal GetValue( string name)
        {
            decimal full = 0;
            foreach (DeviceLength i in modules.FindAll(p => p.Name == name))
            {
                full += i.Length;
            }
            return full;
        }

        public decimal FullLength
        {
            get 
            {
                decimal full = 0;
                foreach( DeviceLength i in modules)
                {
                    full += i.Length;
                }
                return full;
            }
        }
    }
}
