namespace Brideno.Dialogs.Registrators
{
    partial class V7TestForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(V7TestForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.Module_A_tab = new System.Windows.Forms.TabPage();
            this.DataA_Control = new Brideno.Controls.Registration.KBKAListControl();
            this.Reverse_checkBox = new System.Windows.Forms.CheckBox();
            this.regDataInfoControl = new Telbetec.Controls.RegDataInfoControl();
            this.SetDepth_groupBox = new System.Windows.Forms.GroupBox();
            this.Depth_Set_By_MM_button = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.Depth_New_CM_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Depth_New_M_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Depth_New_Set_button = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.Module_B_tab = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Gain_trackBar_0 = new System.Windows.Forms.TrackBar();
            this.Gain_0_textBox = new System.Windows.Forms.TextBox();
            this.Errors_Control = new Brideno.Controls.Registrators.DevicesInfoListControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Pause_checkBox = new System.Windows.Forms.CheckBox();
            this.DataType_comboBox = new System.Windows.Forms.ComboBox();
            this.deviceNumbersControl = new Brideno.Controls.Registrators.DevicesInfoListControl();
            this.DataB_Control = new Brideno.Controls.Registration.KBKAListControl();
            this.Module_C_tab = new System.Windows.Forms.TabPage();
            this.v3PowerModeSwitchControl1 = new Brideno.Controls.Registrators.V3PowerModeSwitchControl();
            this.voltage_ManageControl1 = new Brideno.Controls.Registrators.Voltage_ManageControl();
            this.Events_tabPage = new System.Windows.Forms.TabPage();
            this.registratorEventsControl = new Brideno.Controls.RegistratorEventsControl();
            this.tabControl.SuspendLayout();
            this.Module_A_tab.SuspendLayout();
            this.SetDepth_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Depth_New_CM_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Depth_New_M_numericUpDown)).BeginInit();
            this.Module_B_tab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_0)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.Module_C_tab.SuspendLayout();
            this.Events_tabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.Module_A_tab);
            this.tabControl.Controls.Add(this.Module_B_tab);
            this.tabControl.Controls.Add(this.Module_C_tab);
            this.tabControl.Controls.Add(this.Events_tabPage);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // Module_A_tab
            // 
            resources.ApplyResources(this.Module_A_tab, "Module_A_tab");
            this.Module_A_tab.BackColor = System.Drawing.Color.Transparent;
            this.Module_A_tab.Controls.Add(this.DataA_Control);
            this.Module_A_tab.Controls.Add(this.Reverse_checkBox);
            this.Module_A_tab.Controls.Add(this.regDataInfoControl);
            this.Module_A_tab.Controls.Add(this.SetDepth_groupBox);
            this.Module_A_tab.Name = "Module_A_tab";
            // 
            // DataA_Control
            // 
            resources.ApplyResources(this.DataA_Control, "DataA_Control");
            this.DataA_Control.Cfg = null;
            this.DataA_Control.ChannelsName = "ka";
            this.DataA_Control.Data = new ushort[0];
            this.DataA_Control.Name = "DataA_Control";
            this.DataA_Control.UserExpression = "";
            // 
            // Reverse_checkBox
            // 
            resources.ApplyResources(this.Reverse_checkBox, "Reverse_checkBox");
            this.Reverse_checkBox.Name = "Reverse_checkBox";
            this.Reverse_checkBox.UseVisualStyleBackColor = true;
            // 
            // regDataInfoControl
            // 
            resources.ApplyResources(this.regDataInfoControl, "regDataInfoControl");
            this.regDataInfoControl.Name = "regDataInfoControl";
            // 
            // SetDepth_groupBox
            // 
            resources.ApplyResources(this.SetDepth_groupBox, "SetDepth_groupBox");
            this.SetDepth_groupBox.Controls.Add(this.Depth_Set_By_MM_button);
            this.SetDepth_groupBox.Controls.Add(this.label14);
            this.SetDepth_groupBox.Controls.Add(this.Depth_New_CM_numericUpDown);
            this.SetDepth_groupBox.Controls.Add(this.Depth_New_M_numericUpDown);
            this.SetDepth_groupBox.Controls.Add(this.Depth_New_Set_button);
            this.SetDepth_groupBox.Controls.Add(this.label13);
            this.SetDepth_groupBox.Name = "SetDepth_groupBox";
            this.SetDepth_groupBox.TabStop = false;
            // 
            // Depth_Set_By_MM_button
            // 
            resources.ApplyResources(this.Depth_Set_By_MM_button, "Depth_Set_By_MM_button");
            this.Depth_Set_By_MM_button.Name = "Depth_Set_By_MM_button";
            this.Depth_Set_By_MM_button.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Depth_New_CM_numericUpDown
            // 
            resources.ApplyResources(this.Depth_New_CM_numericUpDown, "Depth_New_CM_numericUpDown");
            this.Depth_New_CM_numericUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.Depth_New_CM_numericUpDown.Minimum = new decimal(new int[] {
            99,
            0,
            0,
            -2147483648});
            this.Depth_New_CM_numericUpDown.Name = "Depth_New_CM_numericUpDown";
            // 
            // Depth_New_M_numericUpDown
            // 
            resources.ApplyResources(this.Depth_New_M_numericUpDown, "Depth_New_M_numericUpDown");
            this.Depth_New_M_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.Depth_New_M_numericUpDown.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.Depth_New_M_numericUpDown.Name = "Depth_New_M_numericUpDown";
            // 
            // Depth_New_Set_button
            // 
            resources.ApplyResources(this.Depth_New_Set_button, "Depth_New_Set_button");
            this.Depth_New_Set_button.Name = "Depth_New_Set_button";
            this.Depth_New_Set_button.Click += new System.EventHandler(this.Depth_New_Set_button_Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // Module_B_tab
            // 
            resources.ApplyResources(this.Module_B_tab, "Module_B_tab");
            this.Module_B_tab.Controls.Add(this.groupBox2);
            this.Module_B_tab.Controls.Add(this.Errors_Control);
            this.Module_B_tab.Controls.Add(this.groupBox1);
            this.Module_B_tab.Controls.Add(this.deviceNumbersControl);
            this.Module_B_tab.Controls.Add(this.DataB_Control);
            this.Module_B_tab.Name = "Module_B_tab";
            this.Module_B_tab.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.Gain_trackBar_0);
            this.groupBox2.Controls.Add(this.Gain_0_textBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // Gain_trackBar_0
            // 
            resources.ApplyResources(this.Gain_trackBar_0, "Gain_trackBar_0");
            this.Gain_trackBar_0.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Gain_trackBar_0.Maximum = 1000;
            this.Gain_trackBar_0.Name = "Gain_trackBar_0";
            this.Gain_trackBar_0.TickFrequency = 100;
            this.Gain_trackBar_0.Value = 10;
            this.Gain_trackBar_0.Scroll += new System.EventHandler(this.Gain_trackBar_0_Scroll);
            this.Gain_trackBar_0.ValueChanged += new System.EventHandler(this.Gain_trackBar_0_ValueChanged);
            // 
            // Gain_0_textBox
            // 
            resources.ApplyResources(this.Gain_0_textBox, "Gain_0_textBox");
            this.Gain_0_textBox.BackColor = System.Drawing.SystemColors.Window;
            this.Gain_0_textBox.Name = "Gain_0_textBox";
            this.Gain_0_textBox.ReadOnly = true;
            this.Gain_0_textBox.TabStop = false;
            // 
            // Errors_Control
            // 
            resources.ApplyResources(this.Errors_Control, "Errors_Control");
            this.Errors_Control.Caption = "Ошибки";
            this.Errors_Control.IsErrControl = false;
            this.Errors_Control.Name = "Errors_Control";
            this.Errors_Control.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.Pause_checkBox);
            this.groupBox1.Controls.Add(this.DataType_comboBox);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Pause_checkBox
            // 
            resources.ApplyResources(this.Pause_checkBox, "Pause_checkBox");
            this.Pause_checkBox.Name = "Pause_checkBox";
            this.Pause_checkBox.UseVisualStyleBackColor = true;
            // 
            // DataType_comboBox
            // 
            resources.ApplyResources(this.DataType_comboBox, "DataType_comboBox");
            this.DataType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DataType_comboBox.FormattingEnabled = true;
            this.DataType_comboBox.Items.AddRange(new object[] {
            resources.GetString("DataType_comboBox.Items"),
            resources.GetString("DataType_comboBox.Items1")});
            this.DataType_comboBox.Name = "DataType_comboBox";
            this.DataType_comboBox.TabStop = false;
            // 
            // deviceNumbersControl
            // 
            resources.ApplyResources(this.deviceNumbersControl, "deviceNumbersControl");
            this.deviceNumbersControl.Caption = "Номера приборов";
            this.deviceNumbersControl.IsErrControl = false;
            this.deviceNumbersControl.Name = "deviceNumbersControl";
            this.deviceNumbersControl.TabStop = false;
            // 
            // DataB_Control
            // 
            resources.ApplyResources(this.DataB_Control, "DataB_Control");
            this.DataB_Control.Cfg = null;
            this.DataB_Control.ChannelsName = "kb";
            this.DataB_Control.Data = new ushort[0];
            this.DataB_Control.Name = "DataB_Control";
            this.DataB_Control.UserExpression = "";
            // 
            // Module_C_tab
            // 
            resources.ApplyResources(this.Module_C_tab, "Module_C_tab");
            this.Module_C_tab.BackColor = System.Drawing.Color.Transparent;
            this.Module_C_tab.Controls.Add(this.v3PowerModeSwitchControl1);
            this.Module_C_tab.Controls.Add(this.voltage_ManageControl1);
            this.Module_C_tab.Name = "Module_C_tab";
            // 
            // v3PowerModeSwitchControl1
            // 
            resources.ApplyResources(this.v3PowerModeSwitchControl1, "v3PowerModeSwitchControl1");
            this.v3PowerModeSwitchControl1.Name = "v3PowerModeSwitchControl1";
            // 
            // voltage_ManageControl1
            // 
            resources.ApplyResources(this.voltage_ManageControl1, "voltage_ManageControl1");
            this.voltage_ManageControl1.Name = "voltage_ManageControl1";
            // 
            // Events_tabPage
            // 
            resources.ApplyResources(this.Events_tabPage, "Events_tabPage");
            this.Events_tabPage.Controls.Add(this.registratorEventsControl);
            this.Events_tabPage.Name = "Events_tabPage";
            this.Events_tabPage.UseVisualStyleBackColor = true;
            // 
            // registratorEventsControl
            // 
            resources.ApplyResources(this.registratorEventsControl, "registratorEventsControl");
            this.registratorEventsControl.Name = "registratorEventsControl";
            // 
            // V7TestForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "V7TestForm";
            this.tabControl.ResumeLayout(false);
            this.Module_A_tab.ResumeLayout(false);
            this.Module_A_tab.PerformLayout();
            this.SetDepth_groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Depth_New_CM_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Depth_New_M_numericUpDown)).EndInit();
            this.Module_B_tab.ResumeLayout(false);
            this.Module_B_tab.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_0)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Module_C_tab.ResumeLayout(false);
            this.Events_tabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage Module_A_tab;
        private Brideno.Controls.Registration.KBKAListControl DataA_Control;
        public System.Windows.Forms.CheckBox Reverse_checkBox;
        private Telbetec.Controls.RegDataInfoControl regDataInfoControl;
        private System.Windows.Forms.GroupBox SetDepth_groupBox;
        private System.Windows.Forms.Button Depth_Set_By_MM_button;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown Depth_New_CM_numericUpDown;
        private System.Windows.Forms.NumericUpDown Depth_New_M_numericUpDown;
        private System.Windows.Forms.Button Depth_New_Set_button;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TabPage Module_C_tab;
        private Brideno.Controls.Registrators.V3PowerModeSwitchControl v3PowerModeSwitchControl1;
        private Brideno.Controls.Registrators.Voltage_ManageControl voltage_ManageControl1;
        private System.Windows.Forms.TabPage Events_tabPage;
        private Brideno.Controls.RegistratorEventsControl registratorEventsControl;
        private System.Windows.Forms.TabPage Module_B_tab;
        private Brideno.Controls.Registrators.DevicesInfoListControl Errors_Control;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox Pause_checkBox;
        private System.Windows.Forms.ComboBox DataType_comboBox;
        private Brideno.Controls.Registrators.DevicesInfoListControl deviceNumbersControl;
        private Brideno.Controls.Registration.KBKAListControl DataB_Control;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TrackBar Gain_trackBar_0;
        private System.Windows.Forms.TextBox Gain_0_textBox;
    }
}
