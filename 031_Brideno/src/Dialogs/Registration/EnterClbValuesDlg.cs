/*
 * Edits a list of named numbers in a virtual-mode grid. The constructor keeps the caller's arrays
 * and sets one row per value; CellValueNeeded reads names and values from them, and
 * CellValuePushed writes edits back in place. GetVals and GetNames return those same arrays, so
 * edits remain in the caller's arrays even after Cancel; OK only sets DialogResult.OK before
 * closing.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    public partial class EnterClbValuesDlg : Form
    {
        double[] Values = new double [0];
        string[] Names = new string[0];

        public EnterClbValuesDlg(double[]vals, string[] names)
        {
            InitializeComponent();

            Values = vals;
            Names = names;

            // With no values, RowCount keeps its default. Names may be shorter than Values.
            if (Values.Length != 0)
            {
                dataGridView.RowCount = Values.Length;
            }
            
        }

        public double[] GetVals()
        {
            return Values;
        }

        public string[] GetNames()
        {
            return Names;
        }

        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            int idx = e.ColumnIndex;

            switch (idx)
            {
                // Rows without a name show a one-based step label; for example, row index 2 gives
                // "Step 3" passed through Loc.
                case 0:
                   
                        if (e.RowIndex < Names.Length)
                        {
                            e.Value = Names[e.RowIndex];
                        }
                        else
                        {
                            e.Value = "Step ".Loc("Шаг ") + (e.RowIndex + 1).ToString();
                        };
                        
                        break;
                case 1:
                        if (e.RowIndex < Values.Length)
                        {
                            e.Value = Values[e.RowIndex];
                        }
                        
                        break;
            }

        }

        

        /// <summary>
        /// Edits beyond either array are dropped, so generated step labels cannot be renamed. Text
        /// that fails to parse after NormDecimal leaves the stored value unchanged, and the Refresh
        /// redraws the grid so the cell shows the stored value again.
        /// </summary>
        private void dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                if (e.RowIndex < Names.Length)
                {
                    Names[e.RowIndex] = e.Value.ToString();
                }
            }

            double val;

            if (e.ColumnIndex == 1)
            {
                if (e.RowIndex < Values.Length)
                {
                    if (double.TryParse(e.Value.ToString().NormDecimal(), out val))
                    {
                        Values[e.RowIndex] = val;
                    }
                }
            }

            dataGridView.Refresh();
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            // Cancel_button's DialogResult property already makes the result Cancel.
            this.Close();
        }






    }

   
}
