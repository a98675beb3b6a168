using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// MGDI1OpenClose's side panel for one module address: the value of its status channel
    /// (the plug-in's "STAT=" argument), or "NO DATA" while the tool gives none.
    /// </summary>
    public class MGDI1_OpenClose_Control : UserControl
    {
        readonly Label status_label = new Label { AutoSize = true, Location = new Point(3, 3), Text = "" };

        public int Adress { get; set; }
        public string StatCh { get; set; } = "";

        public MGDI1_OpenClose_Control()
        {
            Controls.Add(status_label);
            Size = new Size(150, 30);
        }

        public void SetStatus(System.Collections.Generic.Dictionary<string, double> data, bool ok)
        {
            Enabled = ok;
            if (!ok)
                status_label.Text = "NO DATA";
            else if (data.TryGetValue(StatCh, out double v))
                status_label.Text = Tag + " " + v.ToString();
        }
    }
}
