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
	public partial class V3GainsControl : UserControl
	{

		public V3GainsControl()
		{
			InitializeComponent();
		}


	}
}
