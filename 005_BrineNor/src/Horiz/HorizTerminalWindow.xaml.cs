/*
 * Provides a one-shot command terminal. It sends the text typed into a box to a connected
 * registrator, waits a fixed second, then appends whatever reply string can be read.
 */
using Brideno;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Interaction logic for HorizTerminalWindow.xaml
    /// </summary>
    public partial class HorizTerminalWindow : Window
    {
        HorizRegistrator Horiz;
        public HorizTerminalWindow(HorizRegistrator h)
        {
            InitializeComponent();
            Horiz = h;
        }

        /// <summary>
        /// Clicks are ignored unless the registrator exists and reports RegConnected. The button
        /// stays disabled until the reply is read.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Horiz != null && Horiz.RegConnected)
            {
                try
                {
                    Send_button.IsEnabled = false;
                    Ans_textBox.Text = "CMD: " + Cmd_textBox.Text + "\r\n";
                    Horiz.SendStringToReg(Cmd_textBox.Text);
                    // The reply is read once, after 1000 ms, so anything arriving later is not
                    // shown.
                    await Task.Delay(1000);
                    Ans_textBox.Text += Horiz.ReadStringFromReg();
                }
                finally
                {
                    Send_button.IsEnabled = true;
                }
            }
        }
    }
}
