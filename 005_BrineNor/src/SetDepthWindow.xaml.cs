/*
 * A depth entry dialog that remembers its last depth and its "by mm" choice between uses through
 * UserSettings. Both are read in the constructor and written only when OK is pressed.
 */
using Brideno;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для SetDepthWindow.xaml
    /// </summary>
    public partial class SetDepthWindow : Window
    {
        public SetDepthWindow()
        {
            InitializeComponent();

            // The "as bool?" cast gives null when nothing is stored or the stored value is not a
            // bool, and ByMM then keeps its default of false.
            var save = UserSettings.Get("SetDepthWindow_MM") as bool?;
            if(save != null)
            {
                ByMM = save.Value;
            }

            var val = UserSettings.Get(SaveValueContext);

            // A missing value or one of any other type falls back to a depth of 0.
            if (val is decimal)
            {
                Depth = (decimal)val;
            }
            else
            {
                Depth = 0;
            }

            // The properties are filled in before DataContext is set, because they raise no change
            // notification.
            this.DataContext = this;
        }

        private string SaveValueContext
        {
            get
            {
                return "SetDepthWindow_LastDepth";
            }
        }

        public bool ByMM { get; set; }

        public decimal Depth { get; set; }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            UserSettings.Set("SetDepthWindow_MM", ByMM);
            // Saving happens only on OK, so a cancelled dialog leaves the stored values unchanged.
            UserSettings.Set(SaveValueContext, Depth);

            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DepthDecimalUpDown.Focus();
        }
    }
}
