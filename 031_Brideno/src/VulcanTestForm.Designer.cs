namespace Brideno
{
    partial class VulcanTestForm 
    {
    	/// <summary>
            /// Освобождение всех используемых ресурсов.
            /// </summary>
            /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
    
    		#region Код, автоматически созданный конструктором форм Windows
    
    		/// <summary>
    		/// Требуемый метод для поддержки конструктора — не изменяйте 
    		/// содержимое этого метода с помощью редактора кода.
    		/// </summary>
    		private void InitializeComponent()
    		{
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VulcanTestForm));
                Brideno.V6CableMode v6CableMode = new Brideno.V6CableMode();
                this.Module_C_tab = new System.Windows.Forms.TabPage();
                this.v6CableSwitchControl = new Brideno.Controls.V6CableSwitchControl();
                this.PowerTesLabel_label = new System.Windows.Forms.Label();
                this.v3PowerModeSwitchControl1 = new Brideno.Controls.Registrators.V3PowerModeSwitchControl();
                this.voltage_ManageControl1 = new Brideno.Controls.Registrators.Voltage_ManageControl();
                this.Module_B_tab = new System.Windows.Forms.TabPage();
                this.ModuleB_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this.GainsNumErr_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this.GainPorogSetControl = new Brideno.GainPorogSetControl();
                this.GainPorog_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
                this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                this.ErrAndNum_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this.Errors_Control = new Brideno.Controls.Registrators.DevicesInfoListControl();
                this.deviceNumbersControl = new Brideno.Controls.Registrators.DevicesInfoListControl();
                this.Buttons_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
                this.AutoGain_button = new System.Windows.Forms.Button();
                this.GainPorogDefault_button = new System.Windows.Forms.Button();
                this.KB_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this.DataB_Control = new Brideno.Controls.Registration.KBKAListControl();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.Pause_checkBox = new System.Windows.Forms.CheckBox();
                this.DataType_comboBox = new System.Windows.Forms.ComboBox();
                this.Module_A_tab = new System.Windows.Forms.TabPage();
                this.DataA_Control = new Brideno.Controls.Registration.KBKAListControl();
                this.label3 = new System.Windows.Forms.Label();
                this.ImmMode_comboBox = new System.Windows.Forms.ComboBox();
                this.CmBetweenMM_Set_button = new System.Windows.Forms.Button();
                this.label2 = new System.Windows.Forms.Label();
                this.CmBetweenMM_numericUpDown = new System.Windows.Forms.NumericUpDown();
                this.Reverse_checkBox = new System.Windows.Forms.CheckBox();
                this.regDataInfoControl = new Telbetec.Controls.RegDataInfoControl();
                this.SetDepth_groupBox = new System.Windows.Forms.GroupBox();
                this.Depth_Set_By_MM_button = new System.Windows.Forms.Button();
                this.label14 = new System.Windows.Forms.Label();
                this.Depth_New_CM_numericUpDown = new System.Windows.Forms.NumericUpDown();
                this.Depth_New_M_numericUpDown = new System.Windows.Forms.NumericUpDown();
                this.Depth_New_Set_button = new System.Windows.Forms.Button();
                this.label13 = new System.Windows.Forms.Label();
                this.tabControl = new System.Windows.Forms.TabControl();
                this.Events_tabPage = new System.Windows.Forms.TabPage();
                this.registratorEventsControl = new Brideno.Controls.RegistratorEventsControl();
                this.Module_C_tab.SuspendLayout();
                this.Module_B_tab.SuspendLayout();
                this.ModuleB_tableLayoutPanel.SuspendLayout();
                this.GainsNumErr_tableLayoutPanel.SuspendLayout();
                this.GainPorog_contextMenuStrip.SuspendLayout();
                this.ErrAndNum_tableLayoutPanel.SuspendLayout();
                this.Buttons_flowLayoutPanel.SuspendLayout();
                this.KB_tableLayoutPanel.SuspendLayout();
                this.groupBox1.SuspendLayout();
                this.Module_A_tab.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.CmBetweenMM_numericUpDown)).BeginInit();
                this.SetDepth_groupBox.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.Depth_New_CM_numericUpDown)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.Depth_New_M_numericUpDown)).BeginInit();
                this.tabControl.SuspendLayout();
                this.Events_tabPage.SuspendLayout();
                this.SuspendLayout();
                // 
                // Module_C_tab
                // 
                this.Module_C_tab.BackColor = System.Drawing.Color.Transparent;
                this.Module_C_tab.Controls.Add(this.v6CableSwitchControl);
                this.Module_C_tab.Controls.Add(this.PowerTesLabel_label);
                this.Module_C_tab.Controls.Add(this.v3PowerModeSwitchControl1);
                this.Module_C_tab.Controls.Add(this.voltage_ManageControl1);
                resources.ApplyResources(this.Module_C_tab, "Module_C_tab");
                this.Module_C_tab.Name = "Module_C_tab";
                // 
                // v6CableSwitchControl
                // 
                this.v6CableSwitchControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                resources.ApplyResources(this.v6CableSwitchControl, "v6CableSwitchControl");
                this.v6CableSwitchControl.Name = "v6CableSwitchControl";
                v6CableMode.Input1 = ((byte)(1));
                v6CableMode.Input2 = ((byte)(2));
                v6CableMode.Input3 = ((byte)(3));
                this.v6CableSwitchControl.Value = v6CableMode;
                // 
                // PowerTesLabel_label
                // 
                resources.ApplyResources(this.PowerTesLabel_label, "PowerTesLabel_label");
                this.PowerTesLabel_label.Name = "PowerTesLabel_label";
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
                // Module_B_tab
                // 
                this.Module_B_tab.BackColor = System.Drawing.Color.Transparent;
                this.Module_B_tab.Controls.Add(this.ModuleB_tableLayoutPanel);
                resources.ApplyResources(this.Module_B_tab, "Module_B_tab");
                this.Module_B_tab.Name = "Module_B_tab";
                // 
                // ModuleB_tableLayoutPanel
                // 
                resources.ApplyResources(this.ModuleB_tableLayoutPanel, "ModuleB_tableLayoutPanel");
                this.ModuleB_tableLayoutPanel.Controls.Add(this.GainsNumErr_tableLayoutPanel, 0, 0);
                this.ModuleB_tableLayoutPanel.Controls.Add(this.KB_tableLayoutPanel, 2, 0);
                this.ModuleB_tableLayoutPanel.Name = "ModuleB_tableLayoutPanel";
                // 
                // GainsNumErr_tableLayoutPanel
                // 
                resources.ApplyResources(this.GainsNumErr_tableLayoutPanel, "GainsNumErr_tableLayoutPanel");
                this.GainsNumErr_tableLayoutPanel.Controls.Add(this.GainPorogSetControl, 0, 0);
                this.GainsNumErr_tableLayoutPanel.Controls.Add(this.ErrAndNum_tableLayoutPanel, 0, 2);
                this.GainsNumErr_tableLayoutPanel.Controls.Add(this.Buttons_flowLayoutPanel, 0, 1);
                this.GainsNumErr_tableLayoutPanel.Name = "GainsNumErr_tableLayoutPanel";
                // 
                // GainPorogSetControl
                // 
                this.GainPorogSetControl.ContextMenuStrip = this.GainPorog_contextMenuStrip;
                resources.ApplyResources(this.GainPorogSetControl, "GainPorogSetControl");
                this.GainPorogSetControl.Name = "GainPorogSetControl";
                this.GainPorogSetControl.PorogGainChanged += new System.EventHandler<Brideno.PorogGainChangedEventArgs>(this.OnGainPorogSet);
                // 
                // GainPorog_contextMenuStrip
                // 
                this.GainPorog_contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
                this.GainPorog_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem,
            this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem});
                this.GainPorog_contextMenuStrip.Name = "GainPorog_contextMenuStrip";
                resources.ApplyResources(this.GainPorog_contextMenuStrip, "GainPorog_contextMenuStrip");
                // 
                // сохранитьЗначенияПоУмолчаниюToolStripMenuItem
                // 
                this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem.Name = "сохранитьЗначенияПоУмолчаниюToolStripMenuItem";
                resources.ApplyResources(this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem, "сохранитьЗначенияПоУмолчаниюToolStripMenuItem");
                this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem.Click += new System.EventHandler(this.сохранитьЗначенияПоУмолчаниюToolStripMenuItem_Click);
                // 
                // сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem
                // 
                this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem.Name = "сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem";
                resources.ApplyResources(this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem, "сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem");
                this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem.Click += new System.EventHandler(this.сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem_Click);
                // 
                // ErrAndNum_tableLayoutPanel
                // 
                resources.ApplyResources(this.ErrAndNum_tableLayoutPanel, "ErrAndNum_tableLayoutPanel");
                this.ErrAndNum_tableLayoutPanel.Controls.Add(this.Errors_Control, 1, 0);
                this.ErrAndNum_tableLayoutPanel.Controls.Add(this.deviceNumbersControl, 0, 0);
                this.ErrAndNum_tableLayoutPanel.Name = "ErrAndNum_tableLayoutPanel";
                // 
                // Errors_Control
                // 
                resources.ApplyResources(this.Errors_Control, "Errors_Control");
                this.Errors_Control.Caption = "Ошибки";
                this.Errors_Control.IsErrControl = false;
                this.Errors_Control.Name = "Errors_Control";
                this.Errors_Control.TabStop = false;
                this.Errors_Control.Load += new System.EventHandler(this.Errors_Control_Load);
                // 
                // deviceNumbersControl
                // 
                resources.ApplyResources(this.deviceNumbersControl, "deviceNumbersControl");
                this.deviceNumbersControl.Caption = "Номера приборов";
                this.deviceNumbersControl.IsErrControl = false;
                this.deviceNumbersControl.Name = "deviceNumbersControl";
                this.deviceNumbersControl.TabStop = false;
                this.deviceNumbersControl.Load += new System.EventHandler(this.deviceNumbersControl_Load);
                // 
                // Buttons_flowLayoutPanel
                // 
                resources.ApplyResources(this.Buttons_flowLayoutPanel, "Buttons_flowLayoutPanel");
                this.Buttons_flowLayoutPanel.Controls.Add(this.AutoGain_button);
                this.Buttons_flowLayoutPanel.Controls.Add(this.GainPorogDefault_button);
                this.Buttons_flowLayoutPanel.Name = "Buttons_flowLayoutPanel";
                // 
                // AutoGain_button
                // 
                resources.ApplyResources(this.AutoGain_button, "AutoGain_button");
                this.AutoGain_button.Name = "AutoGain_button";
                this.AutoGain_button.UseVisualStyleBackColor = true;
                this.AutoGain_button.Click += new System.EventHandler(this.AutoGain_button_Click);
                // 
                // GainPorogDefault_button
                // 
                resources.ApplyResources(this.GainPorogDefault_button, "GainPorogDefault_button");
                this.GainPorogDefault_button.Name = "GainPorogDefault_button";
                this.GainPorogDefault_button.UseVisualStyleBackColor = true;
                this.GainPorogDefault_button.Click += new System.EventHandler(this.GainPorogDefault_button_Click);
                // 
                // KB_tableLayoutPanel
                // 
                resources.ApplyResources(this.KB_tableLayoutPanel, "KB_tableLayoutPanel");
                this.KB_tableLayoutPanel.Controls.Add(this.DataB_Control, 0, 0);
                this.KB_tableLayoutPanel.Controls.Add(this.groupBox1, 0, 1);
                this.KB_tableLayoutPanel.Name = "KB_tableLayoutPanel";
                this.KB_tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.KB_tableLayoutPanel_Paint);
                // 
                // DataB_Control
                // 
                this.DataB_Control.Cfg = null;
                this.DataB_Control.ChannelsName = "kb";
                this.DataB_Control.Data = new ushort[0];
                resources.ApplyResources(this.DataB_Control, "DataB_Control");
                this.DataB_Control.Name = "DataB_Control";
                this.DataB_Control.UserExpression = "";
                // 
                // groupBox1
                // 
                this.groupBox1.Controls.Add(this.Pause_checkBox);
                this.groupBox1.Controls.Add(this.DataType_comboBox);
                resources.ApplyResources(this.groupBox1, "groupBox1");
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
                this.DataType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.DataType_comboBox.FormattingEnabled = true;
                this.DataType_comboBox.Items.AddRange(new object[] {
            resources.GetString("DataType_comboBox.Items"),
            resources.GetString("DataType_comboBox.Items1")});
                resources.ApplyResources(this.DataType_comboBox, "DataType_comboBox");
                this.DataType_comboBox.Name = "DataType_comboBox";
                this.DataType_comboBox.TabStop = false;
                // 
                // Module_A_tab
                // 
                this.Module_A_tab.BackColor = System.Drawing.Color.Transparent;
                this.Module_A_tab.Controls.Add(this.DataA_Control);
                this.Module_A_tab.Controls.Add(this.label3);
                this.Module_A_tab.Controls.Add(this.ImmMode_comboBox);
                this.Module_A_tab.Controls.Add(this.CmBetweenMM_Set_button);
                this.Module_A_tab.Controls.Add(this.label2);
                this.Module_A_tab.Controls.Add(this.CmBetweenMM_numericUpDown);
                this.Module_A_tab.Controls.Add(this.Reverse_checkBox);
                this.Module_A_tab.Controls.Add(this.regDataInfoControl);
                this.Module_A_tab.Controls.Add(this.SetDepth_groupBox);
                resources.ApplyResources(this.Module_A_tab, "Module_A_tab");
                this.Module_A_tab.Name = "Module_A_tab";
                this.Module_A_tab.Click += new System.EventHandler(this.Module_A_tab_Click);
                // 
                // DataA_Control
                // 
                this.DataA_Control.Cfg = null;
                this.DataA_Control.ChannelsName = "ka";
                this.DataA_Control.Data = new ushort[0];
                resources.ApplyResources(this.DataA_Control, "DataA_Control");
                this.DataA_Control.Name = "DataA_Control";
                this.DataA_Control.UserExpression = "";
                // 
                // label3
                // 
                resources.ApplyResources(this.label3, "label3");
                this.label3.Name = "label3";
                // 
                // ImmMode_comboBox
                // 
                this.ImmMode_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.ImmMode_comboBox.FormattingEnabled = true;
                this.ImmMode_comboBox.Items.AddRange(new object[] {
            resources.GetString("ImmMode_comboBox.Items"),
            resources.GetString("ImmMode_comboBox.Items1"),
            resources.GetString("ImmMode_comboBox.Items2")});
                resources.ApplyResources(this.ImmMode_comboBox, "ImmMode_comboBox");
                this.ImmMode_comboBox.Name = "ImmMode_comboBox";
                this.ImmMode_comboBox.SelectedIndexChanged += new System.EventHandler(this.ImmMode_comboBox_SelectedIndexChanged);
                // 
                // CmBetweenMM_Set_button
                // 
                resources.ApplyResources(this.CmBetweenMM_Set_button, "CmBetweenMM_Set_button");
                this.CmBetweenMM_Set_button.Name = "CmBetweenMM_Set_button";
                this.CmBetweenMM_Set_button.UseVisualStyleBackColor = true;
                this.CmBetweenMM_Set_button.Click += new System.EventHandler(this.CmBetweenMM_Set_button_Click);
                // 
                // label2
                // 
                resources.ApplyResources(this.label2, "label2");
                this.label2.Name = "label2";
                // 
                // CmBetweenMM_numericUpDown
                // 
                resources.ApplyResources(this.CmBetweenMM_numericUpDown, "CmBetweenMM_numericUpDown");
                this.CmBetweenMM_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
                this.CmBetweenMM_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
                this.CmBetweenMM_numericUpDown.Name = "CmBetweenMM_numericUpDown";
                this.CmBetweenMM_numericUpDown.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
                // 
                // Reverse_checkBox
                // 
                resources.ApplyResources(this.Reverse_checkBox, "Reverse_checkBox");
                this.Reverse_checkBox.Name = "Reverse_checkBox";
                this.Reverse_checkBox.UseVisualStyleBackColor = true;
                this.Reverse_checkBox.CheckedChanged += new System.EventHandler(this.Reverse_checkBox_CheckedChanged);
                // 
                // regDataInfoControl
                // 
                resources.ApplyResources(this.regDataInfoControl, "regDataInfoControl");
                this.regDataInfoControl.Name = "regDataInfoControl";
                // 
                // SetDepth_groupBox
                // 
                this.SetDepth_groupBox.Controls.Add(this.Depth_Set_By_MM_button);
                this.SetDepth_groupBox.Controls.Add(this.label14);
                this.SetDepth_groupBox.Controls.Add(this.Depth_New_CM_numericUpDown);
                this.SetDepth_groupBox.Controls.Add(this.Depth_New_M_numericUpDown);
                this.SetDepth_groupBox.Controls.Add(this.Depth_New_Set_button);
                this.SetDepth_groupBox.Controls.Add(this.label13);
                resources.ApplyResources(this.SetDepth_groupBox, "SetDepth_groupBox");
                this.SetDepth_groupBox.Name = "SetDepth_groupBox";
                this.SetDepth_groupBox.TabStop = false;
                // 
                // Depth_Set_By_MM_button
                // 
                resources.ApplyResources(this.Depth_Set_By_MM_button, "Depth_Set_By_MM_button");
                this.Depth_Set_By_MM_button.Name = "Depth_Set_By_MM_button";
                this.Depth_Set_By_MM_button.UseVisualStyleBackColor = true;
                this.Depth_Set_By_MM_button.Click += new System.EventHandler(this.Depth_Set_By_MM_button_Click);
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
                // tabControl
                // 
                this.tabControl.Controls.Add(this.Module_A_tab);
                this.tabControl.Controls.Add(this.Module_B_tab);
                this.tabControl.Controls.Add(this.Module_C_tab);
                this.tabControl.Controls.Add(this.Events_tabPage);
                resources.ApplyResources(this.tabControl, "tabControl");
                this.tabControl.Name = "tabControl";
                this.tabControl.SelectedIndex = 0;
                this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
                // 
                // Events_tabPage
                // 
                this.Events_tabPage.Controls.Add(this.registratorEventsControl);
                resources.ApplyResources(this.Events_tabPage, "Events_tabPage");
                this.Events_tabPage.Name = "Events_tabPage";
                this.Events_tabPage.UseVisualStyleBackColor = true;
                // 
                // registratorEventsControl
                // 
                resources.ApplyResources(this.registratorEventsControl, "registratorEventsControl");
                this.registratorEventsControl.Name = "registratorEventsControl";
                this.registratorEventsControl.VisibleChanged += new System.EventHandler(this.registratorEventsControl_VisibleChanged);
                // 
                // VulcanTestForm
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.tabControl);
                this.DoubleBuffered = true;
                this.Name = "VulcanTestForm";
                this.Module_C_tab.ResumeLayout(false);
                this.Module_C_tab.PerformLayout();
                this.Module_B_tab.ResumeLayout(false);
                this.ModuleB_tableLayoutPanel.ResumeLayout(false);
                this.GainsNumErr_tableLayoutPanel.ResumeLayout(false);
                this.GainsNumErr_tableLayoutPanel.PerformLayout();
                this.GainPorog_contextMenuStrip.ResumeLayout(false);
                this.ErrAndNum_tableLayoutPanel.ResumeLayout(false);
                this.ErrAndNum_tableLayoutPanel.PerformLayout();
                this.Buttons_flowLayoutPanel.ResumeLayout(false);
                this.Buttons_flowLayoutPanel.PerformLayout();
                this.KB_tableLayoutPanel.ResumeLayout(false);
                this.groupBox1.ResumeLayout(false);
                this.groupBox1.PerformLayout();
                this.Module_A_tab.ResumeLayout(false);
                this.Module_A_tab.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.CmBetweenMM_numericUpDown)).EndInit();
                this.SetDepth_groupBox.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.Depth_New_CM_numericUpDown)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.Depth_New_M_numericUpDown)).EndInit();
                this.tabControl.ResumeLayout(false);
                this.Events_tabPage.ResumeLayout(false);
                this.ResumeLayout(false);
            }

            #endregion
        }
    
    
    
    partial class VulcanTestForm {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage Module_C_tab;
        private System.Windows.Forms.TabPage Module_B_tab;
        private System.Windows.Forms.TabPage Module_A_tab;
        private System.Windows.Forms.Button Depth_Set_By_MM_button;
        private System.Windows.Forms.Button Depth_New_Set_button;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown Depth_New_M_numericUpDown;
        private System.Windows.Forms.NumericUpDown Depth_New_CM_numericUpDown;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TabControl tabControl;
        private Brideno.GainPorogSetControl GainPorogSetControl;
        private System.Windows.Forms.GroupBox SetDepth_groupBox;
        private Telbetec.Controls.RegDataInfoControl regDataInfoControl;
        public System.Windows.Forms.CheckBox Reverse_checkBox;
        private System.Windows.Forms.NumericUpDown CmBetweenMM_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button CmBetweenMM_Set_button;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox ImmMode_comboBox;
        private Brideno.Controls.Registration.KBKAListControl DataB_Control;
        private Brideno.Controls.Registration.KBKAListControl DataA_Control;
        private System.Windows.Forms.ComboBox DataType_comboBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private Brideno.Controls.Registrators.Voltage_ManageControl voltage_ManageControl1;
        private System.Windows.Forms.TableLayoutPanel ModuleB_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel KB_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel GainsNumErr_tableLayoutPanel;
        private Brideno.Controls.Registrators.V3PowerModeSwitchControl v3PowerModeSwitchControl1;
        private System.Windows.Forms.CheckBox Pause_checkBox;
        private System.Windows.Forms.TableLayoutPanel ErrAndNum_tableLayoutPanel;
        private Brideno.Controls.Registrators.DevicesInfoListControl Errors_Control;
        private Brideno.Controls.Registrators.DevicesInfoListControl deviceNumbersControl;
        private System.Windows.Forms.Button AutoGain_button;
        private System.Windows.Forms.Label PowerTesLabel_label;
        private System.Windows.Forms.ContextMenuStrip GainPorog_contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem сохранитьЗначенияПоУмолчаниюToolStripMenuItem;
        private System.Windows.Forms.TabPage Events_tabPage;
        private Brideno.Controls.RegistratorEventsControl registratorEventsControl;
        private Brideno.Controls.V6CableSwitchControl v6CableSwitchControl;
        private System.Windows.Forms.FlowLayoutPanel Buttons_flowLayoutPanel;
        private System.Windows.Forms.Button GainPorogDefault_button;
        private System.Windows.Forms.ToolStripMenuItem сохранитьТекущиеЗначенияДляДрайвераxmlToolStripMenuItem;
    }
}
