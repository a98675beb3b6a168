/*
 * Implements the application's UI service on WPF by overriding a WinForms-based base class. Each
 * prompt builds a dialog window, shows it modally and turns the outcome into a return value, which
 * is null or default when the dialog is not confirmed. Most prompts first close Brideno.Progress.
 * Registrator UI helpers are chosen by the registrator's runtime type and mix WPF and WinForms
 * classes. Several async overrides show a modal dialog and then await an already completed task,
 * so they finish synchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using RalnoRia;
using Brideno;


using System.Linq.Expressions;
using Brideno.WinForms;
using System.Windows.Controls;
using System.Threading.Tasks;
using SkiaSharp;
using Brideno.Plugins;
using Brideno.Registration;


namespace BrineNor
{
    public class GlobalUIWPF : GlobalUIWinForms
    {
        /// <summary>
        /// Shown without an owner through plain ShowDialog; the result is true only when the
        /// window's DialogResult is true, and a null or false result gives false.
        /// </summary>
        public override async Task<bool> ShowKaskadMnemNumSelector(List<KaskadIdSimulatorItem> items)
        {
            var frm = new KaskadMnemNumSelectorWindow(items);

            if (frm.ShowDialog() == true)
                return true;
            
            return await Task.FromResult(false);
        }

        /// <summary>
        /// Single-file variant of the interval dialog: returns SelectedFile on OK and null when the
        /// dialog is cancelled or closed.
        /// </summary>
        public override string OpenInterval(bool hideRestore = false)
        {
            OpenIntervalWindow frm = new OpenIntervalWindow{MultiSelect = false, HideRestore = hideRestore};
            if (frm.ShowDialogGetOwner() == true)
                return frm.SelectedFile;
            return null;
        }

        /// <summary>
        /// Multi-select variant: on OK the SelectedFiles collection is copied to an array, or the
        /// result is null if the window left that collection null.
        /// </summary>
        public override string[] OpenIntervals(bool hideRestore = false)
        {
            OpenIntervalWindow frm = new OpenIntervalWindow{MultiSelect = true, HideRestore = hideRestore};
            if (frm.ShowDialogGetOwner() == true)
                return frm.SelectedFiles?.ToArray();
            return null;
        }


        public override async Task ShowMessageBoxAsync(string msg, string caption)
        {
            // The progress display is closed before the information box appears, the same first
            // step most prompts below take.
            Brideno.Progress.Close();

            MessageBoxWindow.InfoMessage(msg, caption);
            // Awaiting a completed task keeps the async signature while the method finishes
            // synchronously.
            await Task.FromResult(0);
        }

        public override bool ShowQuestionMessageBox(string msg, string caption, bool warning = false)
        {
            Brideno.Progress.Close();
            // The warning flag only switches the icon; the answer counts as yes only for an
            // explicit true, so a null result from the question box means no.
            var icon = warning ? MessageBoxWindow.IconImage.Warning : MessageBoxWindow.IconImage.Question;
            return MessageBoxWindow.Question(msg, caption, icon) == true;
        }

        public override void ShowWarningMessageBox(string msg, string caption)
        {
            Brideno.Progress.Close();
            MessageBoxWindow.WarningMessage(msg, null);
        }

        public override void ShowErrorMessageBox(string msg, string caption)
        {
            Brideno.Progress.Close();
            MessageBoxWindow.ErrorMessage(msg, null);
        }

        public override ITimerUI CreateTimer(int intervalMs)
        {
            return new BrineNor.TimerWPF(intervalMs);
        }

        public override async void DoEvents()
        {
            // Invoking an empty action at Background priority blocks until the dispatcher has run
            // queued work of higher priority, such as input and rendering, which lets the UI
            // update during long work on the UI thread; when there is no current Application
            // nothing is pumped.
            System.Windows.Application.Current?.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
            await Task.Delay(1);
        }

        public override async Task DoEventsAsync()
        {
            // Same pumping as DoEvents, then Task.Yield makes the rest of the caller resume
            // asynchronously instead of inline.
            System.Windows.Application.Current?.Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
            await Task.Yield();
        }


        #region Регистратор и его окна

        // Создаём UI-класс, соответствующий типу регистратора
        public override IRegistratorUI GetRegistratorUIHelper(Registrator reg)
        {
            // Type checks run in order and the first match wins, so a registrator class deriving
            // from one listed earlier would get the earlier helper; each match stores the helper,
            // built for Registrator.Current, on reg.RegistratorUIHelper before returning it.
            if (reg is V6Registrator)
                return reg.RegistratorUIHelper = new RegistratorUI.RegistratorUI_V6_WPF(Registrator.Current);

            if (reg is VulcanRegistrator)
                return reg.RegistratorUIHelper = new RegistratorUI.RegistratorUI_V3_WPF(Registrator.Current);

            if (reg is GektorRegistrator)
                return reg.RegistratorUIHelper = new RegistratorUI_Gektor_WinForms(Registrator.Current);

            if (reg is FileRegistrator)
                return reg.RegistratorUIHelper = new RegistratorUI.RegistratorUI_File_WPF(Registrator.Current);

            if (reg is Brideno.Registrators.ECNRegistrator)
                return reg.RegistratorUIHelper = new RegistratorUI_ECN_WinForms(Registrator.Current);

            if (reg is Brideno.Registrators.A485Registrator)
                return reg.RegistratorUIHelper = new RegistratorUI_A485_WinForms(Registrator.Current);

            if (reg is Brideno.Registrators.V7Registrator)
                return reg.RegistratorUIHelper = new RegistratorUI_V7_WinForms(Registrator.Current);

            if (reg is HorizRegistrator)
                return reg.RegistratorUIHelper = new RegistratorUI.RegistratorUI_Horiz_WPF(Registrator.Current);

            // For types not listed above, a base WinForms helper is returned without being stored
            // on reg.
            return new RegistratorUIBase_WinForms(Registrator.Current);
        }

        #endregion Регистратор и его окна

        public override void InvokeDelegate(Delegate del, params object[] args)
        {
        }


        // Редактор свойств копии объекта: возвращает изменённую копию или значение по умолчанию
        public override async Task<T> EditObjectProps<T>(T o, string title = null, bool showCategories = false, object owner = null)
        {
            Brideno.Progress.Close();
            // Edits a CloneXml copy, so the caller's object is untouched and the copy is returned
            // only on OK; the title falls back to the object's ToString.
            var oc = o.CloneXml();
            var frm = new PropertyGridWindow(oc, showCategories) { Title = title ?? o.ToString() };
            // Cancel leaves default(T), which is null for reference types.
            T ret = default;
            if (frm.ShowDialogGetOwner() == true)
                ret = (T)oc;
            return await Task.FromResult(ret);
        }

        public override object OneItemSelection(object[] items, object selectedItem, string title)
        {
            Brideno.Progress.Close();
            // Preselects the item's position, or 0 when none is given: for items {a, b, c} and
            // selectedItem b the index is 1, and an item not in the list gives -1, which
            // OneItemSelectWindow applies as no selection.
            var index = selectedItem == null ? 0 : items.ToList().IndexOf(selectedItem);
            var frm = new OneItemSelectWindow(items, index) { Title = title };
            if (frm.ShowDialogGetOwner() == true)
                return frm.SelectedItem;
            return null;
        }

        public override object[] ItemsSelection(IList items, bool selected, string title = "", object owner = null)
        {
            Brideno.Progress.Close();
            // A blank or whitespace title is replaced with the localized default.
            if (string.IsNullOrWhiteSpace(title))
                title = "Select items".Loc("Выбор элементов");

            var frm = new ItemsSelectionWindow(items, selected) { Title = title };
            if (frm.ShowDialogGetOwner() == true)
                return frm.SelectedObjects.ToArray();
            return null;
        }

        public override async Task<object[]> ItemsSelectionAsync(IList items,List<object> selected, string title = "", object owner = null)
        {
            Brideno.Progress.Close();
            if (string.IsNullOrWhiteSpace(title))
                title = "Select items".Loc("Выбор элементов");

            // Starts with nothing checked; SetSelected then checks exactly the items contained in
            // selected, compared with Equals.
            var frm = new ItemsSelectionWindow(items, false) { Title = title };
            frm.SetSelected(selected);
                
            if (frm.ShowDialogGetOwner() == true)
                return await Task.FromResult(frm.SelectedObjects.ToArray());
            return null;
        }

        public override string GetString(string title, string str = "")
        {
            Brideno.Progress.Close();
            var frm = new GetStringWindow(str) { Title = title };
            if (frm.ShowDialogGetOwner() == true)
                return frm.SelectedString;
            return null;
        }

        public override async Task<DepthDiapason> GetDepthDiapason(DepthDiapason diapason, object owner = null)
        {
            Brideno.Progress.Close();

            // Uses a fixed step of 0.1 and false as the window's third argument; the synchronous
            // overload below passes the caller's step and true instead.
            var frm = new DepthDiapasonWindow(diapason, 0.1M, false);
            if (frm.ShowDialogGetOwner() == true)
                return await Task.FromResult(frm.Diapason);
            return null;
        }

        public override DepthDiapason GetDepthDiapason(DepthDiapason diapason, ref decimal step, object owner = null)
        {
            Brideno.Progress.Close();
            // On OK the window's Step is written back through ref, so the caller's step changes
            // only when the dialog is confirmed.
            var frm = new DepthDiapasonWindow(diapason, step, true);
            if (frm.ShowDialogGetOwner() == true)
            {
                step = frm.Step;
                return frm.Diapason;
            }
            return null;
        }

        public override async Task<(decimal? depth, bool manual)> GetDepth(bool mm, object owner = null)
        {
            await Task.FromResult(0);

            var frm = new SetDepthWindow();

            // After OK the returned flag is the window's ByMM; on cancel the depth is null and the
            // caller's mm value comes back unchanged.
            if (frm.ShowDialogGetOwner() == true)
            {
                mm = frm.ByMM;
                return (frm.Depth, mm);
            }

            return (null, mm);
        }

        public override async Task<decimal?> GetGetphShift(object owner = null)
        {
            var frm = new ShiftDepthWindow();
            if (frm.ShowDialogGetOwner() == true)
            {
                return await Task.FromResult(frm.SelectedShift);
            }
            return null;
        }

        public override Planshet OpenPlanshet()
        {
            var frm = new OpenPlanshetWindow();
            if (frm.ShowDialogGetOwner() == true)
            {
                return frm.SelectedPlanshet;
            }
            return null;
        }

        public static Window GetCurrentModalWindow()
        {
            // Takes the last window in the application's window list that is both active and has
            // an owner; the result is null when there is no Application or no window matches.
            return System.Windows.Application.Current?.Windows.OfType<Window>().LastOrDefault(w => w.IsActive && w.Owner != null);
        }


        public override async Task<Asm> EditAsm(Asm asm, object owner = null)
        {
            var frm = new AsmSelectorWindow(asm);
            // On OK the same asm instance that was passed in is returned; otherwise null.
            if (frm.ShowDialogGetOwner() == true)
                return asm;


            await Task.FromResult(0);
            return null;
        }
    }
}
