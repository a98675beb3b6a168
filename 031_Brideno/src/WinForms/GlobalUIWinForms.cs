/*
 * Implements the application's UI interface with Windows Forms modal dialogs, message boxes,
 * clipboard access, sounds and a timer. Most dialog methods show a dialog and return its value
 * when the result is DialogResult.OK, or null (or default) otherwise. The async variants mostly
 * wrap the synchronous call in Task.FromResult, so the modal dialog runs and closes before the
 * task is returned. Every message-box method calls Progress.Close() before showing its box.
 * GetRegistratorUIHelper picks a UI helper class from the registrator's runtime type, and
 * TimerWinForms wraps a Forms timer behind ITimerUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Brideno.Plugins;
using Brideno.Registrators;
using System.Windows.Forms;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using System.IO;
using Brideno.Registration;
using System.Threading.Tasks;
using MessageBox = System.Windows.Forms.MessageBox;
using Clipboard = System.Windows.Forms.Clipboard;
using System.Text;
using System.Linq;

namespace Brideno.WinForms
{
    /// <summary>
    /// Public members are mostly virtual, so a subclass can replace single dialogs and keep the
    /// rest.
    /// </summary>
    public class GlobalUIWinForms : IGlobalUI
    {

        /// <summary>
        /// Shows nothing and always yields false here; a subclass must override it to offer a
        /// selector.
        /// </summary>
        public virtual async Task<bool> ShowKaskadMnemNumSelector(List<KaskadIdSimulatorItem> items)
        {
            return await Task.FromResult(false);
        }

        /// <summary>
        /// An empty list leaves the clipboard untouched. Otherwise each line gets CRLF and the text
        /// ends with a NUL character, so ["A","B"] becomes "A\r\nB\r\n\0". It is encoded in code
        /// page 1251 and stored as a stream under the "WINLOG" clipboard format.
        /// </summary>
        public void CopyGDTToClipboard(List<string> list)
        {
            if (list.Count > 0)
            {
                string gdts = "";
                foreach (string s in list)
                {
                    gdts += s + "\r\n";
                }
                gdts += "\0";

                MemoryStream memstream = new MemoryStream(Encoding.GetEncoding(1251).GetBytes(gdts));
                // GetFormat registers the "WINLOG" name with Windows if it is not known yet, so
                // other programs can read the same format name.
                DataFormats.Format format = DataFormats.GetFormat("WINLOG");
                Clipboard.SetData(format.Name, memstream);
            }
        }


        /// <summary>
        /// The returned timer is not started; the caller must call Start.
        /// </summary>
        public virtual ITimerUI CreateTimer(int intervalMs)
        {
            return new TimerWinForms(intervalMs);
        }



        /// <summary>
        /// The first matching type check wins, so if one registrator class derives from another,
        /// the derived check must come before its base. Each matched helper is built over
        /// Registrator.Current, stored in reg.RegistratorUIHelper and returned.
        /// </summary>
        public virtual IRegistratorUI GetRegistratorUIHelper(Registrator reg)
        {
            if (reg is V6Registrator) return reg.RegistratorUIHelper = new RegistratorUI_V6_WinForms(Registrator.Current);
            if (reg is VulcanRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_V3_WinForms(Registrator.Current);
            if (reg is GektorRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_Gektor_WinForms(Registrator.Current);
            if (reg is FileRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_File_WinForms(Registrator.Current);
            if (reg is ECNRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_ECN_WinForms(Registrator.Current);
            if (reg is A485Registrator) return reg.RegistratorUIHelper = new RegistratorUI_A485_WinForms(Registrator.Current);
            if (reg is V7Registrator) return reg.RegistratorUIHelper = new RegistratorUI_V7_WinForms(Registrator.Current);
            if (reg is HorizRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_Horiz_WinForms(Registrator.Current);
            if (reg is SpectrRegistrator) return reg.RegistratorUIHelper = new RegistratorUI_Spectr_WinForms(Registrator.Current);
            // This fallback helper is not stored on reg, so each call for an unmatched type
            // creates a new one.
            return new RegistratorUIBase_WinForms(Registrator.Current);
        }

        public virtual void DoEvents()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Pumps pending window messages, then Task.Yield makes the caller resume in a later
        /// continuation rather than inline.
        /// </summary>
        public virtual async Task DoEventsAsync()
        {
            Application.DoEvents();
            await Task.Yield();
        }

        /// <summary>
        /// Shows the port selection dialog. Returns the chosen port on OK, otherwise null.
        /// </summary>
        public virtual string GetComPort()
        {
            ComPortSelectForm f = new ComPortSelectForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                return f.Port;
            };

            return null;
        }

        /// <summary>
        /// The preselection is applied only for a non-null selectedItem. The dialog is centered and
        /// 400 pixels wide, and its current item is returned only on OK.
        /// </summary>
        public virtual object OneItemSelection(object[] items, object selectedItem, string title)
        {
            var dlg = new Brideno.Dialogs.OneItemSelectDlg(items)
            {
                Text = title,
                StartPosition = FormStartPosition.CenterScreen,
                Width = 400
            };
            if (selectedItem != null)
                dlg.SelectedItem = selectedItem;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedItem;
            }
            else
            {
                return null;
            }
        }

        public async Task<object> OneItemSelectionAsync(object[] items, object selectedItem, string title)
        {

            // OneItemSelection runs and blocks until the dialog closes, and only then is a
            // completed task returned.
            return await Task.FromResult<object>(OneItemSelection(items, selectedItem, title));
        }

        /// <summary>
        /// A blank or whitespace title becomes a localized default. Preselection comes from the
        /// list passed to SetSelected after construction. Cancel returns null, so the caller can
        /// tell it from an OK result.
        /// </summary>
        public virtual async Task<object[]> ItemsSelectionAsync(IList items, List<object> selected, String title = "", object owner = null)
        {
            if (String.IsNullOrWhiteSpace(title))
            {
                title = StringExtentions.Loc("Select items", "Выбор элементов");
            }
            var dlg = new ItemsSelectionDlg(items, false) { Text = title };
            dlg.SetSelected(selected);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return await Task.FromResult<object[]>(dlg.SelectedItems.ToArray());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the list overload, this one passes the bool straight to the dialog constructor
        /// and keeps no per-item preselection.
        /// </summary>
        public virtual object[] ItemsSelection(IList items, bool selected, String title = "", object owner = null)
        {
            if (String.IsNullOrWhiteSpace(title))
            {
                title = StringExtentions.Loc("Select items", "Выбор элементов");
            }
            var dlg = new ItemsSelectionDlg(items, selected) { Text = title };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedItems.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The compiler picks this overload or the List&lt;object&gt; one from the type of the
        /// second argument.
        /// </summary>
        public async Task<object[]> ItemsSelectionAsync(IList items, bool selected, String title = "", object owner = null)
        {
            return await Task.FromResult<object[]>(ItemsSelection(items, selected, title, owner));
        }


        /// <summary>
        /// initDir is set only when given, so a null leaves the dialog's default starting folder.
        /// </summary>
        public virtual string OpenFile(string title, string filter, string initDir = null)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Filter = filter,
                Title = title,
            };
            if (initDir != null) dlg.InitialDirectory = initDir;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.FileName;
            }
            else
            {
                return null;
            }
        }

        public Task<string> OpenFileAsync(string title, string filter, string initDir = null)
        {
            return Task.FromResult<string>(OpenFile(title, filter, initDir));
        }


        /// <summary>
        /// Single-selection mode, returning one path. OpenIntervals below uses the same dialog with
        /// MultiSelect and returns the array.
        /// </summary>
        public virtual string OpenInterval(bool hideRestore = false)
        {
            OpenIntervalDlg dlg = new OpenIntervalDlg() { MultiSelect = false, HideRestore = hideRestore };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedFile;
            }
            else
            {
                return null;
            }
        }


        public virtual async Task<string> OpenIntervalAsync(bool hideRestore = false)
        {
            return await Task.FromResult<string>(OpenInterval(hideRestore));
        }

        public virtual string[] OpenIntervals(bool hideRestore = false)
        {
            OpenIntervalDlg dlg = new OpenIntervalDlg() { MultiSelect = true, HideRestore = hideRestore };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedFiles;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every argument is optional; a null one leaves that dialog property at its default.
        /// </summary>
        public virtual string SaveFile(string title, string filter = null, string fileName = null, string initDir = null)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            if (title != null) dlg.Title = title;
            if (filter != null) dlg.Filter = filter;
            if (fileName != null) dlg.FileName = fileName;
            if (initDir != null) dlg.InitialDirectory = initDir;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.FileName;
            }
            else
            {
                return null;
            }
        }

        public async Task<string> SaveFileAsync(string title, string filter = null, string fileName = null, string initDir = null)
        {
            return await Task.FromResult<string>(SaveFile(title, filter, fileName, initDir));
        }

        /// <summary>
        /// Multiselect is on, so the result holds every chosen path; Cancel gives null, not an
        /// empty array.
        /// </summary>
        public virtual string[] OpenFiles(string title, string filter)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Filter = filter,
                Title = title,
                Multiselect = true,
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.FileNames;
            }
            else
            {
                return null;
            }
        }

        public virtual async Task<string> GetStringAsync(string title, String str = "")
        {
            return await Task.FromResult<string>(this.GetString(title, str));
        }
        /// <summary>
        /// str prefills the input. Cancel returns null, which callers can tell apart from an
        /// accepted empty string.
        /// </summary>
        public virtual string GetString(string title, String str = "")
        {
            Brideno.Registration.GetStringDlg f = new Brideno.Registration.GetStringDlg()
            {
                Text = title,
                Selected = str,
            };
            if (f.ShowDialog() == DialogResult.OK)
            {
                return f.Selected;
            }
            return null;
        }

        /// <summary>
        /// The form edits an XML clone, so o stays unchanged on cancel. OK returns the edited
        /// object cast to T; cancel returns default(T), which is null for reference types. Without
        /// a title, the caption is o.ToString().
        /// </summary>
        public virtual async Task<T> EditObjectProps<T>(T o, string title = null, bool showCategories = false, object owner = null)
        {
            PropertySort s = showCategories ? PropertySort.Categorized : PropertySort.NoSort;
            var f = new ConfigForm(o.CloneXml(), false, s);
            f.Text = title == null ? o.ToString() : title;
            T ret = default;
            if (f.ShowDialog() == DialogResult.OK)
            {
                ret = (T)f.SelectedObject;
            }
            return await Task.FromResult<T>(ret);


        }



        /// <summary>
        /// The dialog works on a clone of diapason. step is written back through ref only on OK; on
        /// cancel the method returns null and step keeps its input value.
        /// </summary>
        public virtual DepthDiapason GetDepthDiapason(DepthDiapason diapason, ref decimal step, object owner = null)
        {
            var f = new DepthDiapasonDlg();
            f.Diapason = diapason.CloneXml<DepthDiapason>();
            f.Step = step;
            if (f.ShowDialog() == DialogResult.OK)
            {
                step = f.Step;
                return f.Diapason;
            }
            return null;

        }


        /// <summary>
        /// Tuple elements are evaluated left to right, so step is read after GetDepthDiapason has
        /// updated it by ref. With step 0.1 edited to 0.2 and OK, the result is (range, 0.2); on
        /// cancel it is (null, 0.1).
        /// </summary>
        public async Task<(DepthDiapason, decimal)> GetDepthDiapasonAsync(DepthDiapason diapason, decimal step, object owner = null)
        {
            return await Task.FromResult<(DepthDiapason, decimal)>((GetDepthDiapason(diapason, ref step, owner), step));
        }

        /// <summary>
        /// Same dialog with the step field hidden, so only the range is edited, again on a clone.
        /// </summary>
        public virtual async Task<DepthDiapason> GetDepthDiapason(DepthDiapason diapason, object owner = null)
        {
            var f = new DepthDiapasonDlg();
            f.Diapason = diapason.CloneXml<DepthDiapason>();
            f.HideStep();
            if (f.ShowDialog() == DialogResult.OK)
            {
                return await Task.FromResult<DepthDiapason>(f.Diapason);
            }
            return null;
        }

        public static List<string> GetGDTFromClipboard() => Utils.GetGDTFromClipboard();
        /// <summary>
        /// Reads the clipboard lines through Utils, lets the user pick in PasteGDTDialog and
        /// returns its FileNames on OK, otherwise null.
        /// </summary>
        public virtual string[] SelectGDTFromClipboard()
        {
            PasteGDTDialog f = new PasteGDTDialog(GetGDTFromClipboard());

            if (f.ShowDialog() == DialogResult.OK)
            {
                return f.FileNames;
            }

            return null;
        }

        /// <summary>
        /// The incoming mm is only echoed back on cancel. On OK, the second item is the dialog's
        /// DepthByMM instead. Awaiting a completed task does not yield, so the dialog still opens
        /// synchronously.
        /// </summary>
        public virtual async Task<(decimal? depth, bool manual)> GetDepth(bool mm, object owner = null)
        {
            await Task.FromResult(0);

            SetDepthDlg dlg = new SetDepthDlg();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                mm = dlg.DepthByMM;
                return (dlg.SelectedDepth, mm);
            }
            return (null, mm);
        }

        /// <summary>
        /// Returns the dialog's SelectedDepth on OK, or null on cancel.
        /// </summary>
        public virtual async Task<decimal?> GetGetphShift(object owner = null)
        {
            var dlg = new ShiftDepthDlg();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var depth = await Task.FromResult(dlg.SelectedDepth);
                return depth;
            }
            return null;
        }

        public virtual Planshet OpenPlanshet()
        {
            OpenPltDlg dlg = new OpenPltDlg();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                return dlg.SelectedPlanshet;
            }
            else
            {
                return null;
            }
        }

        public Task<Planshet> OpenPlanshetAsync()
        {
            return Task.FromResult<Planshet>(this.OpenPlanshet());
        }



        public virtual void InvokeDelegate(Delegate del, params object[] args)
        {
        }

        /// <summary>
        /// Closes Progress before the modal box appears; the other message-box methods below do the
        /// same.
        /// </summary>
        public virtual async Task ShowMessageBoxAsync(string msg, string caption)
        {
            Progress.Close();
            MessageBox.Show(msg, caption);
            await Task.FromResult(0);
        }

        /// <summary>
        /// Returns true only when Yes is pressed. warning switches the icon from Question to
        /// Warning.
        /// </summary>
        public virtual bool ShowQuestionMessageBox(string msg, string caption, bool warning = false)
        {
            Progress.Close();
            return MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, warning ? MessageBoxIcon.Warning : MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public async Task<bool> ShowQuestionMessageBoxAsync(string msg, string caption, bool warning = false)
        {
            return await Task.FromResult<bool>(ShowQuestionMessageBox(msg, caption, warning));
        }

        public virtual void ShowWarningMessageBox(string msg, string caption)
        {
            Progress.Close();
            MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// These async wrappers show the box synchronously and then await an already completed
        /// task.
        /// </summary>
        public async Task ShowWarningMessageBoxAsync(string msg, string caption)
        {
            ShowWarningMessageBox(msg, caption);
            await Task.FromResult(0);
        }

        public virtual void ShowErrorMessageBox(string msg, string caption)
        {
            Progress.Close();
            MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public async Task ShowErrorMessageBoxAsync(string msg, string caption)
        {
            ShowErrorMessageBox(msg, caption);
            await Task.FromResult(0);
        }

        /// <summary>
        /// SoundPlayer.Play loads the file and plays it on another thread, so this call returns
        /// without waiting for the sound to end.
        /// </summary>
        public void PlaySound(string file)
        {
            System.Media.SoundPlayer player = new System.Media.SoundPlayer(file);
            player.Play();
        }

        /// <summary>
        /// Only the name "Beep" is recognized; any other name plays nothing.
        /// </summary>
        public void PlaySystemSound(string name)
        {
            if (name == "Beep")
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        public async Task<string[]> OpenFilesAsync(string title, string filter)
        {
            return await Task.FromResult<string[]>(this.OpenFiles(title, filter));
        }

        /// <summary>
        /// owner is used as the dialog's parent only when it implements IWin32Window; otherwise
        /// null is passed. The chosen path is returned on OK, null on cancel.
        /// </summary>
        public async Task<string> OpenFolder(string tittle = null, string initDir = null, object owner = null)
        {
            var dlg = new FolderBrowserDialog();
            dlg.SelectedPath = initDir;
            dlg.Description = tittle;
            var win32 = owner as IWin32Window;
            if (dlg.ShowDialog(win32) == DialogResult.OK)
            {
                return await Task.FromResult(dlg.SelectedPath);
            }
            return null;
        }


        /// <summary>
        /// owner becomes the form's Owner only when it is a Form. OK returns the same asm instance
        /// that was passed in, not a copy, and cancel returns null.
        /// </summary>
        public virtual async Task<Asm> EditAsm(Asm asm, object owner = null)
        {
            await Task.FromResult<int>(0);

            Dialogs.Registration.AssemblySelectorForm f = new Dialogs.Registration.AssemblySelectorForm(asm);
            if (owner is Form form)
            {
                f.Owner = form;
            }
            if (f.ShowDialog() == DialogResult.OK)
            {
                return asm;
            }
            return null;
        }

    }

    /// <summary>
    /// Adapts a Windows Forms timer to ITimerUI. That timer ticks through the message loop, so Tick
    /// handlers run on the UI thread that created it.
    /// </summary>
    public class TimerWinForms : ITimerUI
    {
        private System.Windows.Forms.Timer Timer;

        /// <summary>
        /// The timer starts out stopped and interval is in milliseconds; the Forms timer rejects
        /// values below 1.
        /// </summary>
        public TimerWinForms(int interval)
        {
            Timer = new System.Windows.Forms.Timer();
            Timer.Interval = interval;
            Timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Re-raises the event with this wrapper as sender, so handlers see the ITimerUI rather
            // than the inner timer. With no subscribers, nothing happens.
            Tick?.Invoke(this, EventArgs.Empty);
        }
        public bool Enabled
        {
            get
            {
                // Reports false when the inner timer is null.
                return Timer?.Enabled ?? false;
            }
        }

        public int Interval { get => Timer.Interval; set => Timer.Interval = value; }

        public event EventHandler<EventArgs> Tick;

        public void Start()
        {
            Timer?.Start();
        }

        public void Stop()
        {
            Timer?.Stop();
        }
    }
}
