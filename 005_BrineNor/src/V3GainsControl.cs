using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Brideno;

namespace BrineNor
{
	/// <summary>
	/// Логика взаимодействия для V3GainsControl.xaml
	/// </summary>
	public class V3GainsControl : UserControl, IComponentConnector
	{
		private bool _contentLoaded;

		public V3GainsControl()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
				return;
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/BrineNor;component/controls/v3gainscontrol.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}
	}
}
