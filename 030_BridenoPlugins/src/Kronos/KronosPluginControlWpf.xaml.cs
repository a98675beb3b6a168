/*
 * A WPF Kronos panel that forwards button clicks and the frame, mode and turn-off calls to its
 * KronosPluginControlModel, which is also the binding source.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins.Kronos
{
	/// <summary>
	/// Interaction logic for KronosPluginControl.xaml
	/// </summary>
	public partial class KronosPluginControlWpf : UserControl, IKronosPluginControl
	{
		public KronosPluginControlModel Model { get; set; } = new KronosPluginControlModel();

		public KronosPluginControlWpf()
		{
			InitializeComponent();
			// DataContext is set once, so assigning a new Model later does not rebind the XAML.
			DataContext = Model;
		}

		public decimal ZK_Const
		{
			get
			{
				return Model.ZK_Const;
			}
		}

		public bool IsDisposed
		{
			get
			{
				// Reports disposed whenever the control is not loaded, including before its first
				// load.
				return !this.IsLoaded;
			}
		}

		async void OpenButton_Click(object sender, RoutedEventArgs e)
		{
			await Model.SKU_Open_button_Click();
		}

		async void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			await Model.SKU_Close_button_Click();
		}

		void OffButton_Click(object sender, RoutedEventArgs e)
		{
			Model.SKU_Stop_button_Click();
		}

		public void SetFrame(KronosFrame f)
		{
			Model.SetFrame(f);
		}

		public void SetMode(KronosPluginMode mode)
		{
			Model.SetMode(mode);
		}

		public void TurnOff()
		{
			Model.TurnOff();
		}
	}
}
