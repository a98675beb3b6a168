using System;
using System.IO;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Creates a new assembly: names it, lets the user pick its entries in AssemblySelectorForm,
    /// saves the .asm and the planshet Asm.CreatePlanshet builds from it in the planshets folder.
    /// CreatedPlanshet is the planshet file written, null when nothing was created.
    /// </summary>
    public class NewAsmForm : Form
    {
        private readonly TextBox name_textBox = new TextBox { Dock = DockStyle.Top, Text = "Новая сборка" };
        private readonly TextBox pribor_textBox = new TextBox { Dock = DockStyle.Top };

        public string CreatedPlanshet { get; private set; }

        public NewAsmForm()
        {
            Text = "Новая сборка";
            Width = 400;
            Height = 190;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(pribor_textBox);
            Controls.Add(new Label { Text = "Прибор", Dock = DockStyle.Top });
            Controls.Add(name_textBox);
            Controls.Add(new Label { Text = "Имя сборки", Dock = DockStyle.Top });
            var ok = new Button { Text = "Создать", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Create();
            var cancel = new Button { Text = "Отмена", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        private void Create()
        {
            string name = name_textBox.Text.Trim();
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(this, "Недопустимое имя", Text);
                return;
            }
            try
            {
                Directory.CreateDirectory(RegPaths.PlanshPath);
                var asm = new Asm { Name = name, PriborName = pribor_textBox.Text.Trim() };
                asm.Save(Path.Combine(RegPaths.PlanshPath, name + ".asm"));
                using (var sel = new AssemblySelectorForm(asm))
                {
                    if (sel.ShowDialog(this) != DialogResult.OK)
                        return;
                }
                Planshet p = asm.CreatePlanshet();
                if (p == null)
                    return;
                string file = Path.Combine(RegPaths.PlanshPath, name + ".plt");
                p.Name = name;
                p.Save(file);
                CreatedPlanshet = file;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
