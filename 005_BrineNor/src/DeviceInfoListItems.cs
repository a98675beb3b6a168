using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrineNor
{
    /// <summary>
    /// A name and its shown value in a device-info list.
    /// </summary>
    public class DeviceInfoListItem
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Name + " " + Value;
        }
    }

    /// <summary>
    /// Name/value rows that RegDataInfoControl and VulcanTestWindow bind to; SetData replaces them
    /// (the caller refreshes its ItemsControl afterwards).
    /// </summary>
    public class DeviceInfoListItems : IEnumerable<DeviceInfoListItem>
    {
        public List<DeviceInfoListItem> Items { get; } = new List<DeviceInfoListItem>();

        public void SetData<T>(IEnumerable<KeyValuePair<string, T>> data)
        {
            Items.Clear();
            Items.AddRange(data.Select(p => new DeviceInfoListItem { Name = p.Key, Value = p.Value?.ToString() }));
        }

        public IEnumerator<DeviceInfoListItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }
}
