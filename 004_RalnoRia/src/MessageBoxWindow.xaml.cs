/*
 * A modal message box whose icon is a resource picked by the enum name and whose buttons are
 * hidden per call. Question shows Yes and No, plus Cancel on request, and returns the dialog
 * result. The Message family shows only OK. Every static helper funnels into Message or Question,
 * passing a null owner or the owner's title when those arguments are left out.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalnoRia
{
	/// <summary>
	/// MessageBoxWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MessageBoxWindow : Window
	{
		public enum IconImage
		{
			Info,
			Warning,
			Question,
			Error
		}

		public void SetImage(IconImage icon)
		{
			// For example, Error looks up Image_Error; when no such resource is found, the image
			// source becomes null.
			Image.Source = this.TryFindResource("Image_"+icon) as ImageSource;
		}

		public static bool? Question(Window owner, string msg, string title, IconImage icon = IconImage.Question, bool isCancelVisible = false)
		{
			var win = new MessageBoxWindow() { Owner = owner, Title = title };
			win.SetImage(icon);

			win.TextTextBlock.Text = msg;
			// OK is hidden, so it keeps its layout space, while Cancel is collapsed, so it takes
			// no space when not offered.
			win.OkButton.Visibility = Visibility.Hidden;
			win.CancelButton.Visibility = isCancelVisible ? Visibility.Visible : Visibility.Collapsed;
			var ret = win.ShowDialog();
			// Cancel also sets DialogResult to false, so Canceled is what tells it apart from No;
			// null is returned only when Cancel was offered.
			if (isCancelVisible && win.Canceled)
			{
				return null;
			}
			return ret;
		}

		public static void Message(Window owner, string msg, string title, IconImage icon = IconImage.Info)
		{
			var win = new MessageBoxWindow(){Owner = owner, Title = title};
			win.SetImage(icon);

			win.TextTextBlock.Text = msg;
			win.YesButton.Visibility = Visibility.Hidden;
			win.NoButton.Visibility = Visibility.Hidden;
			win.OkButton.Focus();
			win.ShowDialog();
		}

		public static void InfoMessage(Window owner, string msg)
		{
			// owner must not be null here, because its Title is read.
			Message(owner, msg, owner.Title, IconImage.Info);
		}

		public static void InfoMessage(Window owner, string msg, string title)
		{
			Message(owner, msg, title, IconImage.Info);
		}

		public static void InfoMessage(string msg, string title)
		{
			Message(null, msg, title, IconImage.Info);
		}

		public static bool? Question(string msg, string title, IconImage icon = IconImage.Question, bool isCancelVisible = false)
		{
			return Question(null, msg, title, icon, isCancelVisible);
		}

		public static void Message(string msg, string title)
		{
			Message(null, msg, title, IconImage.Info);
		}

		public static void WarningMessage(Window owner, string msg, string title)
		{
			Message(owner, msg, title, IconImage.Warning);
		}

		public static void WarningMessage(string msg, string title)
		{
			Message(null, msg, title, IconImage.Warning);
		}

		public static void ErrorMessage(Window owner, string msg, string title)
		{
			Message(owner, msg, title, IconImage.Error);
		}

		public static void ErrorMessage(string msg, string title)
		{
			Message(null, msg, title, IconImage.Error);
		}

		public static void WarningMessage(Window owner, string msg)
		{
			Message(owner, msg, owner.Title, IconImage.Warning);
		}

		public static void ErrorMessage(Window owner, string msg)
		{
			Message(owner, msg, owner.Title, IconImage.Error);
		}

		public MessageBoxWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// OK closes without setting DialogResult; Message ignores the result.
		/// </summary>
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void YesButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void NoButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		public bool Canceled { get; set; }

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Canceled = true;
			DialogResult = false;
			Close();
		}

	}
}
