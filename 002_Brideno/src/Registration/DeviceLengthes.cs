/*
 * Records named module lengths for a device and adds them up. DeviceLengthes keeps a list of
 * DeviceLength entries, one per name when filled only through Set, and reads them back by name or
 * as a total.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Brideno.Registration
{
    [TypeConverter(typeof(DeviceLengthesTypeConverter))]
    public class DeviceLength
    {
        string name;
        decimal length;
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }
        public decimal Length
        {
            get => length;
            set
            {
                length = value;
            }
        }
        public DeviceLength(string name, decimal l)
        {
            Name = name;
            Length = l;
        }
        /// <summary>
        /// Name starts empty rather than null, so the name comparisons in Set and GetValue see a
        /// string; Length stays 0.
        /// </summary>
        public DeviceLength()
        {
            Name = "";
        }
    }
    public class DeviceLengthes
    {
        List<DeviceLength> modules;
        public List<DeviceLength> Modules
        {
            get => modules;
            set
            {
                modules = value;
            }
        }
        public DeviceLengthes()
        {
            Modules = new List<DeviceLength>();
        }
        /// <summary>
        /// Updates the first entry with this name in place, or else appends a new one, so repeated
        /// calls with the same name never add a second entry.
        /// </summary>
        public void Set(string name, decimal v)
        {
            var m = Modules.Where(a => a.Name == name).FirstOrDefault();
            if (m != null)
            {
                m.Length = v;
            }
            else
                Modules.Add(new DeviceLength(name, v));
        }
        /// <summary>
        /// A missing name gives 0, the same as a stored length of zero.
        /// </summary>
        public decimal GetValue(string name)
        {
            var m = Modules.Where(a => a.Name == name).FirstOrDefault();
            if (m != null)
            {
                return m.Length;
            }
            return 0;
        }
        public decimal FullLength
        {
            get
            {
                // Sum over an empty list would already give 0, so this branch only short-cuts that
                // case.
                if (Modules.Count > 0)
                    return Modules.Sum(m => m.Length);
                return 0;
            }
        }
    }
}
