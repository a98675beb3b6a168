/*
 * A WPF side panel that binds to the model it is given; its test button awaits the model's click
 * handler.
 */
using System.Windows;
using System.Windows.Controls;


namespace Brideno.Plugins.Example
{
	public partial class ExampleSidePanelControl : UserControl
	{
		public ExamplePluginDataModel Model { get; }

		public ExampleSidePanelControl(ExamplePluginDataModel model)
		{
			InitializeComponent();
			Model = model;
			DataContext = Model;
		}

		private async void TestButton_Click(object sender, RoutedEventArgs e)
		{
			await Model.OnTestButtonClick();
		}
	}
}
