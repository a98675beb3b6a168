using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of DialogAsm: one open/close panel for each module of the assembly that has a
    /// relay (Rele=1) or opens (Open=1); each panel sends its commands for its module's address.
    /// </summary>
    public class DialogAsmOpenCloseControl : UserControl
    {
        public DialogAsmOpenCloseControl(List<PltAsmEntry> open, List<PltAsmEntry> close)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            foreach (PltAsmEntry p in open.Concat(close).Distinct())
                panel.Controls.Add(new DialogAsmItemOpenCloseControl(p.GetName(), p.Adress));
            Controls.Add(panel);
            Name = "DialogAsmOpenCloseControl";
        }
    }
}
