/*
 * Declares a Windows Forms dialog's fields: two value controls for depth and difference, an info
 * label, a text input, an OK button, a timer, a background worker, a status label and a string
 * remote value.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    public class RemoteDepthForm : Form
    {
        private string remoteValue;

        private IContainer components;

        private Brideno.Controls.Registration.BigValueControl depthValueControl;

        private Brideno.Controls.Registration.BigValueControl diffValueControl;

        private Label infoLabel;

        private TextBox inputTextBox;

        private Button okButton;

        private Timer refreshTimer;

        private BackgroundWorker worker;

        private Label statusLabel;
    }
}
