namespace Brideno.Plugins
{
    using System.Windows.Forms;
    using Brideno;

    public partial class Lannolix2AutoForm : Form, ILannolix2AutoForm
    {
        private System.ComponentModel.IContainer ODhOOldqiWG = null;
        private TextBox xknOOUAe7h5;
        private FlowLayoutPanel naqOOy3SWxZ;
        private Button kt2OOR9L8sm;
        private Label drPO0MpIQqO;
        private Label statusLabel;
        private Label moduleStateLabel;
        private ComboBox ilaOOFMO2rg;
        private Brideno.Registrators.Forms.VoltageControl cC3OO4ZltXm;

        private void InitializeComponent()
        {
            ODhOOldqiWG = new System.ComponentModel.Container();
            xknOOUAe7h5 = new TextBox();
            naqOOy3SWxZ = new FlowLayoutPanel();
            kt2OOR9L8sm = new Button();
            drPO0MpIQqO = new Label();
            statusLabel = new Label();
            moduleStateLabel = new Label();
            ilaOOFMO2rg = new ComboBox();
            cC3OO4ZltXm = new Brideno.Registrators.Forms.VoltageControl();
            SuspendLayout();

            naqOOy3SWxZ.Dock = DockStyle.Top;
            naqOOy3SWxZ.AutoSize = true;
            naqOOy3SWxZ.Controls.Add(NewButton("Read assembly", ReadAsm_Click));
            naqOOy3SWxZ.Controls.Add(NewButton("Config", SaveConfig));
            naqOOy3SWxZ.Controls.Add(NewButton("Start", BtnStart_Click));
            naqOOy3SWxZ.Controls.Add(NewButton("Stop", BtnStop_Click));
            ilaOOFMO2rg.DropDownStyle = ComboBoxStyle.DropDownList;
            naqOOy3SWxZ.Controls.Add(ilaOOFMO2rg);
            naqOOy3SWxZ.Controls.Add(NewButton("Send shape", SendShape_Click));
            naqOOy3SWxZ.Controls.Add(cC3OO4ZltXm);
            naqOOy3SWxZ.Controls.Add(NewButton("Set voltage", PbPingVoltage_Click));
            naqOOy3SWxZ.Controls.Add(NewButton("Accept", AddAceptTestItem));
            naqOOy3SWxZ.Controls.Add(NewButton("Reject", AddRejectTestItem));
            naqOOy3SWxZ.Controls.Add(NewButton("Unstable", AddUnstableTestItem));
            naqOOy3SWxZ.Controls.Add(NewButton("Empty", AddEmptyTestItem));
            naqOOy3SWxZ.Controls.Add(NewButton("All", AddAllTestItems));
            naqOOy3SWxZ.Controls.Add(NewButton("All unstable", AddAllLTestItems));

            kt2OOR9L8sm.Text = "Cancel";
            kt2OOR9L8sm.AutoSize = true;
            kt2OOR9L8sm.Visible = false;
            kt2OOR9L8sm.Click += Cancel_Click;

            drPO0MpIQqO.AutoSize = true;
            drPO0MpIQqO.Visible = false;
            statusLabel.AutoSize = true;
            moduleStateLabel.AutoSize = true;
            var labels = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            labels.Controls.Add(statusLabel);
            labels.Controls.Add(drPO0MpIQqO);
            labels.Controls.Add(moduleStateLabel);
            labels.Controls.Add(kt2OOR9L8sm);

            xknOOUAe7h5.Multiline = true;
            xknOOUAe7h5.ReadOnly = true;
            xknOOUAe7h5.ScrollBars = ScrollBars.Vertical;
            xknOOUAe7h5.Dock = DockStyle.Fill;

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(760, 520);
            Controls.Add(xknOOUAe7h5);
            Controls.Add(labels);
            Controls.Add(naqOOy3SWxZ);
            Name = "Lannolix2AutoForm";
            Text = "Lannolix2 Auto";
            FormClosing += Lannolix2AutoForm_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }

        private static Button NewButton(string text, System.EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }
    }
}
