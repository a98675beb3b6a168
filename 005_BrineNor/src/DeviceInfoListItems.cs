using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrineNor
{
    /// <summary>
    /// A name and its shown value in a device-info list. SetZeroValue makes the current value the
    /// zero of later ones (an error counter then counts from 0 again); a value that is not a number
    /// is shown as it comes.
    /// </summary>
    public class DeviceInfoListItem
    {
        double Zero;

        public string Name { get; set; }
        public string RawValue { get; private set; }

        public string Value
        {
            get
            {
                if (Zero != 0 && double.TryParse(RawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                    return (v - Zero).ToString(CultureInfo.InvariantCulture);
                return RawValue;
            }
        }

        public void SetRawValue(string value)
        {
            RawValue = value;
        }

        public void SetZeroValue()
        {
            if (double.TryParse(RawValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                Zero = v;
        }

        public override string ToString()
        {
            return Name + " " + Value;
        }
    }

    /// <summary>
    /// Name/value rows that RegDataInfoControl and VulcanTestWindow bind to. SetData updates the
    /// rows by name, so a row keeps its zero while the device keeps sending it (the caller
    /// refreshes its ItemsControl afterwards).
    /// </summary>
    public class DeviceInfoListItems : IEnumerable<DeviceInfoListItem>
    {
        public List<DeviceInfoListItem> Items { get; } = new List<DeviceInfoListItem>();

        public void SetData<T>(IEnumerable<KeyValuePair<string, T>> data)
        {
            var old = Items.ToDictionary(i => i.Name);
            Items.Clear();
            foreach (var p in data)
            {
                if (!old.TryGetValue(p.Key, out var item))
                    item = new DeviceInfoListItem { Name = p.Key };
                item.SetRawValue(p.Value?.ToString());
                Items.Add(item);
            }
        }

        public IEnumerator<DeviceInfoListItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }
}
