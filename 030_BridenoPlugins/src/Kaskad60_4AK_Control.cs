using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Acoustic panel of the Kaskad-60 4AK module: draws the words of the last frame that
    /// Kaskad60_4AK received, under the module's name.
    /// </summary>
    public class Kaskad60_4AK_Control : UserControl
    {
        readonly Kaskad60Module module;
        ushort[] data = new ushort[0];

        public Kaskad60_4AK_Control(Kaskad60Module module)
        {
            this.module = module;
            DoubleBuffered = true;
            Dock = DockStyle.Fill;
        }

        public void SetData(RegData raw)
        {
            data = raw.DataB.ToArray();
            if (InvokeRequired)
                BeginInvoke(new Action(Invalidate));
            else
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(module.Name, Font, Brushes.Black, 2, 2);
            if (data.Length < 2 || Width < 2 || Height < 2)
                return;
            int max = Math.Max(1, (int)data.Max());
            var points = new PointF[data.Length];
            for (int i = 0; i < data.Length; i++)
                points[i] = new PointF(i * (Width - 1f) / (data.Length - 1), Height - 1 - data[i] * (Height - 1f) / max);
            e.Graphics.DrawLines(Pens.Blue, points);
        }
    }
}
