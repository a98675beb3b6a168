/*
 * Status window: a colored key-value list filled through SetData, plus panels that host the
 * connected Vulcan registrator's voltage, device and gain controls, and a checkbox that sends
 * voltage-tuning commands. Ordinary close requests are cancelled, so the window closes only
 * through RealClose.
 */
using Brideno.Plugins.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AMK2000SKU_Form : Form, IAMK2000SKU_Form
    {
        private IContainer components = null;
        private Panel Voltage_panel;
        private Panel DeviceControl_panel;
        private Panel Gains_panel;
        private KeyValueControl keyValueControl1;
        private Label label1;
        private CheckBox VoltageAutoControl_checkBox;

        public AMK2000SKU_Form()
        {
            InitializeComponent();

            // Without a connected VulcanRegistrator, the panels stay empty and the checkbox stays
            // unchecked.
            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
                var vcontrol = reg.GetVoltageControl().MakeWinformsControl();
                if (vcontrol != null)
                {
                    Voltage_panel.Controls.Add(vcontrol);
                }

                var dctr = reg.RegistratorUIHelper.GetDeviceControlControl().MakeWinformsControl();
                if (dctr != null)
                {
                    Control control = dctr;
                    control.Dock = DockStyle.Fill;
                    control.AutoSize = true;
                    DeviceControl_panel.Controls.Add(control);
                }

                var gctr = reg.GetGainControl().MakeWinformsControl();
                if (gctr != null)
                {
                    Gains_panel.Controls.Add(gctr);
                }

                // The CheckedChanged handler is already attached by InitializeComponent, so
                // setting this to true sends the on command during construction.
                VoltageAutoControl_checkBox.Checked = reg.VoltageAutoControl != null && reg.VoltageAutoControl.Working;
            }
        }

        /// <summary>
        /// Set only by RealClose; while false, FormClosing cancels every close, including the
        /// user's.
        /// </summary>
        private bool _RealClose = false;

        public void SetData(KeyValueItem[] vals)
        {
            // Colors are switched on at each update because the designer sets SuportsColors to
            // false.
            keyValueControl1.SuportsColors = true;
            keyValueControl1.SetVals(vals);
        }

        public void RealClose()
        {
            _RealClose = true;
            Close();
        }

        private void AMK2000SKU_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_RealClose)
            {
                e.Cancel = true;
            }
        }

        private void VoltageAutoControl_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (VoltageAutoControl_checkBox.Checked)
            {
                Registrator.SendRegComand(new RegCommand(RegCommandType.OnManualVoltageTuning), this);
            }
            else
            {
                Registrator.SendRegComand(new RegCommand(RegCommandType.OffManualVoltageTuning), this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AMK2000SKU_Form));
            Voltage_panel = new Panel();
            DeviceControl_panel = new Panel();
            Gains_panel = new Panel();
            label1 = new Label();
            keyValueControl1 = new KeyValueControl();
            VoltageAutoControl_checkBox = new CheckBox();
            SuspendLayout();
            //
            // Voltage_panel
            //
            Voltage_panel.BorderStyle = BorderStyle.Fixed3D;
            Voltage_panel.Location = new Point(12, 534);
            Voltage_panel.Name = "Voltage_panel";
            Voltage_panel.Size = new Size(383, 153);
            Voltage_panel.TabIndex = 0;
            //
            // DeviceControl_panel
            //
            DeviceControl_panel.BorderStyle = BorderStyle.Fixed3D;
            DeviceControl_panel.Location = new Point(509, 34);
            DeviceControl_panel.Name = "DeviceControl_panel";
            DeviceControl_panel.Size = new Size(284, 638);
            DeviceControl_panel.TabIndex = 1;
            //
            // Gains_panel
            //
            Gains_panel.BorderStyle = BorderStyle.Fixed3D;
            Gains_panel.Location = new Point(410, 15);
            Gains_panel.Name = "Gains_panel";
            Gains_panel.Size = new Size(92, 285);
            Gains_panel.TabIndex = 2;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(508, 15);
            label1.Name = "label1";
            label1.Size = new Size(122, 13);
            label1.TabIndex = 4;
            label1.Text = "Управление прибором";
            //
            // keyValueControl1
            //
            keyValueControl1.Location = new Point(12, 12);
            keyValueControl1.Name = "keyValueControl1";
            keyValueControl1.Size = new Size(383, 516);
            keyValueControl1.SuportsColors = false;
            keyValueControl1.TabIndex = 3;
            keyValueControl1.UnitVisivble = false;
            //
            // VoltageAutoControl_checkBox
            //
            VoltageAutoControl_checkBox.AutoSize = true;
            VoltageAutoControl_checkBox.Location = new Point(12, 693);
            VoltageAutoControl_checkBox.Name = "VoltageAutoControl_checkBox";
            VoltageAutoControl_checkBox.Size = new Size(182, 17);
            VoltageAutoControl_checkBox.TabIndex = 5;
            VoltageAutoControl_checkBox.Text = "Автоуправление напряжением";
            VoltageAutoControl_checkBox.UseVisualStyleBackColor = true;
            VoltageAutoControl_checkBox.CheckedChanged += new EventHandler(VoltageAutoControl_checkBox_CheckedChanged);
            //
            // AMK2000SKU_Form
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(866, 722);
            Controls.Add(VoltageAutoControl_checkBox);
            Controls.Add(label1);
            Controls.Add(keyValueControl1);
            Controls.Add(Gains_panel);
            Controls.Add(DeviceControl_panel);
            Controls.Add(Voltage_panel);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AMK2000SKU_Form";
            Text = "Состояние АМК2000СКУ";
            FormClosing += new FormClosingEventHandler(AMK2000SKU_Form_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Explicit interface members forward to the Form's own Show and IsDisposed.
        /// </summary>
        void IAMK2000SKU_Form.Show()
        {
            base.Show();
        }

        bool IAMK2000SKU_Form.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }
    }
}
