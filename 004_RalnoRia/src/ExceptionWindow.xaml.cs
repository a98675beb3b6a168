/*
 * Shows an exception in a modal dialog with an error icon. The summary line joins the caller's
 * text and the exception message. The full text of the exception and each inner one stays hidden
 * until the link is clicked, which also reveals a button that copies that text to the clipboard.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalnoRia
{
	/// <summary>
	/// ExceptionWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class ExceptionWindow : Window
	{
		public ExceptionWindow()
		{
			InitializeComponent();
		}

		public ExceptionWindow(Exception ex, string mainText)
		{
			InitializeComponent();

			Image.Source = this.TryFindResource("Image_"+MessageBoxWindow.IconImage.Error) as ImageSource;
			MessageTextBlock.Text = mainText + ":" + "\r\n" + ex.Message;

			Exception_TextBox.Text = GetExceptionText(ex);
		}

		public static void ShowExceptionWindow(Window owner, string title, string mainText, System.Exception ex)
		{
			var win = new ExceptionWindow(ex, mainText);
			win.Title = title;
			win.Owner = owner;
			win.ShowDialog();
		}

		private string GetExceptionText(Exception ex)
		{
			var sb = new StringBuilder();
			// Walks the InnerException chain from the outermost exception inward, putting an
			// "Inner exception:" header before every entry after the first; a null ex gives an
			// empty string.
			while (ex != null)
			{
				if (sb.Length > 0)
				{
					sb.AppendLine();
					sb.AppendLine("Inner exception:");
				}
				sb.AppendLine(ex.ToString());
				ex = ex.InnerException;
			}
			return sb.ToString();
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			Hyperlink_TextBlock.Visibility = Visibility.Hidden;

			Buffer_Button.Visibility = Exception_ScrollViewer.Visibility = Visibility.Visible;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Buffer_Button_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(Exception_TextBox.Text);
		}
	}
}
