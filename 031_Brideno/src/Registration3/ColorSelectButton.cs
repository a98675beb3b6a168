using System;
using System.Drawing;
using System.Windows.Forms;

namespace Registration3
{
    /// <summary>
    /// Один интервал палитры в окне палитры акустики: значение и цвет (щелчок по цвету открывает
    /// выбор цвета, его контекстное меню удаляет интервал).
    /// </summary>
    public class ColorSelectButton : UserControl
    {
        private readonly NumericUpDown value_numericUpDown = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, Width = 80, Dock = DockStyle.Left };
        public readonly PictureBox Main_pictureBox = new PictureBox { Dock = DockStyle.Fill, Cursor = Cursors.Hand };

        public event EventHandler Changed;
        public event EventHandler Deleted;

        public ColorSelectButton()
        {
            Height = 26;
            Width = 200;
            Controls.Add(Main_pictureBox);
            Controls.Add(value_numericUpDown);
            Main_pictureBox.ContextMenuStrip = new ContextMenuStrip();
            Main_pictureBox.ContextMenuStrip.Items.Add("Удалить", null, (s, e) => Deleted?.Invoke(this, EventArgs.Empty));
            Main_pictureBox.Click += Main_pictureBox_Click;
            value_numericUpDown.ValueChanged += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
        }

        public Color CurrentColor
        {
            get { return Main_pictureBox.BackColor; }
            set { Main_pictureBox.BackColor = value; }
        }

        public decimal Value
        {
            get { return value_numericUpDown.Value; }
            set { value_numericUpDown.Value = value; }
        }

        private void Main_pictureBox_Click(object sender, EventArgs e)
        {
            if (e is MouseEventArgs m && m.Button != MouseButtons.Left)
                return;
            using (ColorDialog dlg = new ColorDialog { Color = CurrentColor })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                CurrentColor = dlg.Color;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
