// Stand-in for the Windows API Code Pack dialogs (Microsoft.WindowsAPICodePack.Shell: CommonOpenFileDialog):
// the folder picker goes to the Windows Forms folder dialog, the file picker to the WPF open-file dialog.
using System;
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog : IDisposable
    {
        public string Title { get; set; }
        public bool IsFolderPicker { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>The chosen folder or file after Ok.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog() => ShowDialog((Window)null);

        public CommonFileDialogResult ShowDialog(Window owner)
        {
            if (IsFolderPicker)
            {
                using (var dlg = new System.Windows.Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? "" })
                {
                    var handle = owner == null ? null : new WindowHandle(new WindowInteropHelper(owner).Handle);
                    if (dlg.ShowDialog(handle) != System.Windows.Forms.DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dlg.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }
            var open = new Microsoft.Win32.OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory ?? "" };
            if (open.ShowDialog(owner) != true)
                return CommonFileDialogResult.Cancel;
            FileName = open.FileName;
            return CommonFileDialogResult.Ok;
        }

        public void Dispose() { }

        class WindowHandle : System.Windows.Forms.IWin32Window
        {
            public WindowHandle(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }
}
