/*
 * Shows the state of one KaskadOpenClose module and sends it open, close and cancel commands. The
 * owner pushes lever state, motor state, the kz flag and an error flag through SetSate, which sets
 * labels and button states. Button clicks forward to DoOpen, DoClose or DoCancel and set the
 * cancel button at once. Finish turns cancel off.
 */
using System;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public partial class KaskadOpenCloseControl : UserControl
    {
        public KaskadOpenClose KaskadOpenClose;
        /// <summary>
        /// When true, the next SetSate call changes nothing and clears the flag, so only one update
        /// is skipped.
        /// </summary>
        bool skipState;

        public KaskadOpenCloseControl(KaskadOpenClose kaskadOpenClose)
        {
            InitializeComponent();
            KaskadOpenClose = kaskadOpenClose;
            Tag = kaskadOpenClose.ModuleName;
        }

        public void SetSate(KaskadLevState levState, KaskadMotorState motorState, bool kz, bool err)
        {
            if (skipState)
            {
                skipState = (false);
                return;
            }

            // An error resets both state labels and disables every button, then returns before any
            // other update.
            if (err)
            {
                lblKz.Visible = (false);
                lblLevState.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
                lblMotorState.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
                btnOpen.Enabled = btnClose.Enabled = btnCancel.Enabled = (false);
                lblError.Visible = (true);
                return;
            }

            lblError.Visible = (false);

            // Each button stays enabled unless the lever is at, or moving to, that target. For
            // example, a Closing lever still allows Open.
            btnOpen.Enabled = (levState != KaskadLevState.Open && levState != KaskadLevState.Opening);
            btnClose.Enabled = (levState != KaskadLevState.Close && levState != KaskadLevState.Closing);

            string levText;
            levText = EnumTypeConverter.GetEnumName(levState);
            lblLevState.Text = (levText);

            lblKz.Visible = (kz);

            if (motorState != KaskadMotorState.X)
                lblMotorState.Text = (EnumTypeConverter.GetEnumName(motorState));
            else
                lblMotorCaption.Visible = lblMotorState.Visible = (false);

            // Cancel is enabled only while the motor is neither OFF nor X.
            btnCancel.Enabled = (motorState != KaskadMotorState.OFF && motorState != KaskadMotorState.X);
        }

        public void Finish()
        {
            btnCancel.Enabled = (false);
        }

        void btnOpen_Click(object sender, EventArgs e)
        {
            KaskadOpenClose.DoOpen();
            // Cancel is enabled right away, without waiting for the next SetSate.
            btnCancel.Enabled = true;
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            KaskadOpenClose.DoClose();
            btnCancel.Enabled = (true);
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            KaskadOpenClose.DoCancel();
            btnCancel.Enabled = (false);
        }
    }
}
