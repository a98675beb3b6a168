/*
 * Declares the UI services the rest of the code calls through an interface: message boxes, file
 * and folder pickers, item and text prompts, depth and object editors, timers and sounds. Many of
 * these come as a blocking call plus a Task-returning twin. GlobalWin32 is a static holder for an
 * IGlobalWin32 registry reader. It is shared process-wide and stays null until something assigns
 * it.
 */
using Brideno.Registration;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brideno
{
    public interface IGlobalUI
    {

        /// <summary>
        /// Показать окно выбора мнемов каскадов
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        Task<bool> ShowKaskadMnemNumSelector(List<Plugins.KaskadIdSimulatorItem> items);

        Task<string> OpenFolder(string tittle = null, string initDir = null, object owner = null);
        void PlaySound(string file);
        void PlaySystemSound(string name);
        Task ShowMessageBoxAsync(string msg, string caption);
        bool ShowQuestionMessageBox(string msg, string caption, bool warning = false);
        Task<bool> ShowQuestionMessageBoxAsync(string msg, string caption, bool warning = false);
        void ShowWarningMessageBox(string msg, string caption);
        Task ShowWarningMessageBoxAsync(string msg, string caption);
        void ShowErrorMessageBox(string msg, string caption);
        Task ShowErrorMessageBoxAsync(string msg, string caption);
        void CopyGDTToClipboard(List<string> list);
        /// <summary>
        /// Returns the ITimerUI abstraction, with Interval starting at intervalMs.
        /// </summary>
        ITimerUI CreateTimer(int intervalMs);
        IRegistratorUI GetRegistratorUIHelper(Registrator reg);
        void DoEvents();
        Task DoEventsAsync();
        string GetComPort();
        string OpenFile(string title, string filter = null, string initDir = null);
        Task<string> OpenFileAsync(string title, string filter, string initDir = null);
        string[] OpenFiles(string title, string filter);
        Task<string[]> OpenFilesAsync(string title, string filter);
        object OneItemSelection(object[] items, object selectedItem, string title);
        Task<object> OneItemSelectionAsync(object[] items, object selectedItem = null, string caption = null);
        string SaveFile(string title, string filter = null, string fileName = null, string initDir = null);
        Task<string> SaveFileAsync(string title, string filter = null, string fileName = null, string initDir = null);
        string[] SelectGDTFromClipboard();
        /// <summary>
        /// Both ItemsSelectionAsync overloads share this shape and differ only in the selected
        /// parameter: one takes a bool, the other a List&lt;object&gt;.
        /// </summary>
        object[] ItemsSelection(System.Collections.IList items, bool selected, string title = "", object owner = null);
        Task<object[]> ItemsSelectionAsync(System.Collections.IList items, bool selected, string title = "", object owner = null);
        Task<object[]> ItemsSelectionAsync(System.Collections.IList items, List<object> selected, string title = "", object owner = null);

        string OpenInterval(bool hideRestore = false);
        Task<string> OpenIntervalAsync(bool hideRestore = false);
        string[] OpenIntervals(bool hideRestore = false);
        Planshet OpenPlanshet();
        Task<Planshet> OpenPlanshetAsync();
        string GetString(string title, string str = "");
        Task<string> GetStringAsync(string title, string str = "");

        /// <summary>
        /// Открыть окно настроек для объекта. Возвращает измененное или null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o"></param>
        /// <param name="title"></param>
        /// <param name="showCategories"></param>
        /// <returns></returns>
        Task<T> EditObjectProps<T>(T o, string title = null, bool showCategories = false, object owner = null);

        /// <summary>
        /// Step is passed by ref here, but the Task variant returns it inside the tuple, because an
        /// async implementation cannot take ref parameters.
        /// </summary>
        DepthDiapason GetDepthDiapason(DepthDiapason diapason, ref decimal step, object owner = null);
        Task<(DepthDiapason dd, decimal step)> GetDepthDiapasonAsync(DepthDiapason diapason, decimal step, object owner = null);
        /// <summary>
        /// Same name, different parameters. GetDepthDiapason(d) with no ref argument binds here and
        /// returns a Task, while the ref overload needs an explicit "ref step".
        /// </summary>
        Task<DepthDiapason> GetDepthDiapason(DepthDiapason diapason, object owner = null);

        /// <summary>
        /// Returns a tuple whose depth is nullable, alongside the manual flag.
        /// </summary>
        Task<(decimal? depth, bool manual)> GetDepth(bool mm, object owner = null);
        Task<decimal?> GetGetphShift(object owner = null);
        Task<Asm> EditAsm(Asm asm, object owner = null);
    }

    public interface IGlobalWin32
    {
        /// <summary>
        /// Same parameter shape as Registry.GetValue: key path, value name and a fallback value.
        /// </summary>
        object RegistryGetValue(string keyName, string valueName, object defaultValue);
    }

    /// <summary>
    /// The registry access the running host hands in (GlobalWin32Provider).
    /// </summary>
    public static class GlobalWin32
    {
        /// <summary>
        /// Static and settable, so one instance serves all callers. It is null until assigned, so
        /// calls through it need the assignment first.
        /// </summary>
        public static IGlobalWin32 Win32 { get; set; }
    }
}
