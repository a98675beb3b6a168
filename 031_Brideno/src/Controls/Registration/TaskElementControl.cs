/*
 * Shows one research method as a row with an open button, a check mark visible only once the
 * method is complete, and its task text, which turns green when complete; pressing the button
 * raises LoadPlt for the owner to act on.
 */
using Brideno.Registration;
using System;

using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public partial class TaskElementControl : UserControl
    {
        public TaskElementControl(ResearchMethod m)
        {
            InitializeComponent();
            this.ResearchMethod = m;
            this.OK_label.Visible = m.Complited;
            this.Status_label.Text = m.GetTaskString();
            if (m.Complited)
            {
                this.Status_label.ForeColor = System.Drawing.Color.Green;
            }
        }

        public ResearchMethod ResearchMethod { get; set; }


        private void OK_label_Click(object sender, EventArgs e)
        {

        }

        public event EventHandler<EventArgs> LoadPlt;

        private void Open_button_Click(object sender, EventArgs e)
        {
            // Without a subscriber the click does nothing.
            if (LoadPlt != null)
                LoadPlt.Invoke(this, EventArgs.Empty);
        }
    }
}
