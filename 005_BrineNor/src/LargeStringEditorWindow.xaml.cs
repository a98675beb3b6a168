/*
 * Edits a string property in a modal WPF dialog: SetPropertyGridValue loads the text, ShowDialog
 * runs the window until OK or Cancel sets DialogResult, and GetPropertyGridValue reads the edited
 * text back.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
	/// <summary>
	/// Interaction logic for LargeStringEditorWindow.xaml
	/// </summary>
	public partial class LargeStringEditorWindow : Window, IPropertyGridEditorWindow
	{
		public LargeStringEditorWindow()
		{
			InitializeComponent();
		}

		public object GetPropertyGridValue()
		{
			return TextBox.Text;
		}

		public Task SetPropertyGridValue(object value)
		{
			// Values that are not strings leave the text box unchanged.
			if (value is string)
			{
				TextBox.Text = (string)value;
			}

			return Task.CompletedTask;
		}

		Nullable<bool> IPropertyGridEditorWindow.ShowDialog()
		{
			return base.ShowDialog();
		}

		Window IPropertyGridEditorWindow.Owner
		{
			get { return  this.Owner; }
			set { this.Owner = value; }
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window, so ShowDialog returns true.
			DialogResult = true;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		/// <summary>
		/// Builds a one-line preview, e.g. "abc\ndef" gives "abc ...".
		/// </summary>
		public string GetValueText(object value)
		{
			if (value is string)
			{
				string displayString = value.ToString();
				int newlineIndex = displayString.IndexOf("\n");
				bool foundNewline = false;
				if (newlineIndex >= 0)
				{
					displayString = displayString.Substring(0, newlineIndex);
					foundNewline = true;
				}
				if (displayString.Length > 64)
				{
					displayString = displayString.Substring(0, 64);
					// The flag marks any truncation, so a 70-character line becomes 64 characters
					// plus " ...".
					foundNewline = true;
				}

				if (foundNewline)
				{
					displayString += " ...";
				}

				return displayString;
			}

			// Null and non-string values preview as empty.
			return "";
		}
	}
}
