/*
 * A user control that re-raises its button click, its check box change and its own double-click as
 * parameterless events, with itself as sender. All handling is left to the owner, which can also
 * read and set the public button and check box directly.
 */
using System;
using System.Windows.Forms;

namespace ZendeRel
{
    public partial class AK_Correct_Control : UserControl
    {
        public AK_Correct_Control()
        {
            InitializeComponent();
        }

        private void Correct_button_Click(object sender, EventArgs e)
        {
            CorrectPressed?.Invoke(this, EventArgs.Empty);
        }

        private void Correction_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            CorrectionOnOffChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> CorrectPressed;

        public event EventHandler<EventArgs> CorrectionOnOffChanged;

        public event EventHandler<EventArgs> DoubleClicked;

        private void AK_Correct_Control_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DoubleClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
