#pragma warning disable 1591
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    ///   класс для доступа к команлдам запуска Режим_3 Хост или Пульт, с помощью Reg3HostLauncher.exe
    /// </summary>
    public class Reg3HostCmd
    {
        /// <summary>
        ///   параметры запускки
        /// </summary>
        public const string Interval = "-interval";
        /// <summary>
        /// Switch names passed as launch arguments. The values are part of the command line format
        /// and must not be changed on one side only.
        /// </summary>
        public const string ShowTxt = "-showtext";
        public const string Assembly = "-asm";
        public const string KIP = "-kip";
        public const string Xml = "-xml";
        public const string Metrology = "-metrology";
        public const string Refer = "-refer";
        public const string Cls = "-cls";

        /// <summary>
        /// запуск Reg3HostLauncher.exe
        /// </summary>
        /// <param name="prm">параметры запуска</param>
        public static void RunReg3Host(params string[] prm)
        {
            RunReg3Host(false, prm);
        }

        public static string Reg3HostApp { get; set; } = "Reg3Host.exe";

        /// <summary>
        /// Starts the host from the program folder (nothing when it is not there), each argument
        /// quoted; with wait set, returns after the host has exited.
        /// </summary>
        public static void RunReg3Host(bool wait, params string[] prm)
        {
            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = Path.Combine(RegPaths.App, Reg3HostApp);
            if (!File.Exists(process.StartInfo.FileName))
                return;
            process.StartInfo.UseShellExecute = false;
            foreach (string s in prm)
                process.StartInfo.Arguments += " \"" + s + "\"";
            process.Start();
            if (wait)
                process.WaitForExit();
        }

        /// <summary>
        /// The WinForms editor for the file named on the command line (the last argument that is
        /// an existing file, as in Reg3HostWpf); null when there is none or no editor knows its
        /// extension.
        /// </summary>
        public static Form GetForm(string[] args)
        {
            string fileName = null;
            foreach (var arg in args)
            {
                if (File.Exists(arg))
                    fileName = arg;
            }

            if (fileName == null)
                return null;

            var extension = Path.GetExtension(fileName).Trim().ToLower();
            if (extension == ".interval")
                return new Dialogs.IntervalViewerDlg(fileName);
            if (extension == ".planshet")
            {
                var planshet = Registration.Planshet.FromFile(fileName);
                var form = new Registration3.PlanshEditor_Form(planshet) { Text = planshet.Name };
                // The editor leaves saving to its caller, which saves on OK.
                form.FormClosed += (s, e) => { if (form.DialogResult == DialogResult.OK) planshet.Save(); };
                return form;
            }
            if (extension == ".pcfg")
            {
                var cfg = PriborConfig.FromFile(fileName);
                var form = new ConfigForm(cfg) { Text = cfg.Name };
                form.FormClosed += (s, e) => { if (form.DialogResult == DialogResult.OK) ((PriborConfig)form.SelectedObject).Save(); };
                return form;
            }
            if (extension == ".constants")
            {
                var consts = Registration.ConstantsCollection.FromFile(fileName);
                // The control is laid out taller than most screens: it scrolls inside the window.
                var control = new Controls.Registration.ConstantManagerControl(consts, null) { Dock = DockStyle.Fill, AutoScroll = true };
                var form = new Form { Text = consts.Name, Width = 560, Height = 800 };
                form.Controls.Add(control);
                form.FormClosing += (s, e) =>
                {
                    if (control.OnClosing())
                        e.Cancel = true;
                    else if (consts.Changed && MessageBox.Show(StringExtentions.Loc("Metrology has changed.\r\n Save changes?", "Константы или калибровки были изменены.\r\nСохранить изменения?"), form.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        consts.Save();
                };
                return form;
            }

            MessageBox.Show(StringExtentions.Loc("Unknown file type: ", "Неизвестный тип файла: ") + fileName, "Reg3Host", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }
    }
}
