/*
 * Declares three routed UI commands for cloud features and binds them to MainReg3Window at class
 * level, so every instance of that window handles them. The labels pass through Loc with an
 * English and a Russian text. Each handler only delegates to GeoClientHost or MainWindowHelper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Brideno;
using Registration3;

namespace BrineNor
{
	/// <summary>
	/// Ввод/вывод CloudCommands
	/// </summary>
	public class CloudCommands : CommandsBase
	{

		public static RoutedUICommand CloudStatus { get; set; } = new RoutedUICommand("Connection status".Loc("Состояние подключения", null), " CloudStatus", typeof(MainReg3Window));
		public static RoutedUICommand IntervalsUpload { get; set; } = new RoutedUICommand("Intervals Upload".Loc("Выгрузка материалов", null), " IntervalsUpload", typeof(MainReg3Window));
		public static RoutedUICommand ChatWindow { get; set; } = new RoutedUICommand("Chat Window".Loc("Сообщения", null), " ChatWindow", typeof(MainReg3Window));

		/// <summary>
		/// The bindings exist only once this static constructor has run, which happens on the first
		/// access to a CloudCommands member.
		/// </summary>
		static CloudCommands()
		{
			//÷÷÷÷÷÷÷÷÷÷÷ CloudStatus÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(CloudStatus, (s, e) => { GeoClientHost.ShowConnectionStatusWindow(); }));
	//÷÷÷÷÷÷÷÷÷÷÷ IntervalsUpload÷÷÷÷÷÷÷÷÷÷÷
	CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(IntervalsUpload, (s, e) => { MainWindowHelper.CloudIntervalsUpload(); }));
			//÷÷÷÷÷÷÷÷÷÷÷ ChatWindow÷÷÷÷÷÷÷÷÷÷÷
			CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ChatWindow, (s, e) => { GeoClientHost.ShowChatWindow(); }));
		}
	}
}
