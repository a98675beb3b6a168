using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// KP_310's side panel: whether the video is being recorded, the last decode error and the
    /// count of dropped bytes (KP_310 writes that label itself).
    /// </summary>
    public class Kp310Control : UserControl
    {
        readonly Label record_label = new Label { AutoSize = true, Location = new Point(3, 3), Text = "" };
        readonly Label error_label = new Label { AutoSize = true, Location = new Point(3, 43), ForeColor = Color.Red, Text = "" };
        public Label BadFrames_label = new Label { AutoSize = true, Location = new Point(3, 23), Text = "0" };

        public Kp310Control()
        {
            Controls.Add(record_label);
            Controls.Add(BadFrames_label);
            Controls.Add(error_label);
            Size = new Size(150, 70);
        }

        public void RecordOnOff(bool on)
        {
            record_label.Text = on ? "REC" : "";
        }

        public void SetError(string text)
        {
            error_label.Text = text;
        }
    }
}
