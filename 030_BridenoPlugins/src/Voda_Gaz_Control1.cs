using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Voda_gaz's side panel: the words of the last frame the recorder gave, cleared when the
    /// recorder disconnects.
    /// </summary>
    public class Voda_Gaz_Control1 : UserControl
    {
        readonly Label data_label = new Label { AutoSize = true, Location = new Point(3, 3), Text = "" };

        public Voda_Gaz_Control1()
        {
            Controls.Add(data_label);
            Size = new Size(200, 60);
        }

        public void SetData(RegData raw)
        {
            data_label.Text = string.Join(" ", raw.DataB.Select(w => w.ToString()));
        }

        public void Disconnect()
        {
            data_label.Text = "";
        }
    }
}
