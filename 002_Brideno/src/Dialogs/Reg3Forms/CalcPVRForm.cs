using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Perforation depth calculation: one CalcPVR_Control per interval, each recalculated against
    /// the current depth whenever either value changes.
    /// </summary>
    public class CalcPVRForm : Form
    {
        private readonly NumericUpDown depth_numericUpDown = new NumericUpDown { Minimum = -100000, Maximum = 100000, DecimalPlaces = 2, Dock = DockStyle.Top };
        private readonly FlowLayoutPanel intervals_panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };
        private readonly List<CalcPVR_Control> intervals = new List<CalcPVR_Control>();

        public CalcPVRForm()
        {
            Text = "Расчет ПВР";
            Width = 580;
            Height = 450;
            Controls.Add(intervals_panel);
            Controls.Add(new Label { Text = "Текущая глубина, м", Dock = DockStyle.Top });
            Controls.Add(depth_numericUpDown);
            var add = new Button { Text = "Добавить интервал", Dock = DockStyle.Bottom };
            add.Click += (s, e) => AddInterval();
            Controls.Add(add);
            depth_numericUpDown.ValueChanged += (s, e) => Recalc();
            AddInterval();
        }

        private void AddInterval()
        {
            var c = new CalcPVR_Control(intervals.Count + 1);
            c.ValChanged += (s, e) => c.Calc(depth_numericUpDown.Value);
            intervals.Add(c);
            intervals_panel.Controls.Add(c);
            c.Calc(depth_numericUpDown.Value);
        }

        private void Recalc()
        {
            foreach (var c in intervals)
                c.Calc(depth_numericUpDown.Value);
        }
    }
}
