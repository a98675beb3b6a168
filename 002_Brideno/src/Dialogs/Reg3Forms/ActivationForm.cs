using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// The licence activation dialog the About windows open. It shows the licence found on this
    /// computer (BridenoLicence.GetLicence) and activates nothing: the licence check stays as it is.
    /// </summary>
    public class ActivationForm : Form
    {
        public ActivationForm()
        {
            Text = "Активация";
            Width = 450;
            Height = 180;
            StartPosition = FormStartPosition.CenterParent;
            BridenoLicence lic = null;
            try { lic = BridenoLicence.GetLicence(); }
            catch { }
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = (lic != null ? "Лицензия найдена." : "Лицензия отсутствует.")
                    + "\r\nАктивация в этой программе недоступна. Файл лицензии (*" + BridenoLicence.LicenceExt + ") кладется в папку "
                    + BridenoLicence.DocLicencePath + "."
            });
            var close = new Button { Text = "Закрыть", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(close);
            CancelButton = close;
        }
    }
}
