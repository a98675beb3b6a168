using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Plugins
{
	public partial class SAP1Control : UserControl
	{
		private IContainer components;

		public ZedGraphCursorControl Circle_GraphControl;

		private Button CircleAuto_button;

		private Button CircleMinus_button;

		private Button CirclePlus_button;

		private ComboBox DatNum_comboBox;

		private CheckBox FixV_checkBox;

		private GroupBox groupBox1;

		private Label KlapAcp_label;

		private GroupBox Klap_groupBox;

		private Button KlapMinus_button;

		private Button KlapPlus_button;

		private TrackBar Porog_trackBar;

		private GroupBox Porog_groupBox;

		private Label Porog_label;

		private Panel Controls_panel;

		private Label Vozb_label;

		private GroupBox Vozb_groupBox;

		private TrackBar Vozb_trackBar;

		private ZedGraphCursorControl Wave_GraphControl;

		private DataGridView dataGridView;

		private Panel DeviceControl_panel;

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
			this.Klap_groupBox = new System.Windows.Forms.GroupBox();
			this.KlapMinus_button = new System.Windows.Forms.Button();
			this.KlapPlus_button = new System.Windows.Forms.Button();
			this.KlapAcp_label = new System.Windows.Forms.Label();
			this.Vozb_groupBox = new System.Windows.Forms.GroupBox();
			this.Vozb_label = new System.Windows.Forms.Label();
			this.Vozb_trackBar = new System.Windows.Forms.TrackBar();
			this.Porog_groupBox = new System.Windows.Forms.GroupBox();
			this.Porog_label = new System.Windows.Forms.Label();
			this.Porog_trackBar = new System.Windows.Forms.TrackBar();
			this.Controls_panel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.DatNum_comboBox = new System.Windows.Forms.ComboBox();
			this.FixV_checkBox = new System.Windows.Forms.CheckBox();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.DeviceControl_panel = new System.Windows.Forms.Panel();
			this.CircleMinus_button = new System.Windows.Forms.Button();
			this.CirclePlus_button = new System.Windows.Forms.Button();
			this.CircleAuto_button = new System.Windows.Forms.Button();
			this.Wave_GraphControl = new ZedGraph.ZedGraphCursorControl();
			this.Circle_GraphControl = new ZedGraph.ZedGraphCursorControl();
			this.Klap_groupBox.SuspendLayout();
			this.Vozb_groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.Vozb_trackBar).BeginInit();
			this.Porog_groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.Porog_trackBar).BeginInit();
			this.Controls_panel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.dataGridView).BeginInit();
			this.SuspendLayout();
			this.Klap_groupBox.Controls.Add(this.KlapMinus_button);
			this.Klap_groupBox.Controls.Add(this.KlapPlus_button);
			this.Klap_groupBox.Controls.Add(this.KlapAcp_label);
			this.Klap_groupBox.Location = new System.Drawing.Point(10, 3);
			this.Klap_groupBox.Name = "Klap_groupBox";
			this.Klap_groupBox.Size = new System.Drawing.Size(210, 56);
			this.Klap_groupBox.TabIndex = 2;
			this.Klap_groupBox.TabStop = false;
			this.Klap_groupBox.Text = "Клапанировка";
			this.KlapMinus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KlapMinus_button.ForeColor = System.Drawing.SystemColors.ControlText;
			this.KlapMinus_button.Location = new System.Drawing.Point(10, 21);
			this.KlapMinus_button.Name = "KlapMinus_button";
			this.KlapMinus_button.Size = new System.Drawing.Size(36, 26);
			this.KlapMinus_button.TabIndex = 2;
			this.KlapMinus_button.Text = "-";
			this.KlapMinus_button.UseVisualStyleBackColor = true;
			this.KlapMinus_button.Click += new System.EventHandler(this.KlapMinus_button_Click);
			this.KlapPlus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KlapPlus_button.ForeColor = System.Drawing.SystemColors.ControlText;
			this.KlapPlus_button.Location = new System.Drawing.Point(145, 21);
			this.KlapPlus_button.Name = "KlapPlus_button";
			this.KlapPlus_button.Size = new System.Drawing.Size(36, 26);
			this.KlapPlus_button.TabIndex = 1;
			this.KlapPlus_button.Text = "+";
			this.KlapPlus_button.UseVisualStyleBackColor = true;
			this.KlapPlus_button.Click += new System.EventHandler(this.KlapPlus_button_Click);
			this.KlapAcp_label.AutoSize = true;
			this.KlapAcp_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KlapAcp_label.ForeColor = System.Drawing.SystemColors.ControlText;
			this.KlapAcp_label.Location = new System.Drawing.Point(65, 21);
			this.KlapAcp_label.Name = "KlapAcp_label";
			this.KlapAcp_label.Size = new System.Drawing.Size(62, 24);
			this.KlapAcp_label.TabIndex = 0;
			this.KlapAcp_label.Text = "0 мкс";
			this.Vozb_groupBox.Controls.Add(this.Vozb_label);
			this.Vozb_groupBox.Controls.Add(this.Vozb_trackBar);
			this.Vozb_groupBox.Location = new System.Drawing.Point(14, 65);
			this.Vozb_groupBox.Name = "Vozb_groupBox";
			this.Vozb_groupBox.Size = new System.Drawing.Size(210, 60);
			this.Vozb_groupBox.TabIndex = 3;
			this.Vozb_groupBox.TabStop = false;
			this.Vozb_groupBox.Text = "Возбуждение";
			this.Vozb_label.AutoSize = true;
			this.Vozb_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Vozb_label.Location = new System.Drawing.Point(7, 44);
			this.Vozb_label.Name = "Vozb_label";
			this.Vozb_label.Size = new System.Drawing.Size(14, 13);
			this.Vozb_label.TabIndex = 1;
			this.Vozb_label.Text = "0";
			this.Vozb_trackBar.Location = new System.Drawing.Point(6, 15);
			this.Vozb_trackBar.Maximum = 15;
			this.Vozb_trackBar.Name = "Vozb_trackBar";
			this.Vozb_trackBar.Size = new System.Drawing.Size(198, 45);
			this.Vozb_trackBar.TabIndex = 0;
			this.Vozb_trackBar.ValueChanged += new System.EventHandler(this.Vozb_trackBar_ValueChanged);
			this.Porog_groupBox.Controls.Add(this.Porog_label);
			this.Porog_groupBox.Controls.Add(this.Porog_trackBar);
			this.Porog_groupBox.Location = new System.Drawing.Point(14, 125);
			this.Porog_groupBox.Name = "Porog_groupBox";
			this.Porog_groupBox.Size = new System.Drawing.Size(210, 64);
			this.Porog_groupBox.TabIndex = 3;
			this.Porog_groupBox.TabStop = false;
			this.Porog_groupBox.Text = "Порог";
			this.Porog_label.AutoSize = true;
			this.Porog_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Porog_label.Location = new System.Drawing.Point(7, 44);
			this.Porog_label.Name = "Porog_label";
			this.Porog_label.Size = new System.Drawing.Size(14, 13);
			this.Porog_label.TabIndex = 1;
			this.Porog_label.Text = "0";
			this.Porog_trackBar.Location = new System.Drawing.Point(6, 15);
			this.Porog_trackBar.Maximum = 256;
			this.Porog_trackBar.Name = "Porog_trackBar";
			this.Porog_trackBar.Size = new System.Drawing.Size(198, 45);
			this.Porog_trackBar.TabIndex = 0;
			this.Porog_trackBar.TickFrequency = 32;
			this.Porog_trackBar.ValueChanged += new System.EventHandler(this.Porog_trackBar_ValueChanged);
			this.Controls_panel.Controls.Add(this.Klap_groupBox);
			this.Controls_panel.Controls.Add(this.Vozb_groupBox);
			this.Controls_panel.Controls.Add(this.groupBox1);
			this.Controls_panel.Controls.Add(this.Porog_groupBox);
			this.Controls_panel.Location = new System.Drawing.Point(312, 3);
			this.Controls_panel.Name = "Controls_panel";
			this.Controls_panel.Size = new System.Drawing.Size(230, 242);
			this.Controls_panel.TabIndex = 5;
			this.groupBox1.Controls.Add(this.DatNum_comboBox);
			this.groupBox1.Location = new System.Drawing.Point(14, 191);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(99, 48);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Номер датчика";
			this.DatNum_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DatNum_comboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.DatNum_comboBox.FormattingEnabled = true;
			this.DatNum_comboBox.Location = new System.Drawing.Point(6, 19);
			this.DatNum_comboBox.Name = "DatNum_comboBox";
			this.DatNum_comboBox.Size = new System.Drawing.Size(77, 24);
			this.DatNum_comboBox.TabIndex = 12;
			this.DatNum_comboBox.SelectedIndexChanged += new System.EventHandler(this.DatNum_comboBox_SelectedIndexChanged);
			this.FixV_checkBox.AutoSize = true;
			this.FixV_checkBox.Checked = true;
			this.FixV_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.FixV_checkBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FixV_checkBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FixV_checkBox.Location = new System.Drawing.Point(312, 251);
			this.FixV_checkBox.Name = "FixV_checkBox";
			this.FixV_checkBox.Size = new System.Drawing.Size(189, 17);
			this.FixV_checkBox.TabIndex = 6;
			this.FixV_checkBox.Text = "Скорость звука = 1500 м/с";
			this.FixV_checkBox.UseVisualStyleBackColor = true;
			this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.ColumnHeadersVisible = false;
			this.dataGridView.Location = new System.Drawing.Point(170, 484);
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.dataGridView.Size = new System.Drawing.Size(372, 293);
			this.dataGridView.TabIndex = 10;
			this.dataGridView.VirtualMode = true;
			this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
			this.DeviceControl_panel.Location = new System.Drawing.Point(3, 484);
			this.DeviceControl_panel.Name = "DeviceControl_panel";
			this.DeviceControl_panel.Size = new System.Drawing.Size(161, 293);
			this.DeviceControl_panel.TabIndex = 11;
			this.CircleMinus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.CircleMinus_button.Location = new System.Drawing.Point(0, 0);
			this.CircleMinus_button.Name = "CircleMinus_button";
			this.CircleMinus_button.Size = new System.Drawing.Size(20, 20);
			this.CircleMinus_button.TabIndex = 12;
			this.CircleMinus_button.Text = "-";
			this.CircleMinus_button.UseVisualStyleBackColor = true;
			this.CircleMinus_button.Click += new System.EventHandler(this.CircleMinus_button_Click);
			this.CirclePlus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.CirclePlus_button.Location = new System.Drawing.Point(25, 0);
			this.CirclePlus_button.Name = "CirclePlus_button";
			this.CirclePlus_button.Size = new System.Drawing.Size(20, 20);
			this.CirclePlus_button.TabIndex = 13;
			this.CirclePlus_button.Text = "+";
			this.CirclePlus_button.UseVisualStyleBackColor = true;
			this.CirclePlus_button.Click += new System.EventHandler(this.CirclePlus_button_Click);
			this.CircleAuto_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.CircleAuto_button.Location = new System.Drawing.Point(50, 0);
			this.CircleAuto_button.Name = "CircleAuto_button";
			this.CircleAuto_button.Size = new System.Drawing.Size(45, 20);
			this.CircleAuto_button.TabIndex = 14;
			this.CircleAuto_button.Text = "авто";
			this.CircleAuto_button.UseVisualStyleBackColor = true;
			this.CircleAuto_button.Click += new System.EventHandler(this.CircleAuto_button_Click);
			this.Wave_GraphControl.CurrentCursor = null;
			this.Wave_GraphControl.CursorEnabled = false;
			this.Wave_GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
			this.Wave_GraphControl.CursorRemoveOnDBClick = true;
			this.Wave_GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
			this.Wave_GraphControl.IsEnableHWhellZoom = true;
			this.Wave_GraphControl.IsEnableVWhellZoom = true;
			this.Wave_GraphControl.Location = new System.Drawing.Point(0, 274);
			this.Wave_GraphControl.Name = "Wave_GraphControl";
			this.Wave_GraphControl.NextSelectionEveryTime = false;
			this.Wave_GraphControl.ScrollMaxX = 0;
			this.Wave_GraphControl.ScrollMaxY = 0;
			this.Wave_GraphControl.ScrollMaxY2 = 0;
			this.Wave_GraphControl.ScrollMinX = 0;
			this.Wave_GraphControl.ScrollMinY = 0;
			this.Wave_GraphControl.ScrollMinY2 = 0;
			this.Wave_GraphControl.SelectionIndex = -1;
			this.Wave_GraphControl.Size = new System.Drawing.Size(542, 204);
			this.Wave_GraphControl.TabIndex = 4;
			this.Circle_GraphControl.CurrentCursor = null;
			this.Circle_GraphControl.CursorEnabled = false;
			this.Circle_GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
			this.Circle_GraphControl.CursorRemoveOnDBClick = true;
			this.Circle_GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
			this.Circle_GraphControl.IsAntiAlias = true;
			this.Circle_GraphControl.IsEnableHWhellZoom = true;
			this.Circle_GraphControl.IsEnableVWhellZoom = true;
			this.Circle_GraphControl.Location = new System.Drawing.Point(0, 20);
			this.Circle_GraphControl.Name = "Circle_GraphControl";
			this.Circle_GraphControl.NextSelectionEveryTime = false;
			this.Circle_GraphControl.ScrollMaxX = 0;
			this.Circle_GraphControl.ScrollMaxY = 0;
			this.Circle_GraphControl.ScrollMaxY2 = 0;
			this.Circle_GraphControl.ScrollMinX = 0;
			this.Circle_GraphControl.ScrollMinY = 0;
			this.Circle_GraphControl.ScrollMinY2 = 0;
			this.Circle_GraphControl.SelectionIndex = -1;
			this.Circle_GraphControl.Size = new System.Drawing.Size(285, 248);
			this.Circle_GraphControl.TabIndex = 1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			base.Controls.Add(this.CircleAuto_button);
			base.Controls.Add(this.CirclePlus_button);
			base.Controls.Add(this.CircleMinus_button);
			base.Controls.Add(this.DeviceControl_panel);
			base.Controls.Add(this.dataGridView);
			base.Controls.Add(this.FixV_checkBox);
			base.Controls.Add(this.Controls_panel);
			base.Controls.Add(this.Wave_GraphControl);
			base.Controls.Add(this.Circle_GraphControl);
			base.Name = "SAP1Control";
			base.Size = new System.Drawing.Size(548, 780);
			base.Load += new System.EventHandler(this.SAP1Control_Load);
			this.Klap_groupBox.ResumeLayout(false);
			this.Klap_groupBox.PerformLayout();
			this.Vozb_groupBox.ResumeLayout(false);
			this.Vozb_groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.Vozb_trackBar).EndInit();
			this.Porog_groupBox.ResumeLayout(false);
			this.Porog_groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.Porog_trackBar).EndInit();
			this.Controls_panel.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.dataGridView).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
