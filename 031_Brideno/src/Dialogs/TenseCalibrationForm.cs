/*
 * Lets the user enter pairs of ADC reading and tension in kg in a virtual-mode grid, fit them to a
 * linear a*x+b curve, and store the result as the tension constants. The rows live in CalibItems,
 * and the grid reads and writes them through CellValueNeeded and CellValuePushed. Calc serializes
 * the rows to text, computes the constants, shows them and remembers the table in user settings
 * for the next opening. Any edit clears the result, so Save is only enabled right after a
 * calculation.
 */
using Brideno.Controls.Registration;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    public partial class TenseCalibrationForm : Form
    {
        public class CalibItem
        {
            public double? SourceX { get; set; }
            public double? SourceY { get; set; }
            public double? Value { get; set; }

            /// <summary>
            /// Returns null when a needed value is missing, so half-filled rows are left out of the
            /// table text.
            /// </summary>
            public string ToLine(bool d3)
            {
                if (SourceX == null || Value == null)
                {
                    return null;
                }
                if (d3)
                {
                    if (SourceY == null)
                    {
                        return null;
                    }
                    return SourceX.ToString() + " " + SourceY.ToString() + " " + Value.ToString();
                }
                else
                {
                    return SourceX.ToString() + " " + Value.ToString();
                }
            }
        }

        List<CalibItem> CalibItems = new List<CalibItem>();
        public TenseCalibrationForm()
        {
            InitializeComponent();
            dataGridView.Columns.Clear();
            
            dataGridView.Columns.Add("Source_X", " Значение АЦП");
            dataGridView.Columns.Add("Value", "Натяжение, кг");

            dataGridView.Columns[0].Width = 150;
            dataGridView.Columns[1].Width = 150;

            Res_label.Text = "";

            // The settings key is built from the form's ToString, and the table restored here is
            // the one last passed to Calc.
            string lastT = UserSettings.Get(this.ToString() + "_LastCalibrationTable") as string;
            if (lastT != null)
            {
                SetTable(lastT);
            }

        }

        private void SetTable(string table)
        {
            // Reverses GetStringTable. Splitting "10 2.5\r\n20 5\r\n" on '\r' gives "10 2.5",
            // "\n20 5" and "\n". Trimming '\n' leaves two two-value items and one empty line,
            // which is ignored.
            string[] strings = table.NormDecimal().Split(new char[] { '\r' });
            CalibItems.Clear();
            bool d3 = false;
            foreach (var s in strings)
            {
                double v = 0;
                double x = 0;
                double y = 0;
                string[] substrings = s.Trim(new char[] { '\n' }).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (substrings.Length == 2
                    && double.TryParse(substrings[0], out x)
                    && double.TryParse(substrings[1], out v))
                {
                    CalibItems.Add(new CalibItem() {SourceX = x, Value = v });
                }

                // Lines with a third number set ThreeD, which shifts the value to column 2. Lines
                // with any other token count, or with text that does not parse, are dropped.
                if (substrings.Length == 3
                    && double.TryParse(substrings[0], out x)
                    && double.TryParse(substrings[1], out y)
                    && double.TryParse(substrings[2], out v))
                {
                    CalibItems.Add(new CalibItem() { SourceX = x, SourceY = y, Value = v});
                    d3 = true;
                }
            }
            ThreeD = d3;
            // One extra row is left for the grid's empty new-entry row.
            dataGridView.RowCount = CalibItems.Count + 1;
            dataGridView.Refresh();
        }

        private string GetStringTable()
        {
            string res = "";
            foreach (var i in CalibItems)
            {
                // Only X and Value are written, so any SourceY is not included in the text sent to
                // the calculation.
                string s = i.ToLine(false);
                if (s != null)
                {
                    res += s + "\r\n";
                }
            }
            return res;
        }

        MetrConstsEntry _ResultConst;
        bool ThreeD;
        MetrConstsEntry ResultConst
        {
            get { return _ResultConst; }
            set
            {
                _ResultConst = value;
                if (value != null)
                {
                    string s = value.Expression;
                    foreach (var v in value.CurveConstants.Collection)
                    {
                        // Each curve constant is appended on its own line with three decimals,
                        // under the expression, before the whole text is upper-cased.
                        s += "\r\n" + v.Name + " = " + v.Value.ToString("0.000");
                    }
                    Res_label.Text = s.ToUpper();
                    Save_button.Enabled = true;
                }
                else
                {
                    Res_label.Text = "";
                    Save_button.Enabled = false;
                }
            }
        }

        private void Apply_button_Click(object sender, EventArgs e)
        {
            string calibTable = GetStringTable();
            List<MetrConstsEntry> cs = null;
            try
            {
                // On an exception cs stays null, and the else branch below clears the result
                // anyway.
                cs = CalcMetrConsts.CalcConsts(calibTable, false);
            }
            catch
            {
                ResultConst = null;
            }
            if (cs != null && cs.Count > 0)
            {
                // Only the linear fit is taken. If no returned entry has that expression, the
                // result is null and Save stays disabled.
                ResultConst = cs.FirstOrDefault(l => l.Expression.Trim().ToLower() == "a*x+b");
            }
            else
            {
                ResultConst = null;
            }
            // The table is remembered even when the calculation fails.
            UserSettings.Set(this.ToString() + "_LastCalibrationTable", calibTable);
        }

        private int ValueIndex
        {
            get
            {
                if (!ThreeD)
                    return 1;
                else return 2;
            }
        }

        private int SourceYIndex
        {
            get
            {
                if (!ThreeD)
                    return -1;
                else return 1;
            }
        }

        private void dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Editing the new-entry row, or any row past the list end, first pads CalibItems with
            // empty items up to that row.
            while (e.RowIndex > CalibItems.Count - 1)
            {
                CalibItems.Add(new CalibItem());
            }
            CalibItem h = CalibItems[e.RowIndex];
            double? val = null;

            double v;
            // Text that does not parse stores null, which blanks the cell and excludes the row
            // from the table text.
            if (e.Value != null && double.TryParse(e.Value.ToString().NormDecimal(), out v)) 
            {
                val = v;
            }
            if (e.ColumnIndex == 0)
            {
                h.SourceX = val;
            }
            else if (e.ColumnIndex == SourceYIndex)
            {
                h.SourceY = val;
            }
            else if (e.ColumnIndex == ValueIndex)
            {
                h.Value = val;
            }

            dataGridView.Refresh();
            // Any edit invalidates the computed constants, so they must be recalculated before
            // saving.
            ResultConst = null;
        }

        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Rows past the list (the new-entry row) get no value and show blank.
            if (e.RowIndex < CalibItems.Count)
            {
                CalibItem h = CalibItems[e.RowIndex];
                if (e.ColumnIndex == 0)
                {
                    e.Value = h.SourceX;
                }
                else if (e.ColumnIndex == SourceYIndex)
                {
                    e.Value = h.SourceY;
                }
                else if (e.ColumnIndex == ValueIndex)
                {
                    e.Value = h.Value;
                }
            }
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            if (ResultConst != null)
            {
                // Writes the constants and expression into the Reg3Config singleton, then closes
                // the form.
                Reg3Config.Instance.TenseConstants = ResultConst.CurveConstants;
                Reg3Config.Instance.TenseExpression = ResultConst.Expression;
                MessageBox.Show("Константы для натяжения сохранены", this.Text);
                Close();
            }
        }
    }
}
