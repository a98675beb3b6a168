using System;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Перепрошивка регистратора Горизонталь: выбор hex-файла и загрузка прошивки целиком.
    /// </summary>
    public class FirmwareLoaderForm : Form
    {
        readonly HorizRegistrator Horiz;
        readonly TextBox File_textBox = new TextBox() { Dock = DockStyle.Fill, ReadOnly = true };
        readonly Label Status_label = new Label() { Dock = DockStyle.Top, Height = 24 };

        public FirmwareLoaderForm(HorizRegistrator h)
        {
            Horiz = h;
            var browse = new Button() { Text = "...", Dock = DockStyle.Right, Width = 30 };
            browse.Click += Browse_Click;
            var top = new Panel() { Dock = DockStyle.Top, Height = 26 };
            top.Controls.Add(File_textBox);
            top.Controls.Add(browse);
            var load = new Button() { Text = "Load".Loc("Загрузить"), Dock = DockStyle.Bottom, Height = 30 };
            load.Click += Load_Click;
            Controls.Add(Status_label);
            Controls.Add(top);
            Controls.Add(load);
            Text = "Firmware".Loc("Прошивка регистратора");
            ClientSize = new System.Drawing.Size(420, 90);
            StartPosition = FormStartPosition.CenterParent;
        }

        private void Browse_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog() { Filter = "Hex files (*.hex)|*.hex" };
            if (dlg.ShowDialog() == DialogResult.OK)
                File_textBox.Text = dlg.FileName;
        }

        private void Load_Click(object sender, EventArgs e)
        {
            if (Horiz == null || File_textBox.Text.Length == 0)
                return;
            try
            {
                Enabled = false;
                Horiz.LoadFirmwareFull(File_textBox.Text);
                Status_label.Text = "Firmware loaded".Loc("Прошивка загружена");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось обновить прошивку\r\n" + ex.Message, Text);
            }
            finally
            {
                Enabled = true;
            }
        }
    }
}
