// Stand-in for the Telbetec WinForms controls library (Telbetec.Controls), which no file of the
// project holds: only RegDataInfoControl, the panel the registrator test forms and the depth
// plug-in fill with the last RegData. Compiled into Brideno.dll, because it shows Brideno's RegData.
// The X-ray analysis settings the Spectr test form's designer sets are kept as plain properties.
using System.Windows.Forms;
using Brideno;

namespace Telbetec.Controls
{
    /// <summary>
    /// Shows the date, time, depth, mark, speed, depth shift and counter of the RegData it is given,
    /// one row each, in a group box.
    /// </summary>
    public class RegDataInfoControl : UserControl
    {
        public GroupBox groupBox;
        readonly ListView list;

        public RegDataInfoControl()
        {
            list = new ListView() { Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true };
            list.Columns.Add("", 80);
            list.Columns.Add("", 90);
            groupBox = new GroupBox() { Dock = DockStyle.Fill, Text = "Data".Loc("Данные") };
            groupBox.Controls.Add(list);
            Controls.Add(groupBox);
        }

        public string ControlName { get; set; }
        public bool EnableRoentgenSettings { get; set; }
        public string Label { get; set; }
        public float Maximum { get; set; }
        public float Midline { get; set; }
        public float Minimum { get; set; }
        public int Min_dB { get; set; }
        public int Min_Freq { get; set; }
        public int NetAmperageRegUpdateMillisecDelay { get; set; }
        public int NetExposureRegUpdateMillisecDelay { get; set; }
        public int PersantOfAirForSpectr { get; set; }
        public bool RegisterAmperage { get; set; }
        public bool RegisterAnode { get; set; }
        public bool RegisterExposure { get; set; }
        public bool RegisterFocus { get; set; }
        public bool RegisterGrid { get; set; }
        public bool RegisterKv { get; set; }
        public bool RegisterMode { get; set; }
        public bool RegisterPressure { get; set; }
        public bool RegisterPulses { get; set; }
        public bool RegisterTube { get; set; }
        public int TransferSpectrBandHighBound { get; set; }
        public int TransferSpectrBandLowBound { get; set; }

        public void SetData(RegData d)
        {
            var rows = new[,]
            {
                { "Date".Loc("Дата"), d.Time.ToShortDateString() },
                { "Time".Loc("Время"), d.Time.ToLongTimeString() },
                { "Depth".Loc("Глубина"), d.Depth_M.ToString("0.00") + " м" },
                { "ММ", d.Mark.ToString() },
                { "Speed".Loc("Скорость"), d.Speed.ToString("0.00") + " m/h".Loc(" м/ч") },
                { "Depth shift".Loc("Набег"), (d.Nabeg / 100f).ToString("0.00") },
                { "Counter".Loc("Счетчик"), d.Counter.ToString() },
            };
            list.BeginUpdate();
            list.Items.Clear();
            for (int i = 0; i < rows.GetLength(0); i++)
                list.Items.Add(new ListViewItem(new[] { rows[i, 0], rows[i, 1] }));
            list.EndUpdate();
        }
    }
}
