using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// One line of the Horiz self test: the entry's description, its progress and its result
    /// (green when passed, red when failed). HorizSelfTestEntry.RunTest reports through it.
    /// </summary>
    public class SelfTextItemControl : UserControl, ISelfTextItemControl
    {
        private readonly Label desc_label = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
        private readonly Label res_label = new Label { Dock = DockStyle.Right, Width = 200 };

        public SelfTextItemControl(HorizSelfTestEntry entry)
        {
            Entry = entry;
            Height = 22;
            desc_label.Text = entry?.Desc;
            Controls.Add(desc_label);
            Controls.Add(res_label);
        }

        public HorizSelfTestEntry Entry { get; }

        public string Result { get; private set; }

        public bool? Ok { get; private set; }

        public void SetProgress(int p) => UI(() => res_label.Text = p + " %");

        public void SetRes(string res, bool ok)
        {
            Result = res;
            Ok = ok;
            UI(() =>
            {
                res_label.Text = res;
                res_label.ForeColor = ok ? Color.Green : Color.Red;
            });
        }

        private void UI(MethodInvoker a)
        {
            if (InvokeRequired)
                BeginInvoke(a);
            else
                a();
        }
    }
}
