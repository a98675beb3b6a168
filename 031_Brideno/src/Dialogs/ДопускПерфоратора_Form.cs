using System;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Допуск перфоратора: плановая глубина (вводится) и глубина, указанная курсором на
    /// планшете (OnCursor); показывается их разность - отклонение, м.
    /// </summary>
    public class ДопускПерфоратора_Form : Form
    {
        readonly NumericUpDown Plan_num = new NumericUpDown() { DecimalPlaces = 2, Maximum = 100000, Width = 100 };
        readonly Label Cursor_label = new Label() { AutoSize = true, Text = "--" };
        readonly Label Delta_label = new Label() { AutoSize = true, Text = "--" };
        decimal? CursorDepth;

        public ДопускПерфоратора_Form()
        {
            var table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.Controls.Add(new Label() { Text = "Planned depth, m".Loc("Плановая глубина, м"), AutoSize = true });
            table.Controls.Add(Plan_num);
            table.Controls.Add(new Label() { Text = "Cursor depth, m".Loc("Глубина по курсору, м"), AutoSize = true });
            table.Controls.Add(Cursor_label);
            table.Controls.Add(new Label() { Text = "Deviation, m".Loc("Отклонение, м"), AutoSize = true });
            table.Controls.Add(Delta_label);
            Controls.Add(table);
            Plan_num.ValueChanged += (s, e) => ShowDelta();
            Text = "Perforator tolerance".Loc("Допуск перфоратора");
            ClientSize = new System.Drawing.Size(300, 90);
            TopMost = true;
        }

        public void OnCursor(object sender, SetCursorEventArgs e)
        {
            if (IsDisposed)
                return;
            CursorDepth = e.DepthM;
            Cursor_label.Text = e.DepthM.ToString("0.00");
            ShowDelta();
        }

        void ShowDelta()
        {
            if (CursorDepth.HasValue)
                Delta_label.Text = (CursorDepth.Value - Plan_num.Value).ToString("0.00");
        }
    }
}
