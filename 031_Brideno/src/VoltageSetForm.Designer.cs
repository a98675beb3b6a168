namespace Brideno
{
    partial class VoltageSetForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoltageSetForm));
            this.DC_groupBox = new System.Windows.Forms.GroupBox();
            this.voltage_ManageControl1 = new Brideno.Controls.Registrators.Voltage_ManageControl();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.v3PowerModeSwitchControl1 = new Brideno.Controls.Registrators.V3PowerModeSwitchControl();
            this.v3ACPowerBluetoothControl = new Brideno.Controls.Registrators.V3ACPowerBluetoothControl();
            this.talrezoPowerControl1 = new Brideno.Controls.Registrators.TalrezoPowerControl();
            this.DC_groupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DC_groupBox
            // 
            this.DC_groupBox.Controls.Add(this.voltage_ManageControl1);
            resources.ApplyResources(this.DC_groupBox, "DC_groupBox");
            this.DC_groupBox.Name = "DC_groupBox";
            this.DC_groupBox.TabStop = false;
            // 
            // voltage_ManageControl1
            // 
            resources.ApplyResources(this.voltage_ManageControl1, "voltage_ManageControl1");
            this.voltage_ManageControl1.Name = "voltage_ManageControl1";
            this.voltage_ManageControl1.RegCommandSent += new System.EventHandler<RegCmdEventArgs>(this.On_RegCommandSent);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.DC_groupBox);
            this.flowLayoutPanel1.Controls.Add(this.v3PowerModeSwitchControl1);
            this.flowLayoutPanel1.Controls.Add(this.v3ACPowerBluetoothControl);
            this.flowLayoutPanel1.Controls.Add(this.talrezoPowerControl1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // v3PowerModeSwitchControl1
            // 
            resources.ApplyResources(this.v3PowerModeSwitchControl1, "v3PowerModeSwitchControl1");
            this.v3PowerModeSwitchControl1.Name = "v3PowerModeSwitchControl1";
            this.v3PowerModeSwitchControl1.ForceClose += new System.EventHandler<System.EventArgs>(this.v3PowerModeSwitchControl1_ForceClose);
            // 
            // v3ACPowerBluetoothControl
            // 
            resources.ApplyResources(this.v3ACPowerBluetoothControl, "v3ACPowerBluetoothControl");
            this.v3ACPowerBluetoothControl.Name = "v3ACPowerBluetoothControl";
            // 
            // talrezoPowerControl1
            // 
            resources.ApplyResources(this.talrezoPowerControl1, "talrezoPowerControl1");
            this.talrezoPowerControl1.Name = "talrezoPowerControl1";
            // 
            // VoltageSetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoltageSetForm";
            this.DC_groupBox.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Brideno.Controls.Registrators.Voltage_ManageControl voltage_ManageControl1;
        private Brideno.Controls.Registrators.V3PowerModeSwitchControl v3PowerModeSwitchControl1;
        private System.Windows.Forms.GroupBox DC_groupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Brideno.Controls.Registrators.TalrezoPowerControl talrezoPowerControl1;
        private Brideno.Controls.Registrators.V3ACPowerBluetoothControl v3ACPowerBluetoothControl;
    }
}
