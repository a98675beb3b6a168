using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.PerfCalcZENRARA
{
    /// <summary>
    /// Один модуль в сборке перфоратора: имя, длина (правится) и кнопка удаления (OnDelete).
    /// </summary>
    public class Module_Control : UserControl
    {
        public event EventHandler OnDelete;

        readonly PVR_Module Module;
        readonly NumericUpDown Len_numericUpDown = new NumericUpDown() { DecimalPlaces = 2, Maximum = 1000, Width = 70 };

        public Module_Control(PVR_Module m)
        {
            Module = m;
            Len_numericUpDown.Value = Math.Min(Len_numericUpDown.Maximum, Math.Max(0, m.Len));
            Len_numericUpDown.ValueChanged += (s, e) => Module.Len = Len_numericUpDown.Value;
            var delete = new Button() { Text = "X", Width = 24 };
            delete.Click += (s, e) => OnDelete?.Invoke(this, EventArgs.Empty);
            var panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.AddRange(new Control[] { new Label() { Text = m.Name, AutoSize = true }, Len_numericUpDown, delete });
            Controls.Add(panel);
            Height = 32;
            Width = 260;
        }

        public PVR_Module SelectedModule => Module;
    }
}
