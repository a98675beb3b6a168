/*
 * Lets the user pick several recorded intervals, tick which acoustic curves to invert, and write a
 * sign-inverted copy of each interval next to the original. Assigning Selected rebuilds the file
 * label and the check list from the chosen files. Start then reads the ticked names through Waves
 * and calls InvertInterval for each file. InvertInterval walks the interval depth by depth,
 * negates the ticked wave arrays and saves the result under a "[ИНВ]" prefix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public partial class AcInvertForm : Form
    {
        public AcInvertForm()
        {
            InitializeComponent();

            SelectedFiles_label.Text = "Файлы не выбраны";
        }
        string[] _Selected = new string[0];

        /// <summary>
        /// Assign through this setter, not the field, because only the setter refreshes the label
        /// and the check list.
        /// </summary>
        private string[] Selected { get => _Selected; set { _Selected = value; UpdateSelected(); } }
        /// <summary>
        /// Built fresh from the check marks on every read, so it returns what is ticked at the
        /// moment of the call, or an empty list.
        /// </summary>
        private List<string> Waves
        {
            get
            {
                List<string> result = new List<string>();

                for (int i = 0; i < Waves_checkedListBox.Items.Count; i++)
                {
                    if (Waves_checkedListBox.GetItemCheckState(i) == CheckState.Checked)
                    {
                        result.Add(Waves_checkedListBox.Items[i].ToString());
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Opens each selected file and collects its acoustic curve names, keeping only the first
        /// occurrence so a name shared by several files appears once. The form is disabled with a
        /// wait cursor while it reads, and the finally block restores both even when opening a file
        /// throws.
        /// </summary>
        private void UpdateSelected()
        {

            Enabled = false;
            var ss = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {

                string str = "";
                List<string> waves = new List<string>();
                foreach (var f in Selected)
                {
                    str += System.IO.Path.GetFileNameWithoutExtension(f) + "\r\n";
                    RecordInterval interval = new RecordInterval(f, true, false);
                    foreach (Curve curve in interval.IntervalInfo.Planshet.Acoustics)
                    {
                        if (!waves.Contains(curve.Name))
                        {
                            waves.Add(curve.Name);
                        }
                    }
                }
                SelectedFiles_label.Text = str;
                Waves_checkedListBox.Items.Clear();
                foreach (var w in waves)
                {
                    Waves_checkedListBox.Items.Add(w, true);
                }
                // Every name was just added as checked, so the wave test fails only when the files
                // contain no acoustic curves.
                Start_button.Enabled = Selected.Length > 0 && Waves.Count > 0;

            }
            finally
            {
                Enabled = true;
                Cursor = ss;
            }
        }

        private void Open_button_Click(object sender, EventArgs e)
        {
            Registration.OpenIntervalDlg dlg = new Registration.OpenIntervalDlg();
            dlg.MultiSelect = true;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Selected = dlg.SelectedFiles;
            }
        }

        /// <summary>
        /// Samples are stored unsigned but negated as 16-bit signed. For example, 65526 is read as
        /// -10, becomes 10 and is stored as 10, while a stored 10 becomes 65526. Only arrays whose
        /// key is in waves change, and they change in place.
        /// </summary>
        private static void Invert(OneStepRecord data, List<string> waves)
        {
            foreach (var wave in data.AcData.Keys.Where(k => waves.Contains(k)))
            {
                var d = data.AcData[wave];

                for (int i = 0; i < d.Length; i++)
                {
                    var v = (short)d[i];
                    d[i] = (ushort)(v * -1);
                }
            }
        }
        private void InvertInterval(string fileName)
        {
            RecordInterval interval = null;
            try
            {
                interval = new RecordInterval(fileName, false, true);
                var info = interval.IntervalInfo;
                var sess = interval.Session;
                var waves = Waves;
                // Steps from Up to Down inclusive by the session step and skips depths without a
                // record. Each inverted record is added back to the session before the interval is
                // saved.
                for (long i = info.Diapason.Up; i <= info.Diapason.Down; i += sess.Step)
                {
                    var data = sess.GetData(i);
                    if (data != null)
                    {
                        Invert(data, waves);
                        sess.AddRecord(data);
                    }
                }
                string recDir = System.IO.Path.GetDirectoryName(fileName);
                // The copy goes into the same folder with "[ИНВ]" in front of the file name, so
                // the source file itself is not overwritten.
                string newFname = System.IO.Path.Combine(recDir, "[ИНВ]" + System.IO.Path.GetFileName(fileName));
                interval.Save(newFname);

            }

            finally
            {
                // The interval is closed even when reading or saving throws; the exception still
                // reaches Start_button_Click.
                if (interval != null)
                {
                    interval.Close();
                }
            }
        }

        private void Start_button_Click(object sender, EventArgs e)
        {
            // Progress is closed only if Show returned true. Files are processed in order, and an
            // exception in one file ends the loop, while finally still re-enables the form.
            bool show = Progress.Show("Обработка", false, false);
            try
            {
                Enabled = false;
                foreach (var f in Selected)
                {
                    InvertInterval(f);
                }
            }
            finally
            {
                if (show)
                {
                    Progress.Close();
                }
                Enabled = true;
            }
        }
    }
}
