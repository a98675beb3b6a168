/*
 * Shows three acoustic cursor toggles that are bound to the window's own properties. Their values
 * are loaded from user settings when the window is constructed and written back when it closes.
 */
using Brideno;
using System.Windows;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for AcousticHelpWindow.xaml
    /// </summary>
    public partial class AcousticHelpWindow : Window
    {
        public AcousticHelpWindow()
        {
            InitializeComponent();
			AcousticCursorAK = UserSettings.GetBool("AcousticCursorAKName", true);
			AcousticCursorT = UserSettings.GetBool("AcousticCursorTName", true);
			AcousticCursorAP = UserSettings.GetBool("AcousticCursorAPName", false);
			// DataContext is set only after the three values are loaded, so the bindings read the
			// stored values. The properties raise no change notification, so later changes made in
			// code would not reach the view.
			this.DataContext = this;
        }

        public bool AcousticCursorAK { get; set; }
        public bool AcousticCursorT { get; set; }
        public bool AcousticCursorAP { get; set; }

        /// <summary>
        /// The values are saved on every close, whatever the reason, because the handler neither
        /// inspects nor cancels e.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UserSettings.Set("AcousticCursorAKName", AcousticCursorAK);
            UserSettings.Set("AcousticCursorTName", AcousticCursorT);
            UserSettings.Set("AcousticCursorAPName", AcousticCursorAP);
        }
    }
}
