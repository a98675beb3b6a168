/*
 * Standalone entry point. It runs a KSP_GK CalibrationForm built on a KSP_GK Plugin, with
 * PreventClosing set to false.
 */
using System;
using System.Windows.Forms;

namespace ZendaRo.CO73
{
	static class Program
	{
		/// <summary>
		/// Главная точка входа для приложения.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );
			ZendaRo.KSP_GK.CalibrationForm fr = new ZendaRo.KSP_GK.CalibrationForm( new ZendaRo.KSP_GK.Plugin() );
			fr.PreventClosing = false;
			Application.Run( fr );
		}
	}
}
