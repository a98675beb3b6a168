using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Lists recently opened planshet files (newest first, as Main_Form passes them); OK returns the
    /// chosen one as SelectedItem.
    /// </summary>
    public class RecentPlanshetsForm : Form
    {
        public class PlanshetPathInfo
        {
            public PlanshetPathInfo(string fileName) { FileName = fileName; }
            public string FileName { get; }
            public override string ToString() => Path.GetFileNameWithoutExtension(FileName) + "  (" + FileName + ")";
        }

        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public RecentPlanshetsForm(List<string> files)
        {
            Text = "Последние планшеты";
            Width = 600;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            foreach (string f in files)
                list.Items.Add(new PlanshetPathInfo(f));
            if (list.Items.Count > 0)
                list.SelectedIndex = 0;
            list.DoubleClick += (s, e) => { if (SelectedItem != null) DialogResult = DialogResult.OK; };
            Controls.Add(list);
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Отмена", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public PlanshetPathInfo SelectedItem => list.SelectedItem as PlanshetPathInfo;
    }
}
