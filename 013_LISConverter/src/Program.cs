/*
 * Starts the Windows Forms app and routes UI-thread exceptions to a handler built on the shared
 * settings. Any exception escaping startup or the run loop is logged with a timestamp in the
 * persisted Errors list, shown, and ends the app.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using System.Runtime.InteropServices;
using System.Security.Principal;

using Brideno;

namespace LISConverter
{
	internal static class Program
	{
		[DllImport(@"Bin\Win32.dll", CharSet = CharSet.Auto)]
		public static extern Boolean VerifyHasp();

		/// <summary>
		/// Главная точка входа для приложения.
		/// </summary>
		[STAThread]
		static void Main()
		{
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				CustomExceptionHandler eh = new CustomExceptionHandler(Settings.Instance);
				Application.ThreadException += new ThreadExceptionEventHandler(eh.OnThreadException);
				
				Application.Run(new Main_Form());
				
			}
			catch (Exception e)
			{
				string message = e.Message;
				if(e.InnerException != null)
					message += "\r\n" + e.InnerException.Message;


				// Only the outer message is shown; the inner one goes to the log alone.
				string mb_message = e.Message + "\r\nПриложение будет закрыто.";
				// Settings.Instance fills in a null Errors list before returning, so this Add
				// cannot hit null.
				Settings.Instance.Errors.Add(
					DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ":" + "\r\n" +
					message);
				Settings.Instance.Save();

				MessageBox.Show(mb_message, @"LIS Converter", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Application.Exit();
			}
		}
	}
}
