using System.Windows.Forms;
using Brideno.Registration;
using BrineNor;

namespace Registration3
{
    /// <summary>
    /// The main form's quick curve editor: BrineNor's FastCurvesEditorWindow over a copy of the
    /// planshet, shown modally; OK in the window gives DialogResult.OK.
    /// </summary>
    public class FastCurvesEditorDlg
    {
        private readonly FastCurvesEditorWindow window;

        public FastCurvesEditorDlg(Planshet planshet)
        {
            window = new FastCurvesEditorWindow(planshet);
        }

        public Planshet Planshet => window.Planshet;

        public DialogResult ShowDialog() => window.ShowDialog() == true ? DialogResult.OK : DialogResult.Cancel;
    }
}
