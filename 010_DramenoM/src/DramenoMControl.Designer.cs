namespace DramenoM
{
	partial class DramenoMControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Info_label = new System.Windows.Forms.Label();
			this.Info_groupBox = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.DecodeRS_checkBox = new System.Windows.Forms.CheckBox();
			this.Tools_groupBox = new System.Windows.Forms.GroupBox();
			this.Tools_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SHM_groupBox = new System.Windows.Forms.GroupBox();
			this.ShmGain_button = new System.Windows.Forms.Button();
			this.ShmGain_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.ShMode_button = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.LoadingAsm_label = new System.Windows.Forms.Label();
			this.Error_label = new System.Windows.Forms.Label();
			this.StationStatus_label = new System.Windows.Forms.Label();
			this.Station_groupBox = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.Info_groupBox.SuspendLayout();
			this.panel1.SuspendLayout();
			this.Tools_groupBox.SuspendLayout();
			this.Tools_flowLayoutPanel.SuspendLayout();
			this.SHM_groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShmGain_numericUpDown)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.Station_groupBox.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// Info_label
			// 
			this.Info_label.AutoSize = true;
			this.Info_label.Location = new System.Drawing.Point(3, 29);
			this.Info_label.Name = "Info_label";
			this.Info_label.Size = new System.Drawing.Size(13, 13);
			this.Info_label.TabIndex = 0;
			this.Info_label.Text = "--";
			// 
			// Info_groupBox
			// 
			this.Info_groupBox.AutoSize = true;
			this.Info_groupBox.Controls.Add(this.panel1);
			this.Info_groupBox.Location = new System.Drawing.Point(3, 3);
			this.Info_groupBox.Name = "Info_groupBox";
			this.Info_groupBox.Size = new System.Drawing.Size(182, 83);
			this.Info_groupBox.TabIndex = 1;
			this.Info_groupBox.TabStop = false;
			this.Info_groupBox.Text = "Прием";
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.Controls.Add(this.DecodeRS_checkBox);
			this.panel1.Controls.Add(this.Info_label);
			this.panel1.Location = new System.Drawing.Point(6, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(170, 48);
			this.panel1.TabIndex = 1;
			// 
			// DecodeRS_checkBox
			// 
			this.DecodeRS_checkBox.AutoSize = true;
			this.DecodeRS_checkBox.Checked = true;
			this.DecodeRS_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DecodeRS_checkBox.Location = new System.Drawing.Point(6, 3);
			this.DecodeRS_checkBox.Name = "DecodeRS_checkBox";
			this.DecodeRS_checkBox.Size = new System.Drawing.Size(118, 17);
			this.DecodeRS_checkBox.TabIndex = 1;
			this.DecodeRS_checkBox.Text = "Декодировать RS";
			this.DecodeRS_checkBox.UseVisualStyleBackColor = true;
			this.DecodeRS_checkBox.CheckedChanged += new System.EventHandler(this.DecodeRS_checkBox_CheckedChanged);
			// 
			// Tools_groupBox
			// 
			this.Tools_groupBox.AutoSize = true;
			this.Tools_groupBox.Controls.Add(this.Tools_flowLayoutPanel);
			this.Tools_groupBox.Location = new System.Drawing.Point(3, 190);
			this.Tools_groupBox.Name = "Tools_groupBox";
			this.Tools_groupBox.Size = new System.Drawing.Size(182, 144);
			this.Tools_groupBox.TabIndex = 2;
			this.Tools_groupBox.TabStop = false;
			this.Tools_groupBox.Text = "Приборы:";
			this.Tools_groupBox.Visible = false;
			// 
			// Tools_flowLayoutPanel
			// 
			this.Tools_flowLayoutPanel.AutoSize = true;
			this.Tools_flowLayoutPanel.Controls.Add(this.SHM_groupBox);
			this.Tools_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.Tools_flowLayoutPanel.Location = new System.Drawing.Point(6, 19);
			this.Tools_flowLayoutPanel.Name = "Tools_flowLayoutPanel";
			this.Tools_flowLayoutPanel.Size = new System.Drawing.Size(170, 106);
			this.Tools_flowLayoutPanel.TabIndex = 0;
			this.Tools_flowLayoutPanel.WrapContents = false;
			// 
			// SHM_groupBox
			// 
			this.SHM_groupBox.Controls.Add(this.ShmGain_button);
			this.SHM_groupBox.Controls.Add(this.ShmGain_numericUpDown);
			this.SHM_groupBox.Controls.Add(this.label1);
			this.SHM_groupBox.Controls.Add(this.ShMode_button);
			this.SHM_groupBox.Location = new System.Drawing.Point(3, 3);
			this.SHM_groupBox.Name = "SHM_groupBox";
			this.SHM_groupBox.Size = new System.Drawing.Size(158, 100);
			this.SHM_groupBox.TabIndex = 5;
			this.SHM_groupBox.TabStop = false;
			this.SHM_groupBox.Text = "Кедр-М-ШМ";
			this.SHM_groupBox.Visible = false;
			// 
			// ShmGain_button
			// 
			this.ShmGain_button.Location = new System.Drawing.Point(68, 67);
			this.ShmGain_button.Name = "ShmGain_button";
			this.ShmGain_button.Size = new System.Drawing.Size(75, 23);
			this.ShmGain_button.TabIndex = 4;
			this.ShmGain_button.Text = "Установить";
			this.ShmGain_button.UseVisualStyleBackColor = true;
			this.ShmGain_button.Click += new System.EventHandler(this.ShmGain_button_Click);
			// 
			// ShmGain_numericUpDown
			// 
			this.ShmGain_numericUpDown.Location = new System.Drawing.Point(8, 70);
			this.ShmGain_numericUpDown.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.ShmGain_numericUpDown.Name = "ShmGain_numericUpDown";
			this.ShmGain_numericUpDown.Size = new System.Drawing.Size(54, 20);
			this.ShmGain_numericUpDown.TabIndex = 3;
			this.ShmGain_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 54);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(57, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Усиление";
			// 
			// ShMode_button
			// 
			this.ShMode_button.Location = new System.Drawing.Point(9, 24);
			this.ShMode_button.Name = "ShMode_button";
			this.ShMode_button.Size = new System.Drawing.Size(132, 23);
			this.ShMode_button.TabIndex = 1;
			this.ShMode_button.Text = "Режим работы";
			this.ShMode_button.UseVisualStyleBackColor = true;
			this.ShMode_button.Click += new System.EventHandler(this.ShMode_button_Click);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.Info_groupBox);
			this.flowLayoutPanel1.Controls.Add(this.Station_groupBox);
			this.flowLayoutPanel1.Controls.Add(this.LoadingAsm_label);
			this.flowLayoutPanel1.Controls.Add(this.Tools_groupBox);
			this.flowLayoutPanel1.Controls.Add(this.Error_label);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(235, 350);
			this.flowLayoutPanel1.TabIndex = 3;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// LoadingAsm_label
			// 
			this.LoadingAsm_label.AutoSize = true;
			this.LoadingAsm_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.LoadingAsm_label.Location = new System.Drawing.Point(3, 152);
			this.LoadingAsm_label.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.LoadingAsm_label.Name = "LoadingAsm_label";
			this.LoadingAsm_label.Size = new System.Drawing.Size(229, 32);
			this.LoadingAsm_label.TabIndex = 6;
			this.LoadingAsm_label.Text = "Определение состава сборки\r\nПожалуйста, подождите...";
			this.LoadingAsm_label.Visible = false;
			// 
			// Error_label
			// 
			this.Error_label.AutoSize = true;
			this.Error_label.ForeColor = System.Drawing.Color.Red;
			this.Error_label.Location = new System.Drawing.Point(3, 337);
			this.Error_label.Name = "Error_label";
			this.Error_label.Size = new System.Drawing.Size(13, 13);
			this.Error_label.TabIndex = 3;
			this.Error_label.Text = "--";
			this.Error_label.Visible = false;
			// 
			// StationStatus_label
			// 
			this.StationStatus_label.AutoSize = true;
			this.StationStatus_label.Location = new System.Drawing.Point(6, 3);
			this.StationStatus_label.Margin = new System.Windows.Forms.Padding(3);
			this.StationStatus_label.Name = "StationStatus_label";
			this.StationStatus_label.Size = new System.Drawing.Size(13, 13);
			this.StationStatus_label.TabIndex = 7;
			this.StationStatus_label.Text = "--";
			// 
			// Station_groupBox
			// 
			this.Station_groupBox.AutoSize = true;
			this.Station_groupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Station_groupBox.Controls.Add(this.panel2);
			this.Station_groupBox.Location = new System.Drawing.Point(3, 92);
			this.Station_groupBox.Name = "Station_groupBox";
			this.Station_groupBox.Size = new System.Drawing.Size(182, 57);
			this.Station_groupBox.TabIndex = 8;
			this.Station_groupBox.TabStop = false;
			this.Station_groupBox.Text = "Запись на точках";
			this.Station_groupBox.Visible = false;
			// 
			// panel2
			// 
			this.panel2.AutoSize = true;
			this.panel2.Controls.Add(this.StationStatus_label);
			this.panel2.Location = new System.Drawing.Point(12, 19);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(164, 19);
			this.panel2.TabIndex = 8;
			// 
			// DramenoMControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "DramenoMControl";
			this.Size = new System.Drawing.Size(241, 427);
			this.Tag = "КЕДР-М";
			this.Info_groupBox.ResumeLayout(false);
			this.Info_groupBox.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.Tools_groupBox.ResumeLayout(false);
			this.Tools_groupBox.PerformLayout();
			this.Tools_flowLayoutPanel.ResumeLayout(false);
			this.SHM_groupBox.ResumeLayout(false);
			this.SHM_groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ShmGain_numericUpDown)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.Station_groupBox.ResumeLayout(false);
			this.Station_groupBox.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label Info_label;
		private System.Windows.Forms.GroupBox Info_groupBox;
		private System.Windows.Forms.GroupBox Tools_groupBox;
		private System.Windows.Forms.FlowLayoutPanel Tools_flowLayoutPanel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label Error_label;
		private System.Windows.Forms.Button ShMode_button;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox SHM_groupBox;
		private System.Windows.Forms.Button ShmGain_button;
		private System.Windows.Forms.NumericUpDown ShmGain_numericUpDown;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox DecodeRS_checkBox;
		private System.Windows.Forms.Label LoadingAsm_label;
		public System.Windows.Forms.Label StationStatus_label;
		private System.Windows.Forms.GroupBox Station_groupBox;
		private System.Windows.Forms.Panel panel2;
	}
}
