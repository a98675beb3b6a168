/*
 * Edits a palette made of value-color intervals, each shown as a ColorSelectButton in a flow
 * panel, and loads it from or saves it to a .Palett file. The panel is the only store of the
 * intervals: the Intervals getter builds a fresh sorted list from the buttons, and the setter
 * clears the panel and rebuilds it. Any edit that must reorder the buttons goes through that round
 * trip. Every add, change or delete sets the Changed flag, and opening or saving clears it. On
 * closing, unsaved changes are offered for saving only when the palette has a file name.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Registration3
{
    public partial class AcousticPalletDialog : Form
    {
        /// <summary>
        /// Path of the opened or last saved palette. It stays null until Open runs or Save As is
        /// confirmed, and while it is null Save falls back to Save As and closing asks nothing.
        /// </summary>
        private string FileName;

        public AcousticPalletDialog()
        {
            InitializeComponent();
            // Only the template button used for new intervals loses its context menu; buttons
            // created for the panel are left as constructed.
            Current_colorSelectButton.Main_pictureBox.ContextMenuStrip = null;
            // Read after InitializeComponent, because the title comes from the resources applied
            // there; UpdateCaption appends the file name to it.
            MainCaption = this.Text;
        }

        private string MainCaption = "";
        /// <summary>
        /// Opens a palette by name, so a name such as Sea is loaded from PalettsPath\Sea.Palett.
        /// </summary>
        public AcousticPalletDialog(string palette) : this()
        {
            Open(Path.Combine(RegPaths.PalettsPath, palette + ".Palett"));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form, which still runs the FormClosing save prompt; the key is
            // then passed on to the base handler.
            if (keyData == Keys.Escape)
            {
                this.Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each read builds a new list from the panel, so editing the returned objects changes no
        /// button until the list is written back through the setter.
        /// </summary>
        public PalettIntervals Intervals { get { return ControlsToDict(); } set { DictionaryToControls(value); } }

        private void Add_button_Click(object sender, EventArgs e)
        {
            var colorSelectButton = new ColorSelectButton();
            // The template's color and value are copied into a new button, so the template stays
            // in place for the next interval.
            colorSelectButton.CurrentColor = Current_colorSelectButton.CurrentColor;
            colorSelectButton.Value = Current_colorSelectButton.Value;

            AddInterval(colorSelectButton);
            // Rebuilding puts the new button in its sorted place and updates the min/max boxes.
            Sort();
        }

        private void Sort()
        {
            // Reading the intervals out and writing them back reorders the buttons; the rebuilt
            // buttons also set Changed through AddInterval.
            var d = ControlsToDict();
            DictionaryToControls(d);

            UpdateMinMax();
        }

        private void DictionaryToControls(List<AcPalettInterval> d)
        {
            Intervals_flowLayoutPanel.SuspendLayout();
            // Old buttons are removed before the new ones are added, and layout is suspended so
            // the panel lays out once, after the last button.
            Intervals_flowLayoutPanel.Controls.Clear();

            foreach (var i in d)
            {
                var colorSelectButton = new ColorSelectButton();
                colorSelectButton.Value = i.Value;
                colorSelectButton.CurrentColor = i.Color;
                AddInterval(colorSelectButton);
            }
            Intervals_flowLayoutPanel.ResumeLayout();
        }

        /// <summary>
        /// Every button placed in the panel comes through here, so its edit and delete events reach
        /// the dialog.
        /// </summary>
        private void AddInterval(ColorSelectButton b)
        {
            b.Changed += OnItemChanged;
            b.Deleted += OnItemDeleted;
            Intervals_flowLayoutPanel.Controls.Add(b);
            Changed = true;
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            // A changed value can move the interval, so the whole panel is re-sorted.
            Sort();
            Changed = true;
        }

        private void OnItemDeleted(object sender, EventArgs e)
        {
            // Removing one button leaves the rest in order, so no re-sort is needed.
            Intervals_flowLayoutPanel.Controls.Remove(sender as Control);
            Changed = true;
        }

        private PalettIntervals ControlsToDict()
        {
            PalettIntervals res = new PalettIntervals();
            foreach (var c in Intervals_flowLayoutPanel.Controls)
            {
                // Each control is cast to ColorSelectButton and its decimal Value is truncated to
                // int, so 12.7 becomes 12.
                res.Add(new AcPalettInterval((int)(c as ColorSelectButton).Value, (c as ColorSelectButton).CurrentColor));
                res.Sort();
            }
            return res;
        }

        private void Sort_button_Click(object sender, EventArgs e)
        {
            Sort();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Open_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = string.Format("Файлы палитры (*{0})|*{0}", ".Palett");
                dlg.InitialDirectory = RegPaths.PalettsPath;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Open(dlg.FileName);
                }
            }
        }

        private void UpdateCaption()
        {
            this.Text = MainCaption + " - " + Path.GetFileNameWithoutExtension(FileName);
        }

        /// <summary>
        /// Setting Intervals rebuilds the panel and sets Changed through AddInterval, so Changed is
        /// cleared only afterwards; otherwise a freshly opened palette would count as modified.
        /// </summary>
        private void Open(string file)
        {
            Intervals = PalettIntervals.FromFile(file);
            FileName = file;
            UpdateMinMax();
            Changed = false;
            UpdateCaption();
        }

        private void UpdateMinMax()
        {
            // Only intervals with non-zero alpha count toward the range. With none, both boxes
            // keep their previous values.
            AcPalettInterval[] items = Intervals.Where(i => i.Color.A > 0).ToArray();
            if (items.Length != 0)
            {
                Min_numericUpDown.SetValue(items.Min(i => i.Value));
                Max_numericUpDown.SetValue(items.Max(i => i.Value));
            }
        }

        public bool Saved { get; set; }

        bool Changed { get; set; }

        private void SaveAs_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog())
            {
                dlg.Filter = string.Format("Файлы палитры (*{0})|*{0}", ".Palett");
                dlg.InitialDirectory = RegPaths.PalettsPath;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Intervals.Save(dlg.FileName);

                    FileName = dlg.FileName;
                    UpdateCaption();
                    Saved = true;
                    Changed = false;
                }
            }
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void Save()
        {
            // With no file name yet, saving goes through the Save As dialog instead.
            if (FileName != null)
            {
                Intervals.Save(FileName);
            }
            else
                SaveAs_button_Click(this, EventArgs.Empty);

            Saved = true;
            Changed = false;
        }

        private void ApplyMinMax_button_Click(object sender, EventArgs e)
        {
            // Intervals returns a new list, so the values are edited on that list and pushed back
            // to the panel at the end.
            var intervals = Intervals;
            // At least two intervals with non-zero alpha are needed.
            if (intervals.Where(i => i.Color.A > 0).Count() > 1)
            {
                decimal max = Max_numericUpDown.Value;
                decimal min = Min_numericUpDown.Value;

                decimal oldMin = intervals.Where(i => i.Color.A > 0).Min(i => i.Value);
                // oldMin is the lowest visible value; oldMax is the span from it up to the highest
                // value among all intervals.
                decimal oldMax = intervals.Max(i => i.Value) - oldMin;

                foreach (var i in intervals)
                {
                    if (i.Color.A > 0)
                    {
                        decimal curr = i.Value - oldMin;
                        // Linear remap onto min..max. With visible values 10, 20 and 30, min 0 and
                        // max 100, oldMin is 10 and oldMax is 20, so 20 gives 10/20 * 100 = 50,
                        // while 10 and 30 become 0 and 100. A zero span maps every value to min.
                        i.Value = (int)Math.Round(min + (oldMax == 0 ? 0 : curr / oldMax) * (max - min));
                    }
                }

                // The first transparent interval with a positive value is moved to just below the
                // new minimum, so a minimum of 0 gives -1.
                var intervalZero = intervals.FirstOrDefault(i => i.Color.A == 0 && i.Value > 0);
                if (intervalZero != null)
                {
                    intervalZero.Value = ((int)Min_numericUpDown.Value) - 1;
                }


                // The edited list replaces the panel's buttons; the min/max boxes keep what was
                // typed.
                DictionaryToControls(intervals);
            }
        }

        private void AcousticPalletDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel keeps the form open, Yes saves to the current file, and No closes without
            // saving.
            if (FileName != null && Changed)
            {
                var res = MessageBox.Show("Сохранить изменения в палите " + Path.GetFileNameWithoutExtension(FileName) + "?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (res == DialogResult.Yes)
                    Save();
            }
        }

    }
}
