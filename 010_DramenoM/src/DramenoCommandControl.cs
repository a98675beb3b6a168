/*
 * Lets the user send one described command to a fixed module address. The user can type a value
 * limited to the description's range and press the set button, or, when the description has value
 * names, press one button per name. Each click builds a DramenoCmd from the description's code and
 * argument size, the stored address and the chosen value, and passes it to DramenoMPlugin.Active.
 */
using Brideno;
using System;
using System.Windows.Forms;

namespace DramenoM
{
    public partial class DramenoCommandControl : UserControl
    {
        public DramenoCommandControl()
        {
            InitializeComponent();
        }
        DramenoCmdDesc DramenoCmd;
        int Adress = 0;

        public DramenoCommandControl(DramenoCmdDesc cmd, int adr)
        {
            InitializeComponent();
            groupBox.Text = cmd.Name;
            DramenoCmd = cmd;
            Adress = adr;
            Val_numericUpDown.Minimum = cmd.MinValue;
            Val_numericUpDown.Maximum = cmd.MaxValue;


            // With named values the numeric input panel is hidden and the named buttons take its
            // place.
            if (cmd.CmdNames != null && cmd.CmdNames.Length>0)
            {
                Cmd_panel.Visible = false;
                for (int c = 0; c < cmd.CmdNames.Length; c++)
                {
                    // A button sends its index unless CmdValues has an entry at that index; names
                    // {"Off","On"} with CmdValues {5} give tags 5 and 1.
                    int val = c;

                    if (cmd.CmdValues != null && 
                        c < cmd.CmdValues.Length)
                    {
                        val = cmd.CmdValues[c];
                    }

                    Button btn = new Button()
                    {
                        Text = cmd.CmdNames[c],
                        Tag = val,
                        AutoSize = true
                    };
                    btn.Click += Btn_Click;
                    NamedComands_flowLayoutPanel.Controls.Add(btn);
                }
            }


        }

        void SendCmd(DramenoCmd cmd)
        {           
            // With no active plugin the command is dropped without notice.
            if (DramenoMPlugin.Active != null)
            {
                DramenoMPlugin.Active.SendDramenoCommands(new DramenoCmd[] { cmd});
            }
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // The button stays disabled only during the synchronous send; finally re-enables it
            // even if sending throws.
            btn.Enabled = false;
            try
            {
                if (btn != null && btn.Tag is int)
                    SendCmd(new DramenoCmd(DramenoCmd.CmdCode, DramenoCmd.ArgSizeBytes, Adress, (int)btn.Tag));
            }
            finally { btn.Enabled = true; }
        }

        private void Set_button_Click(object sender, EventArgs e)
        {
            Set_button.Enabled = false;
            try
            {
                // The decimal value is cast to int; its range was set from the description's
                // MinValue and MaxValue.
                SendCmd(new DramenoCmd(DramenoCmd.CmdCode, DramenoCmd.ArgSizeBytes, Adress, ((int)Val_numericUpDown.Value)));
            }
            finally { Set_button.Enabled = true; }
        }

        private void groupBox_Enter(object sender, EventArgs e)
        {

        }
    }
}
