/*
 * Shows a notification window near the bottom-right corner of MainForm without taking focus from
 * it. The window is created on first use and created again after it has been disposed. Win32 calls
 * display it topmost without activation. MainForm must be set before ShowMessage is called.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;

namespace Brideno.Registration
{
    public class NotifyProc
    {
        [DllImport("User32")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        private const Int32 SW_SHOWNOACTIVATE = 4;
        private const Int32 HWND_TOPMOST = -1;
        private const UInt32 SWP_NOACTIVATE = 0x10;

        [DllImport("User32")]
        private static extern bool SetWindowPos(Int32 hWnd, Int32 hWndInsertAfter, Int32 X, Int32 Y, Int32 cx, Int32 cy, UInt32 uFlags);

        public static void ShowNotFocused(Form f)
        {
            // SW_SHOWNOACTIVATE shows the window while the active window keeps the focus.
            ShowWindow(f.Handle, SW_SHOWNOACTIVATE);
            // HWND_TOPMOST keeps the form above other windows. Passing its current bounds with
            // SWP_NOACTIVATE leaves its size and position unchanged.
            SetWindowPos(f.Handle.ToInt32(), HWND_TOPMOST, f.Left, f.Top, f.Width, f.Height, SWP_NOACTIVATE);
        }

        public Form MainForm { get; set; }

        private Dialogs.Registration.NotifyForm NotifyForm;
        public void ShowMessage(string title, string msg, Icon icon, int time)
        {

            if (NotifyForm == null || NotifyForm.IsDisposed)
            {
                NotifyForm = new Dialogs.Registration.NotifyForm();
            }
            NotifyForm.Icon = icon;
            NotifyForm.SetText(title, msg, icon, time);
            // Places the form 10 pixels inside the main form's bottom and right edges.
            NotifyForm.Top = MainForm.Bottom - NotifyForm.Height - 10;
            NotifyForm.Left = MainForm.Right - NotifyForm.Width - 10;
            ShowNotFocused(NotifyForm);
        } 
    }
}
