/*
 * Edits a curve calibration as plain text, one "source : physical" pair per line. SetData writes
 * the pairs and the enabled flag, and each read of Calibration parses the current text into a new
 * CurveClb. Text edits and checkbox changes raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Controls.Registration
{
    public partial class ClbEditorControl : UserControl
    {
        const string ValSeparator = ":";

        #region Set
        public event EventHandler<EventArgs> PropertyChanged;
        /// <summary>
        /// Stays empty until SetData runs, so Calibration carries over the last name that SetData
        /// received.
        /// </summary>
        string name = "";
        public void SetData(CurveClb clb)
        {
            name = clb.Name;
            // Assigning Checked and Text here can fire the change handlers, so SetData may itself
            // raise PropertyChanged.
            ClbData_richTextBox.Enabled = Enabled_checkBox.Checked = clb.Enabled;
            StringBuilder sb = new StringBuilder();
            foreach (var item in clb.CalibrationInfo)
            {
                sb.AppendLine(item.SourseValue.ToString("0.000") + " : " + item.PhisValue.ToString("0.000"));
            }
            ClbData_richTextBox.Text = sb.ToString();
        }

        public CurveClb Calibration
        {
            get
            {
                // Lines are split on '\n' and then lose a trailing '\r', and blank lines are
                // dropped.
                string[] lines = StringExtentions.NormalizeDecimal(ClbData_richTextBox.Text).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                List<ClbEntry> entries = new List<ClbEntry>();
                foreach (var line in lines)
                {
                    string[] vals = line.Trim('\r').Split(new string[] { ValSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    // A line that does not split into exactly two non-empty parts, or where either
                    // part fails to parse, is skipped without notice. For example, "1 : 2 : 3" and
                    // "abc : 1" add nothing.
                    if (vals.Length != 2) continue;
                    double X, Y;
                    if (!double.TryParse(vals[0].Trim(), out X) || !double.TryParse(vals[1].Trim(), out Y))
                        continue;

                    ClbEntry et = new ClbEntry();
                    et.SourseValue = X;
                    et.PhisValue = Y;
                    entries.Add(et);
                }
                return new CurveClb(name, entries.Count) { CalibrationInfo = entries.ToArray(), Enabled = Enabled_checkBox.Checked };
            }
        }
        #endregion Set


        public ClbEditorControl()
        {
            InitializeComponent();
        }

        void Enabled_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ClbData_richTextBox.Enabled = Enabled_checkBox.Checked;
            if (PropertyChanged != null)
                PropertyChanged(this, EventArgs.Empty);
        }

        private void ClbData_richTextBox_TextChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, EventArgs.Empty);
        }

        private void ClbData_richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
