/*
 * Test form for a registrator device. Incoming data arrives through two public handlers, and the
 * protocol combo box decides which one passes data into HandleDataReceived. HandleDataReceived
 * refreshes the display controls using the registrator's current config. The "Пуск" button sends a
 * SetAC command to subscribers of RegCommandSent, and the track bar sends SetVAC commands through
 * Registrator while mirroring its value as text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls;
using Brideno.Controls.Registrators;
using Telbetec.Controls;
using Brideno.Controls.Registration;
using Brideno.Registrators;
using System.ComponentModel;
using System.Drawing;

namespace Brideno.Dialogs.Registrators
{
    public class V7TestForm : Form
    {
        /// <summary>
        /// Supplies CurrentConfig to HandleDataReceived, both for the list control and for decoding
        /// numbers and error channels.
        /// </summary>
        private V7Registrator registrator;

        #region РЕГИСТРАТОР

        /// <summary>
        /// Raised by btnVhod_Click with this form as sender.
        /// </summary>
        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        /// <summary>
        /// Casting e.Command to RegCommand throws if the command is of another type. Notifications
        /// are skipped once the form is disposed or when the sender is this form.
        /// </summary>
        private void registrator_CmandReceived(object sender, RegCmdEventArgs e)
		{
			if (this.IsDisposed || sender == this)
				return;
			var res = ((RegCommand)e.Command).CommandType;
			if (res == RegCommandType.SetV3Switches)
				return;
			if (res == RegCommandType.SetVAC)
				return;
		}

		/// <summary>
		/// Shared by both data paths. The config is assigned to kbkaListControl1 before any data,
		/// so the control already has it when SetData runs.
		/// </summary>
		private void HandleDataReceived(DataReceiveEventArgs e)
		{
            RawDataReceivedEventArgs args;
            if (this.IsDisposed)
            {
                return;
            }

            kbkaListControl1.Cfg = registrator.CurrentConfig;
			RegData regData = e.Data;
			regData1.SetData(regData);
			kBKAListControl2.SetData(regData.DataA);
			Voltage_ManageControl1.OnDataReceived(this, e);

            // DataB reaches the list only for new data and only while "show all" is unchecked.
            if (regData.HasNewData && !chbShowAll.Checked)
            {
                kbkaListControl1.SetData(regData.DataB);
            }

            args = new RawDataReceivedEventArgs(e.Data, new RegistredData(regData, registrator.CurrentConfig, null));
            // Device numbers and error channels are recomputed only for new data, so old lists
            // stay visible otherwise.
            if (!regData.HasNewData)
                return;

            devicesInfoListControl1.SetNumbers(registrator.CurrentConfig.NumberDecoderCollection.GetNumbers(args));
            devicesInfoListControl2.SetNumbers(registrator.CurrentConfig.GetErrorChannels(e.Data, args.RegistredData.Chanels));
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
		{
			// With two items, index 0 selects this raw path and index 1 selects the processed
			// path. At index -1 neither path handles data.
			if (this.cbxProtocolNew.SelectedIndex == 0)
			{
				this.HandleDataReceived(e);
			}
		}

        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (this.cbxProtocolNew.SelectedIndex == 1)
            {
                this.HandleDataReceived(e);
            }
        }



		/// <summary>
		/// Возникает при нажатии кнопки "Пуск"
		/// </summary>
		private void btnVhod_Click(object sender, EventArgs e)
		{
			// Whole part plus hundredths: 12 and 34 give 12.34, and 5 and -20 give 4.80. The
			// ranges are ±10000 and ±99.
			decimal current = numericUpDown1.Value + numericUpDown2.Value / 100;
			var cmd = new RegCommand(RegCommandType.SetAC, new decimal[] { current });

			// The event is raised only when it has subscribers.
			if (this.RegCommandSent != null)
				this.RegCommandSent(this, new RegCmdEventArgs(cmd));
		}

        #endregion

        #region Высоковольтный источник

        private void UpdateLogicalValue()
        {
            // A value of 10 shows as 0.1. ToString follows the current culture's decimal
            // separator.
            this.logicalValTb.Text = (this.trackBar1.Value / 100f).ToString();
        }

        private void SendHighVoltage(object sender)
        {
            // The sender must be a TrackBar. The range 0..1000 maps to 0..10, so 250 gives 2.5,
            // sent as the second value after 0.
            decimal value = (decimal)(sender as TrackBar).Value / 100;
            Registrator.SendRegComand(new RegCommand(RegCommandType.SetVAC, new decimal[] { 0, value }), this);
        }

        private void trackBar_Scroll(object sender, EventArgs e)
        {
            this.UpdateLogicalValue();
        }

        /// <summary>
        /// ValueChanged also fires on programmatic changes, so each change sends a command. Scroll
        /// only refreshes the text.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            this.SendHighVoltage(sender);
            this.UpdateLogicalValue();
        }

        #endregion


        /// <summary>
        /// Начало инициализации компонента.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(V7TestForm));
            tabControl1 = new TabControl();
            tpVent = new TabPage();
            kBKAListControl2 = new KBKAListControl();
            Reverse_checkBox = new CheckBox();
            regData1 = new Telbetec.Controls.RegDataInfoControl();
            grbUstavka = new GroupBox();
            button1 = new Button();
            lbl1 = new Label();
            numericUpDown2 = new NumericUpDown();
            numericUpDown1 = new NumericUpDown();
            btnVhod = new Button();
            lbl2 = new Label();
            tpDevices = new TabPage();
            grbHighVoltageSource = new GroupBox();
            trackBar1 = new TrackBar();
            logicalValTb = new TextBox();
            devicesInfoListControl2 = new Brideno.Controls.Registrators.DevicesInfoListControl();
            groupBox1 = new GroupBox();
            chbShowAll = new CheckBox();
            cbxProtocolNew = new ComboBox();
            devicesInfoListControl1 = new Brideno.Controls.Registrators.DevicesInfoListControl();
            kbkaListControl1 = new Brideno.Controls.Registration.KBKAListControl();
            tpVoltage = new TabPage();
            v3PowerModeSwitchControl1 = new Brideno.Controls.Registrators.V3PowerModeSwitchControl();
            Voltage_ManageControl1 = new Brideno.Controls.Registrators.Voltage_ManageControl();
            tpEvents = new TabPage();
            eventsCtrl1 = new Brideno.Controls.RegistratorEventsControl();
            tabControl1.SuspendLayout();
            tpVent.SuspendLayout();
            grbUstavka.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDown2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
            tpDevices.SuspendLayout();
            grbHighVoltageSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)trackBar1).BeginInit();
            groupBox1.SuspendLayout();
            tpVoltage.SuspendLayout();
            tpEvents.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Controls.Add(tpVent);
            tabControl1.Controls.Add(tpDevices);
            tabControl1.Controls.Add(tpVoltage);
            tabControl1.Controls.Add(tpEvents);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            // 
            // tpVent
            // 
            resources.ApplyResources(tpVent, "tpVent");
            tpVent.BackColor = Color.Transparent;
            tpVent.Controls.Add(kBKAListControl2);
            tpVent.Controls.Add(Reverse_checkBox);
            tpVent.Controls.Add(regData1);
            tpVent.Controls.Add(grbUstavka);
            tpVent.Name = "tpVent";
            // 
            // kBKAListControl2
            // 
            resources.ApplyResources(kBKAListControl2, "kBKAListControl2");
            kBKAListControl2.Cfg = null;
            kBKAListControl2.ChannelsName = "1,2,3,4,5,6,#";
            kBKAListControl2.Data = new ushort[0];
            kBKAListControl2.Name = "kBKAListControl2";
            kBKAListControl2.UserExpression = "";
            // 
            // Reverse_checkBox
            // 
            resources.ApplyResources(Reverse_checkBox, "Reverse_checkBox");
            Reverse_checkBox.Name = "Reverse_checkBox";
            Reverse_checkBox.UseVisualStyleBackColor = true;
            // 
            // regData1
            // 
            resources.ApplyResources(regData1, "regData1");
            regData1.Name = "regData1";
            // 
            // grbUstavka
            // 
            resources.ApplyResources(grbUstavka, "grbUstavka");
            grbUstavka.Controls.Add(button1);
            grbUstavka.Controls.Add(lbl1);
            grbUstavka.Controls.Add(numericUpDown2);
            grbUstavka.Controls.Add(numericUpDown1);
            grbUstavka.Controls.Add(btnVhod);
            grbUstavka.Controls.Add(lbl2);
            grbUstavka.Name = "grbUstavka";
            grbUstavka.TabStop = false;
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // lbl1
            // 
            resources.ApplyResources(lbl1, "lbl1");
            lbl1.Name = "lbl1";
            // 
            // numericUpDown2
            // 
            resources.ApplyResources(numericUpDown2, "numericUpDown2");
            numericUpDown2.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            numericUpDown2.Minimum = new decimal(new int[] { 99, 0, 0, int.MinValue });
            numericUpDown2.Name = "numericUpDown2";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(numericUpDown1, "numericUpDown1");
            numericUpDown1.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numericUpDown1.Minimum = new decimal(new int[] { 10000, 0, 0, int.MinValue });
            numericUpDown1.Name = "numericUpDown1";
            // 
            // btnVhod
            // 
            resources.ApplyResources(btnVhod, "btnVhod");
            btnVhod.Name = "btnVhod";
            btnVhod.Click += btnVhod_Click;
            // 
            // lbl2
            // 
            resources.ApplyResources(lbl2, "lbl2");
            lbl2.Name = "lbl2";
            // 
            // tpDevices
            // 
            resources.ApplyResources(tpDevices, "tpDevices");
            tpDevices.Controls.Add(grbHighVoltageSource);
            tpDevices.Controls.Add(devicesInfoListControl2);
            tpDevices.Controls.Add(groupBox1);
            tpDevices.Controls.Add(devicesInfoListControl1);
            tpDevices.Controls.Add(kbkaListControl1);
            tpDevices.Name = "tpDevices";
            tpDevices.UseVisualStyleBackColor = true;
            // 
            // grbHighVoltageSource
            // 
            resources.ApplyResources(grbHighVoltageSource, "grbHighVoltageSource");
            grbHighVoltageSource.Controls.Add(trackBar1);
            grbHighVoltageSource.Controls.Add(logicalValTb);
            grbHighVoltageSource.Name = "grbHighVoltageSource";
            grbHighVoltageSource.TabStop = false;
            // 
            // trackBar1
            // 
            resources.ApplyResources(trackBar1, "trackBar1");
            trackBar1.BackColor = SystemColors.ControlLightLight;
            trackBar1.Maximum = 1000;
            trackBar1.Name = "trackBar1";
            trackBar1.TickFrequency = 100;
            trackBar1.Value = 10;
            trackBar1.Scroll += trackBar_Scroll;
            trackBar1.ValueChanged += trackBar1_ValueChanged;
            // 
            // logicalValTb
            // 
            resources.ApplyResources(logicalValTb, "logicalValTb");
            logicalValTb.BackColor = SystemColors.Window;
            logicalValTb.Name = "logicalValTb";
            logicalValTb.ReadOnly = true;
            logicalValTb.TabStop = false;
            // 
            // devicesInfoListControl2
            // 
            resources.ApplyResources(devicesInfoListControl2, "devicesInfoListControl2");
            devicesInfoListControl2.Caption = "Ошибки";
            devicesInfoListControl2.IsErrControl = false;
            devicesInfoListControl2.Name = "devicesInfoListControl2";
            devicesInfoListControl2.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(chbShowAll);
            groupBox1.Controls.Add(cbxProtocolNew);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // chbShowAll
            // 
            resources.ApplyResources(chbShowAll, "chbShowAll");
            chbShowAll.Name = "chbShowAll";
            chbShowAll.UseVisualStyleBackColor = true;
            // 
            // cbxProtocolNew
            // 
            resources.ApplyResources(cbxProtocolNew, "cbxProtocolNew");
            cbxProtocolNew.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxProtocolNew.FormattingEnabled = true;
            cbxProtocolNew.Items.AddRange(new object[] { resources.GetString("cbxProtocolNew.Items"), resources.GetString("cbxProtocolNew.Items1") });
            cbxProtocolNew.Name = "cbxProtocolNew";
            cbxProtocolNew.TabStop = false;
            // 
            // devicesInfoListControl1
            // 
            resources.ApplyResources(devicesInfoListControl1, "devicesInfoListControl1");
            devicesInfoListControl1.Caption = "Номера";
            devicesInfoListControl1.IsErrControl = false;
            devicesInfoListControl1.Name = "devicesInfoListControl1";
            devicesInfoListControl1.TabStop = false;
            // 
            // kbkaListControl1
            // 
            resources.ApplyResources(kbkaListControl1, "kbkaListControl1");
            kbkaListControl1.Cfg = null;
            kbkaListControl1.ChannelsName = "1,2,3,4,5,6,#";
            kbkaListControl1.Data = new ushort[0];
            kbkaListControl1.Name = "kbkaListControl1";
            kbkaListControl1.UserExpression = "";
            // 
            // tpVoltage
            // 
            resources.ApplyResources(tpVoltage, "tpVoltage");
            tpVoltage.BackColor = Color.Transparent;
            tpVoltage.Controls.Add(v3PowerModeSwitchControl1);
            tpVoltage.Controls.Add(Voltage_ManageControl1);
            tpVoltage.Name = "tpVoltage";
            // 
            // v3PowerModeSwitchControl1
            // 
            resources.ApplyResources(v3PowerModeSwitchControl1, "v3PowerModeSwitchControl1");
            v3PowerModeSwitchControl1.Name = "v3PowerModeSwitchControl1";
            // 
            // vchCtrl1
            // 
            resources.ApplyResources(Voltage_ManageControl1, "vchCtrl1");
            Voltage_ManageControl1.Name = "vchCtrl1";
            // 
            // tpEvents
            // 
            resources.ApplyResources(tpEvents, "tpEvents");
            tpEvents.Controls.Add(eventsCtrl1);
            tpEvents.Name = "tpEvents";
            tpEvents.UseVisualStyleBackColor = true;
            // 
            // eventsCtrl1
            // 
            resources.ApplyResources(eventsCtrl1, "eventsCtrl1");
            eventsCtrl1.Name = "eventsCtrl1";
            // 
            // V7TestForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Name = "V7TestForm";
            tabControl1.ResumeLayout(false);
            tpVent.ResumeLayout(false);
            tpVent.PerformLayout();
            grbUstavka.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numericUpDown2).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            tpDevices.ResumeLayout(false);
            tpDevices.PerformLayout();
            grbHighVoltageSource.ResumeLayout(false);
            grbHighVoltageSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)trackBar1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tpVoltage.ResumeLayout(false);
            tpEvents.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Освобождает все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when Dispose is called explicitly and the container
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private TabControl tabControl1;
        private TabPage tpVent;
        private KBKAListControl kBKAListControl2;
        public CheckBox Reverse_checkBox;
        private RegDataInfoControl regData1;
        private GroupBox grbUstavka;
        private Button button1;
        private Label lbl1;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown1;
        private Button btnVhod;
        private Label lbl2;
        private TabPage tpVoltage;
        private V3PowerModeSwitchControl v3PowerModeSwitchControl1;
        private Brideno.Controls.Registrators.Voltage_ManageControl Voltage_ManageControl1;
        private TabPage tpEvents;
        private RegistratorEventsControl eventsCtrl1;
        private TabPage tpDevices;
        private DevicesInfoListControl devicesInfoListControl2;
        private GroupBox groupBox1;
        /// <summary>
        /// When checked, kbkaListControl1 keeps its previous DataB.
        /// </summary>
        private CheckBox chbShowAll;
        private ComboBox cbxProtocolNew;
        private DevicesInfoListControl devicesInfoListControl1;
        private KBKAListControl kbkaListControl1;
        private GroupBox grbHighVoltageSource;
        private TrackBar trackBar1;
        private TextBox logicalValTb;
    }
}
