using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Lists the errors each planshet curve collected while being calculated (Curve.Errors).
    /// Main_Form opens it with the planshet's curves and the current PriborConfig.
    /// </summary>
    public class CurveErrorsDlg : Form
    {
        public CurveErrorsDlg(Curve[] curves, PriborConfig config)
        {
            Text = "Ошибки кривых" + (config != null ? " - " + config.Name : "");
            Width = 700;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Кривая", 200);
            list.Columns.Add("Ошибка", 460);
            foreach (Curve c in curves ?? new Curve[0])
            {
                foreach (string err in c.Errors)
                    list.Items.Add(new ListViewItem(new[] { c.Name, err }));
            }
            Controls.Add(list);
            var close = new Button { Text = "Закрыть", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(close);
            CancelButton = close;
        }
    }
}
