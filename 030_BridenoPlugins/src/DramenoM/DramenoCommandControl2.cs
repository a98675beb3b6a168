/*
 * Shows one command description as a titled group: either a numeric field limited to the command's
 * range plus a send button, or, when command names exist, one button per name. Both paths build a
 * DramenoCmd from the description's code and argument size, the stored address and a value, then
 * pass it to the active plugin.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;

namespace DramenoM
{
    public partial class DramenoCommandControl : UserControl
    {

        private DramenoCmdDesc _dramenoCmd;

        /// <summary>
        /// Address given to the constructor and put into every command this control sends.
        /// </summary>
        private int adress;

        public DramenoCmdDesc DramenoCmd
        {
            get
            {
                return _dramenoCmd;
            }
            set
            {
                _dramenoCmd = value;
            }
        }


        public DramenoCommandControl()
        {
            InitializeComponent();
        }


        public DramenoCommandControl(DramenoCmdDesc cmd, int adr)
        {
            InitializeComponent();
            MinMaxGroupBox.Text = cmd.Name;
            this.DramenoCmd = cmd;
            this.adress = adr;

            MinValueText.Minimum = cmd.MinValue;
            MinValueText.Maximum = cmd.MaxValue;

            if (cmd.CmdNames != null && cmd.CmdNames.Length > 0)
            {
                // The numeric field and send button are hidden whenever named buttons are built.
                OutFP.Visible = false;
                for (int i = 0; i < cmd.CmdNames.Length; i++)
                {
                    // A button's value is its index unless CmdValues holds an entry at that index;
                    // names A, B, C with values {5} give tags 5, 1, 2.
                    int val = i;
                    if (cmd.CmdValues != null && i < cmd.CmdValues.Length)
                        val = cmd.CmdValues[i];
                    Button b = new Button();
                    b.Text = cmd.CmdNames[i];
                    b.Tag = val;
                    b.AutoSize = true;
                    b.Click += new EventHandler(CmdButton_Click);
                    CmdNamesPanel.Controls.Add(b);
                }
            }
        }

        public void SetValue(decimal val)
        {
            UIUtils.SetValue(MinValueText, val);
        }

        /// <summary>
        /// Nothing is sent when no plugin instance is active.
        /// </summary>
        private void SetAddr(DramenoCmd a)
        {
            if (DramenoMPlugin.Active != null)
                DramenoMPlugin.Active.SendDramenoCommands(new[] { a });
        }

        private void CmdButton_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            try
            {
                b.Enabled = false;
                if (b != null)
                    if (b.Tag is Int32)
                        SetAddr(new DramenoCmd(DramenoCmd.CmdCode, DramenoCmd.ArgSizeBytes, adress, (Int32)b.Tag));
            }
            finally
            {
                b.Enabled = true;
            }
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            // The button is re-enabled in finally even if sending throws.
            this.SendButton.Enabled = false;
            try {
                // The cast drops any fractional part of the field's value.
                SetAddr(new DramenoCmd(DramenoCmd.CmdCode, DramenoCmd.ArgSizeBytes, adress, (int)MinValueText.Value));
            }
            finally
            {
                this.SendButton.Enabled = true;
            }
        }

        private void MinMaxGroupBox_Enter(object sender, EventArgs e)
        {
        }
    }
}
