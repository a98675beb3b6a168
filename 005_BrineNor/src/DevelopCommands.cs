/*
 * Declares developer commands for building an update, adding the current planshet to the update
 * folder, comparing settings and searching settings. The static constructor binds them at class
 * level to MainReg3Window, with Ctrl+U for MakeUpdate and Ctrl+Alt+U for PltToUpdate. The handlers
 * read the shared Registration.Planshet and Registration.PriborCfg at the moment they run.
 */
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using Brideno;
using Brideno.Dialogs;
using Brideno.Standard;
using BrineNor;
using BrineNor.Windows;
using RalnoRia;

namespace BrineNor
{
	/// <summary>
	/// Ввод/вывод DevelopCommands
	/// </summary>
	public class DevelopCommands : CommandsBase
	{


		public static RoutedUICommand MakeUpdate { get; set; } = new RoutedUICommand("Сделать Update", "MakeUpdate", typeof(MainReg3Window), GetInputGesture(Key.U, ModifierKeys.Control));
		public static RoutedUICommand PltToUpdate { get; set; } = new RoutedUICommand("Добавить планшет в Update", "PltToUpdate", typeof(MainReg3Window), GetInputGesture(Key.U, ModifierKeys.Alt | ModifierKeys.Control));
		public static RoutedUICommand SettingsCompare { get; set; } = new RoutedUICommand("Сравнение настроек", "SettingsCompare", typeof(MainReg3Window));
		public static RoutedUICommand SearchSettings { get; set; } = new RoutedUICommand("Поиск настроек", "SearchSettings", typeof(MainReg3Window));

		/// <summary>
		/// As with other static constructors, the bindings are registered only when this class is
		/// first touched.
		/// </summary>
		static DevelopCommands()
		{
			//÷÷÷÷÷÷÷÷÷÷÷ MakeUpdate÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(MakeUpdate, ExecuteMakeUpdate));
			//÷÷÷÷÷÷÷÷÷÷÷ PltToUpdate÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(PltToUpdate, ExecutePltToUpdate));
			//÷÷÷÷÷÷÷÷÷÷÷ SettingsCompare÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SettingsCompare, ExecuteSettingsCompare));
			//÷÷÷÷÷÷÷÷÷÷÷ SearchSettings÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SearchSettings, ExecuteSearchSettings));
		}

		private static void ExecuteSearchSettings(object sender, ExecutedRoutedEventArgs e)
		{
			new FindSettingsWindow().ShowDialogGetOwner();
		}



		/// <summary>
		/// The handler is async void to fit the event signature, so the command returns to the
		/// dispatcher while MakeUpdate is still running.
		/// </summary>
		private static async void ExecuteMakeUpdate(object sender, ExecutedRoutedEventArgs e)
		{
			await Brideno.Standard.Export.MakeUpdate();
		}



		private static void ExecutePltToUpdate(object sender, ExecutedRoutedEventArgs e)
		{
			// The folder sits two directory levels above RegPaths.App; if App were
			// "C:\X\Reg\app.exe", upd_dir would be "C:\X\Registration31_update".
			string upd_dir = Path.GetDirectoryName(Path.GetDirectoryName(RegPaths.App)) + "\\Registration31_update";
			Brideno.Standard.Export.ExportPlanshet(Registration.Planshet.FileName, upd_dir, false, true, false);
			// Horizontal device settings are exported to the same folder only when the planshet
			// has them.
			if (Registration.Planshet.HorizDeviceSettings != null)
			{
				HorizRegistrator.ExportHorizSettings(upd_dir);
			}
		}

		private static void ExecuteSettingsCompare(object sender, ExecutedRoutedEventArgs e)
		{
			// The form is shown modeless, unlike the search dialog, and receives the planshet and
			// config that are current when it opens.
			SettingsCompareForm f = new SettingsCompareForm(Registration.Planshet, Registration.PriborCfg);
			f.Show();
		}

	}
}
