using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Thins out an acoustic GDT file: keeps every N-th record of its .gpd data and writes a new
    /// GDT (header + .gpd) whose step is N times the source step.
    /// </summary>
    public class ThinOutAcGDTForm : Form
    {
        private readonly TextBox file_textBox = new TextBox { Dock = DockStyle.Top };
        private readonly NumericUpDown n_numericUpDown = new NumericUpDown { Minimum = 2, Maximum = 1000, Value = 2, Dock = DockStyle.Top };

        public ThinOutAcGDTForm()
        {
            Text = "Прореживание акустического GDT";
            Width = 500;
            Height = 200;
            StartPosition = FormStartPosition.CenterParent;
            var browse = new Button { Text = "Файл GDT...", Dock = DockStyle.Top };
            browse.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "GDT (*.gdt)|*.gdt|*.*|*.*" })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        file_textBox.Text = dlg.FileName;
            };
            var run = new Button { Text = "Проредить", Dock = DockStyle.Bottom };
            run.Click += (s, e) =>
            {
                try
                {
                    string res = ThinOut(file_textBox.Text, (int)n_numericUpDown.Value);
                    MessageBox.Show(this, "Записан файл " + res, Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            Controls.Add(new Label { Text = "Оставить каждую N-ю запись, N:", Dock = DockStyle.Top });
            Controls.Add(n_numericUpDown);
            Controls.Add(file_textBox);
            Controls.Add(browse);
            Controls.Add(run);
        }

        /// <summary>
        /// Writes "name_N.gdt" beside the source and returns its path.
        /// </summary>
        public static string ThinOut(string fileName, int n)
        {
            var reader = new GDTReader(fileName);
            string outFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_" + n + Path.GetExtension(fileName));
            int kept = 0;
            using (var src = File.OpenRead(fileName + ".gpd"))
            using (var dst = File.Create(outFile + ".gpd"))
            {
                byte[] buf = new byte[reader.DataSize];
                for (int i = 0; i < reader.DataCount; i++)
                {
                    if (src.Read(buf, 0, buf.Length) < buf.Length)
                        break;
                    if (i % n != 0)
                        continue;
                    dst.Write(buf, 0, buf.Length);
                    kept++;
                }
            }
            double roof = reader.Params.Roof, foot = reader.Params.Foot;
            // The last kept record lies (kept-1)*n records after the first one.
            double newFoot = reader.DataCount > 1 ? roof + (foot - roof) * ((kept - 1) * n) / (reader.DataCount - 1) : foot;
            var inv = CultureInfo.InvariantCulture;
            string[] lines = File.ReadAllLines(fileName, System.Text.Encoding.GetEncoding(1251));
            for (int i = 0; i < lines.Length; i++)
            {
                string key = lines[i].Split('=')[0].Trim();
                if (key.Equals("Step", StringComparison.OrdinalIgnoreCase))
                    lines[i] = "Step=" + (reader.Params.Step * n).ToString(inv);
                else if (key.Equals("Foot", StringComparison.OrdinalIgnoreCase))
                    lines[i] = "Foot=" + newFoot.ToString(inv);
            }
            File.WriteAllLines(outFile, lines, System.Text.Encoding.GetEncoding(1251));
            return outFile;
        }
    }
}
