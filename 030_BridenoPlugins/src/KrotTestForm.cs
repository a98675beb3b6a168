using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Test window of KrotTestPlugin: the words of the last frame received.
    /// </summary>
    public class KrotTestForm : Form
    {
        private readonly TextBox dataTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public KrotTestForm()
        {
            Text = "KrotTest";
            Size = new System.Drawing.Size(500, 400);
            Controls.Add(dataTextBox);
        }

        public void ProcessData(RegData raw)
        {
            if (raw == null || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<RegData>(ProcessData), raw);
                return;
            }
            dataTextBox.Text = "A: " + string.Join(" ", (raw.DataA ?? new ushort[0]).Select(w => w.ToString()))
                + "\r\nB: " + string.Join(" ", (raw.DataB ?? new ushort[0]).Select(w => w.ToString()));
        }
    }
}
