/*
 * A WPF indicator that binds to its own properties: SetAnsAstatus and Tick set AnsOK and
 * TickStatus, and each setter raises PropertyChanged so the XAML updates.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins.IndicatorInerface
{
	/// <summary>
	/// Interaction logic for IndicatorInerfaceControl.xaml
	/// </summary>
	public partial class IndicatorInerfaceControlWpf : UserControl, IIndicatorInerfaceControl, INotifyPropertyChanged
	{
		private bool _AnsOK;
		private bool _TickStatus;

		public IndicatorInerfaceControlWpf()
		{
			InitializeComponent();
			// Binding to itself lets the XAML refer to AnsOK and TickStatus directly.
			DataContext = this;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		//Генерит событие что проперти изменился
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public bool AnsOK
		{
			get
			{
				return _AnsOK;
			}
			set
			{
				_AnsOK = value;
				// The event is raised even when the value is unchanged, so every Tick call
				// notifies the bindings.
				OnPropertyChanged("AnsOK");
			}
		}

		public bool TickStatus
		{
			get
			{
				return _TickStatus;
			}
			set
			{
				_TickStatus = value;
				OnPropertyChanged("TickStatus");
			}
		}

		public void SetAnsAstatus(bool ans)
		{
			AnsOK = ans;
		}
		public void Tick(bool tick)
		{
			TickStatus = tick;
		}
	}
}
