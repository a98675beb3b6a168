using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// The speed-mode side panel of DramenoSpeedMode: one button per mode; choosing a mode sends
    /// its number (from 0) to the tool. No file says how many modes there are or which command
    /// sets one: the plug-in's config string gives them ("modes=N; cmd=req,value,index"), as its
    /// neighbours take theirs.
    /// </summary>
    public class DramenoAkt73ModeControl : UserControl
    {
        readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };

        public DramenoAkt73ModeControl()
        {
            Controls.Add(panel);
            Height = 120;
        }

        /// <summary>The plug-in whose config gives the command header and on whose behalf it is sent.</summary>
        public BasePlugin Plugin { get; set; }

        public int ModeCount
        {
            get { return panel.Controls.Count; }
            set
            {
                panel.Controls.Clear();
                for (int i = 0; i < value; i++)
                {
                    int mode = i;
                    var b = new RadioButton { Text = Utils.Loc("Режим " + (i + 1), "Mode " + (i + 1)), AutoSize = true };
                    b.CheckedChanged += (s, e) => { if (b.Checked) SetMode(mode); };
                    panel.Controls.Add(b);
                }
            }
        }

        /// <summary>Hides the mode with this number (from 0).</summary>
        public void HideMode(int mode)
        {
            if (mode >= 0 && mode < panel.Controls.Count)
                panel.Controls[mode].Visible = false;
        }

        void SetMode(int mode)
        {
            if (Plugin == null || !Plugin.ArgParams.TryGetValue("cmd", out string cmd))
                return;
            var head = cmd.Split(',').Where(x => x.Trim().Length > 0).Select(x => decimal.Parse(x.Trim())).ToList();
            if (head.Count < 3)
                return;
            head.Add(mode);
            Registrator.SendRegComand(new RegCommand(RegCommandType.VulcanComandB, head.ToArray()), Plugin);
        }
    }
}
