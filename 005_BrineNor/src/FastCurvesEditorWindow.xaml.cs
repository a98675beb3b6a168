/*
 * Shows a Planshet's line curves in a list bound to the window itself. The "Тип источника" column
 * is removed when no curve has HasIstRefer set, and the OK and Cancel commands close the dialog
 * with true or false.
 */
using Brideno;
using Brideno.Registration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для FastCurvesEditorWindow.xaml
    /// </summary>
    public partial class FastCurvesEditorWindow : Window
    {
        public FastCurvesEditorWindow(Planshet planshet)
        {
            InitializeComponent();
            this.Planshet = planshet;

            bool hasIstRefers = planshet.LineCurves.Any(c => c.HasIstRefer);
            GridView? grid = CurvesListView.View as GridView;
            if (grid != null)
            {
                // The column is found by its header text, so a different header in XAML makes the
                // lookup return null and the column stays visible.
                GridViewColumn? sourceTypeCol = grid.Columns.FirstOrDefault(c => (string)c.Header == "Тип источника");
                if (!hasIstRefers && sourceTypeCol != null)
                {
                    grid.Columns.Remove(sourceTypeCol);
                }
            }
            this.DataContext = this;
        }

        /// <summary>
        /// Each read of the property builds a new command instance.
        /// </summary>
        public WindowCommand OkCmd => new WindowCommand
            (() => DialogResult = true);

        public WindowCommand CancelCmd => new WindowCommand
            (() => DialogResult = false);

        public Planshet Planshet { get; }
    }
}
