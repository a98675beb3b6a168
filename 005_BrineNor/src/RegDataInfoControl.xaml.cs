/*
 * Shows one RegData record as label and value rows. SetData formats each field into a dictionary
 * keyed by a localised label, passes it to Items and refreshes the items control.
 */
using Brideno;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
    public partial class RegDataInfoControl : UserControl
    {
        public DeviceInfoListItems Items { get; set; } = new DeviceInfoListItems();

        public RegDataInfoControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public static string Loc(string eng, string rus)
        {
            return StringExtentions.Loc(eng, rus);
        }
     
        public void SetData(RegData d)
        {
            // Labels must stay distinct, because the collection initializer throws on a duplicate
            // key. Nabeg is divided by 100, so 1234 shows as 12.34.
            var dict = new Dictionary<string, string>
            {
                { Loc("Date", "Дата"), d.Time.ToShortDateString() },
                { Loc("Time", "Время"), d.Time.ToLongTimeString() },
                { Loc("Depth", "Глубина"), d.Depth_M.ToString("0.00") + " м" },
                { "ММ", d.Mark.ToString() },
                { Loc("Speed", "Скорость"), d.Speed.ToString("0.00") + Loc(" m/h", " м/ч") },
                { Loc("Depth shift", "Набег"), (d.Nabeg / 100f).ToString("0.00") },
                { Loc("Counter", "Счетчик"), d.Counter.ToString() },
            };
            Items.SetData(dict);
            MainItemsControl.Items.Refresh();
        }
    }
}
