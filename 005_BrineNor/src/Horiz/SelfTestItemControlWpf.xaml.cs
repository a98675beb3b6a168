/*
 * Shows one self-test entry: its node and description, a progress bar while the test runs, then a
 * green or red result text. The cancel button appears only when the entry supports canceling.
 */
using Brideno.Registrators.Horiz;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrineNor.Horiz
{
    public partial class SelfTestItemControlWpf : UserControl, ISelfTextItemControl
    {
        HorizSelfTestEntry HorizSelfTestEntry;

        public SelfTestItemControlWpf(HorizSelfTestEntry t)
        {
            InitializeComponent();
            TestName_label.Text = t.Node + ": " + t.Desc;
            Result_label.Text = "";
            HorizSelfTestEntry = t;
            Cancel_button.Visibility = t.CancelingSupported?Visibility.Visible:Visibility.Collapsed;
        }
        public void SetProgress(int p)
        {
            // Values below zero or above the bar's maximum are ignored, so the previous value
            // stays shown.
            if (p >= 0 && p <= progressBar1.Maximum)
            {
                progressBar1.Value = p;
            }
        }

        public void SetRes(string res, bool ok)
        {
            progressBar1.Visibility = Visibility.Collapsed;
            Result_label.Visibility = Visibility.Visible;
            var color = ok ? Colors.Green : Colors.Red;
            Result_label.Foreground = new SolidColorBrush(color);
            Result_label.Text = res;
            // Hidden, unlike Collapsed, keeps the button's layout space.
            Cancel_button.Visibility = Visibility.Hidden;
        }

        private void Cancel_button_Click(object sender, RoutedEventArgs e)
        {
           
            HorizSelfTestEntry?.Cancel();
            // Disabling the button stops further clicks from calling Cancel again.
            Cancel_button.IsEnabled = false;

        }
    }
}
