/*
 * Dialog that sets the tool's voltage and current and relays the register commands its controls
 * produce. VoltageCtrl and, once the form is shown, the power mode switch both feed
 * VoltageCtrl_RegCmd, which raises each command again as RegCommandSent with the form as sender.
 * Tool data and key presses reach the switch only while it is visible. Escape or F10 runs a final
 * VoltageCtrl action, and the dialog closes with OK only after that action reports it has
 * finished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Controls.Registrators;

namespace Brideno
{
    /// <summary>
    /// "Выдача напряжения и тока". Сброс и установка контроллера реле
    /// </summary>
    public class VoltageSetForm : Form
    {
        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        private IContainer components;
        private Voltage_ManageControl VoltageCtrl;
        private V3PowerModeSwitchControl PowerModeSwitchCtrl;

        private GroupBox gbPower;
        private FlowLayoutPanel flowLayoutPanel1;
        private TalrezoPowerControl Talrezo_Power_Control1;
        private V3ACPowerBluetoothControl ImProtocolPowerCtrl;

        public VoltageSetForm(int u, int i, bool showPowerSupplySwitch, ToolPowerMode powerMode)
        {
            this.InitializeComponent();
            this.VoltageCtrl.SetVoltage(u, i);
            // The designer creates the switch hidden, so when the flag is false it also stays out
            // of the data and key routing below.
            if (!showPowerSupplySwitch)
                this.PowerModeSwitchCtrl.Visible = false;
            else
                this.PowerModeSwitchCtrl.SetMode(powerMode, PowerModeSwitchCtrl.Modes.All);
        }

        /// <summary>
        /// Handle data sent from tool
        /// </summary>
        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (PowerModeSwitchCtrl.Visible)
                PowerModeSwitchCtrl.OnDataReceived(sender, e);
        }

        private void VoltageCtrl_RegCmd(object a, RegCmdEventArgs b)
        {
            if (RegCommandSent != null)
            {
                // The sender becomes this form rather than the inner control that raised the
                // command.
                RegCommandSent(this, b);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape || keyData == Keys.F10)
            {
                // The handler is attached before RunAction, so a finish raised during that call
                // still closes the dialog.
                VoltageCtrl.ActionFinished += (s, e) =>
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    };
                VoltageCtrl.RunAction(0, 10m, false);
                // Returning true marks the key as handled, so neither the switch nor the base form
                // sees it.
                return true;
            }

            if(PowerModeSwitchCtrl.Visible)
                return PowerModeSwitchCtrl.ProcessCmdKey(ref msg, keyData);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void VoltageSetForm_Shown(object sender, EventArgs e)
        {
            // The switch is subscribed here rather than in the designer, so its refresh commands
            // reach RegCommandSent only from the moment the form appears, just before its first
            // action runs.
            PowerModeSwitchCtrl.RefreshCommand += VoltageCtrl_RegCmd;
            PowerModeSwitchCtrl.RunAction(0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (ImProtocolPowerCtrl != null)
                ImProtocolPowerCtrl.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.VoltageCtrl = new Brideno.Controls.Registrators.Voltage_ManageControl();
            this.PowerModeSwitchCtrl = new Brideno.Controls.Registrators.V3PowerModeSwitchControl();
            this.gbPower = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.Talrezo_Power_Control1 = new Brideno.Controls.Registrators.TalrezoPowerControl();
            this.ImProtocolPowerCtrl = new Brideno.Controls.Registrators.V3ACPowerBluetoothControl();
            this.gbPower.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // VoltageCtrl
            // 
            this.VoltageCtrl.CalibrationValueFilePath = null;
            this.VoltageCtrl.ErrorDescription = null;
            this.VoltageCtrl.ErrorStatus = false;
            this.VoltageCtrl.Location = new System.Drawing.Point(0, 0);
            this.VoltageCtrl.MinCurrentValue = 10;
            this.VoltageCtrl.MinVoltageValue = 180;
            this.VoltageCtrl.Name = "VoltageCtrl";
            this.VoltageCtrl.NoMoving = false;
            this.VoltageCtrl.ReconnectPeriodMs = 2000;
            this.VoltageCtrl.Size = new System.Drawing.Size(729, 198);
            this.VoltageCtrl.TabIndex = 3;
            this.VoltageCtrl.Title = "Выдача напряжения и тока";
            this.VoltageCtrl.RegCmd += new System.EventHandler<Brideno.RegCmdEventArgs>(this.VoltageCtrl_RegCmd);
            // 
            // PowerModeSwitchCtrl
            // 
            this.PowerModeSwitchCtrl.Location = new System.Drawing.Point(0, 0);
            this.PowerModeSwitchCtrl.Name = "PowerModeSwitchCtrl";
            this.PowerModeSwitchCtrl.Size = new System.Drawing.Size(292, 212);
            this.PowerModeSwitchCtrl.TabIndex = 1;
            this.PowerModeSwitchCtrl.Visible = false;
            // 
            // gbPower
            // 
            this.gbPower.Controls.Add(this.flowLayoutPanel1);
            this.gbPower.Location = new System.Drawing.Point(516, 0);
            this.gbPower.Name = "gbPower";
            this.gbPower.Size = new System.Drawing.Size(164, 167);
            this.gbPower.TabIndex = 4;
            this.gbPower.TabStop = false;
            this.gbPower.Text = "Power";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.Talrezo_Power_Control1);
            this.flowLayoutPanel1.Controls.Add(this.ImProtocolPowerCtrl);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(25, 40);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(116, 98);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // Talrezo_Power_Control1
            // 
            this.Talrezo_Power_Control1.Location = new System.Drawing.Point(3, 3);
            this.Talrezo_Power_Control1.Name = "Talrezo_Power_Control1";
            this.Talrezo_Power_Control1.PropKoef = 9.628609F;
            this.Talrezo_Power_Control1.Size = new System.Drawing.Size(104, 40);
            this.Talrezo_Power_Control1.TabIndex = 5;
            // 
            // ImProtocolPowerCtrl
            // 
            this.ImProtocolPowerCtrl.Location = new System.Drawing.Point(3, 49);
            this.ImProtocolPowerCtrl.Name = "ImProtocolPowerCtrl";
            this.ImProtocolPowerCtrl.Size = new System.Drawing.Size(110, 47);
            this.ImProtocolPowerCtrl.TabIndex = 6;
            // 
            // VoltageSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(682, 301);
            this.Controls.Add(this.gbPower);
            this.Controls.Add(this.VoltageCtrl);
            this.Controls.Add(this.PowerModeSwitchCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "VoltageSetForm";
            this.Text = "Напряжение";
            this.Shown += new System.EventHandler(this.VoltageSetForm_Shown);
            this.gbPower.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
