using System.Windows;
using Brideno.Registrators;

namespace BrineNor
{
    /// <summary>
    /// Window of the device's power supply: holds a PSUControllerControl (MainWindowHelper opens it
    /// for Registrator.Current.PSUController).
    /// </summary>
    public partial class PSUControllerWindow : Window
    {
        public PSUControllerWindow(PSUController psu)
        {
            InitializeComponent();
            Content = new PSUControllerControl(psu);
        }
    }
}
