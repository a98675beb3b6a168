/*
 * Shows a Planshet in a PropertyGrid for editing and lets the caller apply it, save it or close
 * with a result. The grid's selected object is the only reference the form keeps: CurrentPlanshet
 * reads it back, each grid edit marks it changed, and the planshet's NeedRefresh event repaints
 * the grid. Apply hands the planshet to RenderPlanshet subscribers without closing the form. When
 * the form closes with unsaved edits, the answer to the save prompt becomes the dialog result.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using System;
using System.Resources;
using System.Windows.Forms;

namespace Registration3
{
    public partial class PlanshEditor_Form : Form
    {
        public event EventHandler<RenderPlanshEventArgs> RenderPlanshet;

        public PlanshEditor_Form(Planshet planshet)
        {
            InitializeComponent();
            planshet.PrepareForBrowsing();
            propertyGrid.SelectedObject = planshet;
            planshet.NeedRefresh += OnRefresh;
        }

        private void OnRefresh(object sender, EventArgs e)
        {
            propertyGrid.Refresh();
        }

        public Planshet CurrentPlanshet
        {
            get
            {
                return propertyGrid.SelectedObject as Planshet;
            }
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SaveAs_button_Click(object sender, EventArgs e)
        {
            UIUtils.SaveAs(CurrentPlanshet);
        }

        private void Apply_button_Click(object sender, EventArgs e)
        {
            // The form stays open, so the planshet can be edited and applied again.
            RenderPlanshet(this, new RenderPlanshEventArgs(CurrentPlanshet));
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Set on every grid edit, so the closing prompt knows there is something to keep.
            CurrentPlanshet.Changed = true;
        }

        private void SaveConstants_button_Click(object sender, EventArgs e)
        {
            CurrentPlanshet.SaveConstants();
        }

        private void ConstsManager_button_Click(object sender, EventArgs e)
        {
            ConstantManager f = new ConstantManager(CurrentPlanshet);
            f.ShowDialog();
        }

        private void PlanshEditor_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK closes without asking, because OK_button sets the result before Close. Any other
            // close with changes asks, and Yes turns that close into OK so the caller keeps the
            // edits.
            if (CurrentPlanshet.Changed && DialogResult != DialogResult.OK)
            {
                var res = MessageBox.Show("Save changes?".Loc("Сохранить изменения?", "Dəyişiliklər saxlanılsın?"), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (res== DialogResult.Yes)
                DialogResult = DialogResult.OK;
                else
                DialogResult = DialogResult.Cancel;
            }
        }
    }
}
