namespace Brideno.Plugins
{
    using System.Windows.Forms;
    using Brideno;

    public partial class Lannolix2AutoForm : Form, ILannolix2AutoForm
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox logTextBox;
        private FlowLayoutPanel buttonsPanel;
        private Button cancelButton;
        private Label versionLabel;
        private Label statusLabel;
        private Label moduleStateLabel;
        private ComboBox presetComboBox;
        private Brideno.Registrators.Forms.VoltageControl voltageControl;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            logTextBox = new TextBox();
            buttonsPanel = new FlowLayoutPanel();
            cancelButton = new Button();
            versionLabel = new Label();
            statusLabel = new Label();
            moduleStateLabel = new Label();
            presetComboBox = new ComboBox();
            voltageControl = new Brideno.Registrators.Forms.VoltageControl();
            SuspendLayout();

            buttonsPanel.Dock = DockStyle.Top;
            buttonsPanel.AutoSize = true;
            buttonsPanel.Controls.Add(NewButton("Read assembly", ReadAsm_Click));
            buttonsPanel.Controls.Add(NewButton("Config", SaveConfig));
            buttonsPanel.Controls.Add(NewButton("Start", BtnStart_Click));
            buttonsPanel.Controls.Add(NewButton("Stop", BtnStop_Click));
            presetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            buttonsPanel.Controls.Add(presetComboBox);
            buttonsPanel.Controls.Add(NewButton("Send shape", SendShape_Click));
            buttonsPanel.Controls.Add(voltageControl);
            buttonsPanel.Controls.Add(NewButton("Set voltage", PbPingVoltage_Click));
            buttonsPanel.Controls.Add(NewButton("Accept", AddAceptTestItem));
            buttonsPanel.Controls.Add(NewButton("Reject", AddRejectTestItem));
            buttonsPanel.Controls.Add(NewButton("Unstable", AddUnstableTestItem));
            buttonsPanel.Controls.Add(NewButton("Empty", AddEmptyTestItem));
            buttonsPanel.Controls.Add(NewButton("All", AddAllTestItems));
            buttonsPanel.Controls.Add(NewButton("All unstable", AddAllLTestItems));

            cancelButton.Text = "Cancel";
            cancelButton.AutoSize = true;
            cancelButton.Visible = false;
            cancelButton.Click += Cancel_Click;

            versionLabel.AutoSize = true;
            versionLabel.Visible = false;
            statusLabel.AutoSize = true;
            moduleStateLabel.AutoSize = true;
            var labels = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            labels.Controls.Add(statusLabel);
            labels.Controls.Add(versionLabel);
            labels.Controls.Add(moduleStateLabel);
            labels.Controls.Add(cancelButton);

            logTextBox.Multiline = true;
            logTextBox.ReadOnly = true;
            logTextBox.ScrollBars = ScrollBars.Vertical;
            logTextBox.Dock = DockStyle.Fill;

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(760, 520);
            Controls.Add(logTextBox);
            Controls.Add(labels);
            Controls.Add(buttonsPanel);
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
