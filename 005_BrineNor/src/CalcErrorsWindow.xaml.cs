/*
 * Shows a list of curve error items that XAML binds to through the window itself.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Brideno;
namespace BrineNor
{
    /// <summary>
    /// Interaction logic for CalcErrorsWindow.xaml
    /// </summary>
    public partial class CalcErrorsWindow : Window
    {
        public CalcErrorsWindow(List<CurveErrorItem> errorItems)
        {
            InitializeComponent();
            ErrorItems = errorItems;
            this.DataContext = this;
        }

        /// <summary>
        /// The list is set only by the constructor.
        /// </summary>
        public List<CurveErrorItem> ErrorItems { get; private set; }
    }
}
