/*
 * Extends RichTextBox with a static and an instance member that take a PrintPageEventArgs. It also
 * holds private copies of the Win32 character-range, rectangle and format-range structures and a
 * USER32 SendMessage import. As shown, Print returns 0.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno
{
	public class RichTextBoxPrintCtrl : RichTextBox
	{
		private struct CHARRANGE
		{
			public int cpMin;
			public int cpMax;
		}

		private struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		/// <summary>
		/// Field order must match the native FORMATRANGE layout, because a C# struct is marshalled
		/// sequentially in declaration order.
		/// </summary>
		private struct FORMATRANGE
		{
			public IntPtr hdc;
			public IntPtr hdcTarget;
			public RichTextBoxPrintCtrl.RECT rc;
			public RichTextBoxPrintCtrl.RECT rcPage;
			public RichTextBoxPrintCtrl.CHARRANGE chrg;
		}

		[DllImport("USER32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void PrintRtfContent(string rtf, PrintPageEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Print(PrintPageEventArgs e)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RichTextBoxPrintCtrl()
		{
		}
	}
}
