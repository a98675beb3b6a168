using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel where the operator enters the tie-in values (CPM, TOM and depth) of a planshet;
    /// they count as entered once the button has been pressed.
    /// </summary>
    public class CPMDepthControl : UserControl
    {
        private readonly NumericUpDown cpmInput = NewInput();
        private readonly NumericUpDown tomInput = NewInput();
        private readonly NumericUpDown depthInput = NewInput();

        public decimal CPM { get; private set; }
        public decimal TOM { get; private set; }
        public decimal DepthSet { get; private set; }
        public bool DepthEntered { get; private set; }

        public CPMDepthControl(string pltName)
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true };
            table.Controls.Add(new Label { Text = pltName, AutoSize = true }, 0, 0);
            table.SetColumnSpan(table.GetControlFromPosition(0, 0), 2);
            AddRow(table, 1, "CPM", cpmInput);
            AddRow(table, 2, "TOM", tomInput);
            AddRow(table, 3, "Глубина", depthInput);
            Button setButton = new Button { Text = "Установить", AutoSize = true };
            setButton.Click += SetButton_Click;
            table.Controls.Add(setButton, 1, 4);
            Controls.Add(table);
            Height = 140;
        }

        private void SetButton_Click(object sender, EventArgs e)
        {
            CPM = cpmInput.Value;
            TOM = tomInput.Value;
            DepthSet = depthInput.Value;
            DepthEntered = true;
        }

        private static NumericUpDown NewInput()
        {
            return new NumericUpDown { DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };
        }

        private static void AddRow(TableLayoutPanel table, int row, string caption, Control input)
        {
            table.Controls.Add(new Label { Text = caption, AutoSize = true }, 0, row);
            table.Controls.Add(input, 1, row);
        }
    }
}
