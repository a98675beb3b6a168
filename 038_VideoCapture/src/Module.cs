/*
 * Declares the native functions the VideoCapture class calls: listing capture drivers and creating
 * capture windows from avicap32.dll, and checking windows and sending messages from user32.dll.
 * The ANSI variants take strings as sbyte pointers, and window handles are typed as pointers to
 * the HWND__ struct.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.SymbolStore;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.ComponentModel.Com2Interop;
using System.Windows.Forms.Design;
using VideoCapture;

static class Module
{
    // Methods
    [DllImport("avicap32.dll"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int capGetDriverDescriptionA(uint wDriverIndex, sbyte* lpszName, int cbName, sbyte* lpszVer, int cbVer);
    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the runtime security stack walk on each call to these
    /// functions.
    /// </summary>
    [DllImport("user32.dll"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SendMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam);
    [DllImport("user32.dll"), SuppressUnmanagedCodeSecurity]
    public static extern  unsafe int IsWindow(HWND__* hWnd);
    [DllImport("avicap32.dll"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* capCreateCaptureWindowA(sbyte* lpszWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, HWND__* hwndParent, int nID);
}

/// <summary>
/// Opaque window handle type of the native declarations.
/// </summary>
public struct HWND__
{
    public int unused;
}
