using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// KND_Calibration's side panel: the channels the last frame gave, one "name = value" line
    /// each, for the calibration to be read off.
    /// </summary>
    public class KND_CalibrationControl : UserControl
    {
        readonly Label values_label = new Label { AutoSize = true, Location = new Point(3, 3), Text = "" };

        public KND_CalibrationControl()
        {
            Controls.Add(values_label);
            Size = new Size(200, 200);
        }

        public void SetData(RegistredData data, RegData raw)
        {
            values_label.Text = string.Join("\r\n", data.Chanels.Select(c => c.Key + " = " + c.Value.ToString("0.###")));
        }
    }
}
