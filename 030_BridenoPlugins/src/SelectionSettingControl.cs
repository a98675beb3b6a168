using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace Brideno.Plugins
{
    /// <summary>
    /// The edges of one graph selection (an SGSL_2_Form window): editing a field moves the
    /// edge; UpdateValues shows the box's edges after it was moved on the graph.
    /// </summary>
    public class SelectionSettingControl : UserControl
    {
        readonly SelectionBox box;
        readonly NumericUpDown x1 = new NumericUpDown { Location = new Point(40, 22), Size = new Size(70, 20), Maximum = 100000, Minimum = -100000 };
        readonly NumericUpDown x2 = new NumericUpDown { Location = new Point(40, 48), Size = new Size(70, 20), Maximum = 100000, Minimum = -100000 };
        bool updating;

        public SelectionSettingControl(SelectionBox box, string title)
        {
            this.box = box;
            Controls.Add(new System.Windows.Forms.Label { Text = title, AutoSize = true, Location = new Point(3, 3), ForeColor = box.Color });
            Controls.Add(new System.Windows.Forms.Label { Text = "X1", AutoSize = true, Location = new Point(3, 25) });
            Controls.Add(new System.Windows.Forms.Label { Text = "X2", AutoSize = true, Location = new Point(3, 51) });
            Controls.Add(x1);
            Controls.Add(x2);
            x1.ValueChanged += (s, e) => { if (!updating) box.X1 = (double)x1.Value; };
            x2.ValueChanged += (s, e) => { if (!updating) box.X2 = (double)x2.Value; };
            Size = new Size(120, 75);
            UpdateValues();
        }

        public void UpdateValues()
        {
            updating = true;
            x1.Value = (decimal)System.Math.Max(-100000, System.Math.Min(100000, box.X1));
            x2.Value = (decimal)System.Math.Max(-100000, System.Math.Min(100000, box.X2));
            updating = false;
        }
    }
}
