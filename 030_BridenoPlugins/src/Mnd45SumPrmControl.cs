using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the MND-45 plug-in: the three channel ranges (first..last, 1-based) whose
    /// counts MND45 sums into S1, S2 (first spectrum) and S3 (second spectrum).
    /// </summary>
    public class Mnd45SumPrmControl : UserControl
    {
        readonly NumericUpDown[] from = new NumericUpDown[3];
        readonly NumericUpDown[] to = new NumericUpDown[3];

        public Mnd45SumPrmControl()
        {
            Size = new Size(200, 100);
            for (int i = 0; i < 3; i++)
            {
                Controls.Add(new Label { Text = "S" + (i + 1), Location = new Point(5, 8 + i * 28), AutoSize = true });
                from[i] = new NumericUpDown { Location = new Point(40, 5 + i * 28), Width = 60, Maximum = 1000 };
                to[i] = new NumericUpDown { Location = new Point(110, 5 + i * 28), Width = 60, Maximum = 1000 };
                Controls.Add(from[i]);
                Controls.Add(to[i]);
            }
        }

        Point Range(int i) => new Point((int)from[i].Value, (int)to[i].Value);

        public Point S1Prm => Range(0);

        public Point S2Prm => Range(1);

        public Point S3Prm => Range(2);
    }
}
