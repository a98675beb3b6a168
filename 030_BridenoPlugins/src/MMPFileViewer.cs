using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Shows the frames of one record of a MAK-MP memory file (MMPFileReader.GetFrames), one row a
    /// probe; the number picks the record.
    /// </summary>
    public class MMPFileViewer : Form
    {
        private readonly MMPFileReader reader;
        private readonly NumericUpDown recordNumber = new NumericUpDown { Dock = DockStyle.Top };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public MMPFileViewer(string fileName)
        {
            reader = new MMPFileReader(fileName);
            Text = System.IO.Path.GetFileName(fileName);
            Width = 800;
            Height = 600;
            recordNumber.Maximum = Math.Max(0, reader.FullFramesCount - 1);
            recordNumber.ValueChanged += (s, e) => ShowRecord();
            Controls.Add(grid);
            Controls.Add(recordNumber);
            ShowRecord();
        }

        private void ShowRecord()
        {
            grid.DataSource = reader.GetFrames((int)recordNumber.Value).Values
                .Select(f => new { f.ZondName, f.Izl, f.Receiver, f.DeltaNS, f.Adress, f.DipKU, f.MonKU, f.IntKU, f.WaveSize })
                .ToList();
        }
    }
}
