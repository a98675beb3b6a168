namespace Registration3
{
    partial class RegByTimeDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegByTimeDlg));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.Cursor_toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.HideLeft_button = new System.Windows.Forms.Button();
            this.Left_panel = new System.Windows.Forms.Panel();
            this.Curves_checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.Params_groupBox = new System.Windows.Forms.GroupBox();
            this.Stretch_checkBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TimeDiff_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.TimeSk_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.AddValues_button = new System.Windows.Forms.Button();
            this.SaveValues_button = new System.Windows.Forms.Button();
            this.WatchGraph_checkBox = new System.Windows.Forms.CheckBox();
            this.SelectAll_button = new System.Windows.Forms.Button();
            this.ClearSelectef_button = new System.Windows.Forms.Button();
            this.StartStop_toolStrip = new System.Windows.Forms.ToolStrip();
            this.StartRecord_StripButton = new System.Windows.Forms.ToolStripButton();
            this.StopRecord_StripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Depth_toolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Status_toolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.RecTime_toolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.Clock_timer = new System.Windows.Forms.Timer(this.components);
            this.Graph_Control = new ZedGraph.ZedGraphCursorControl();
            this.RegType_enumCombpBox = new Brideno.Controls.EnumCombpBox();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.Left_panel.SuspendLayout();
            this.Params_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TimeDiff_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeSk_numericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.StartStop_toolStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.toolStripContainer.ContentPanel.Controls.Add(this.Graph_Control);
            this.toolStripContainer.ContentPanel.Controls.Add(this.HideLeft_button);
            this.toolStripContainer.ContentPanel.Controls.Add(this.Left_panel);
            this.toolStripContainer.ContentPanel.Controls.Add(this.WatchGraph_checkBox);
            this.toolStripContainer.ContentPanel.Controls.Add(this.SelectAll_button);
            this.toolStripContainer.ContentPanel.Controls.Add(this.ClearSelectef_button);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.StartStop_toolStrip);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Cursor_toolStripStatusLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // Cursor_toolStripStatusLabel
            // 
            resources.ApplyResources(this.Cursor_toolStripStatusLabel, "Cursor_toolStripStatusLabel");
            this.Cursor_toolStripStatusLabel.Name = "Cursor_toolStripStatusLabel";
            // 
            // HideLeft_button
            // 
            resources.ApplyResources(this.HideLeft_button, "HideLeft_button");
            this.HideLeft_button.Name = "HideLeft_button";
            this.HideLeft_button.UseVisualStyleBackColor = true;
            this.HideLeft_button.Click += new System.EventHandler(this.HideLeft_button_Click);
            // 
            // Left_panel
            // 
            this.Left_panel.Controls.Add(this.Curves_checkedListBox);
            this.Left_panel.Controls.Add(this.Params_groupBox);
            this.Left_panel.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.Left_panel, "Left_panel");
            this.Left_panel.Name = "Left_panel";
            // 
            // Curves_checkedListBox
            // 
            resources.ApplyResources(this.Curves_checkedListBox, "Curves_checkedListBox");
            this.Curves_checkedListBox.FormattingEnabled = true;
            this.Curves_checkedListBox.Name = "Curves_checkedListBox";
            this.Curves_checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Curves_checkedListBox_ItemCheck);
            this.Curves_checkedListBox.SelectedIndexChanged += new System.EventHandler(this.Curves_checkedListBox_SelectedIndexChanged);
            // 
            // Params_groupBox
            // 
            resources.ApplyResources(this.Params_groupBox, "Params_groupBox");
            this.Params_groupBox.Controls.Add(this.Stretch_checkBox);
            this.Params_groupBox.Controls.Add(this.label2);
            this.Params_groupBox.Controls.Add(this.RegType_enumCombpBox);
            this.Params_groupBox.Controls.Add(this.TimeDiff_numericUpDown);
            this.Params_groupBox.Controls.Add(this.TimeSk_numericUpDown);
            this.Params_groupBox.Controls.Add(this.label3);
            this.Params_groupBox.Controls.Add(this.label1);
            this.Params_groupBox.Name = "Params_groupBox";
            this.Params_groupBox.TabStop = false;
            // 
            // Stretch_checkBox
            // 
            resources.ApplyResources(this.Stretch_checkBox, "Stretch_checkBox");
            this.Stretch_checkBox.Name = "Stretch_checkBox";
            this.Stretch_checkBox.UseVisualStyleBackColor = true;
            this.Stretch_checkBox.CheckedChanged += new System.EventHandler(this.Stretch_checkBox_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TimeDiff_numericUpDown
            // 
            resources.ApplyResources(this.TimeDiff_numericUpDown, "TimeDiff_numericUpDown");
            this.TimeDiff_numericUpDown.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
            this.TimeDiff_numericUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.TimeDiff_numericUpDown.Name = "TimeDiff_numericUpDown";
            this.TimeDiff_numericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.TimeDiff_numericUpDown.ValueChanged += new System.EventHandler(this.TimeDiff_numericUpDown_ValueChanged);
            // 
            // TimeSk_numericUpDown
            // 
            resources.ApplyResources(this.TimeSk_numericUpDown, "TimeSk_numericUpDown");
            this.TimeSk_numericUpDown.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.TimeSk_numericUpDown.Name = "TimeSk_numericUpDown";
            this.TimeSk_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TimeSk_numericUpDown.ValueChanged += new System.EventHandler(this.TimeSk_numericUpDown_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.AddValues_button);
            this.groupBox1.Controls.Add(this.SaveValues_button);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // AddValues_button
            // 
            resources.ApplyResources(this.AddValues_button, "AddValues_button");
            this.AddValues_button.Name = "AddValues_button";
            this.AddValues_button.UseVisualStyleBackColor = true;
            this.AddValues_button.Click += new System.EventHandler(this.AddValues_button_Click);
            // 
            // SaveValues_button
            // 
            resources.ApplyResources(this.SaveValues_button, "SaveValues_button");
            this.SaveValues_button.Name = "SaveValues_button";
            this.SaveValues_button.UseVisualStyleBackColor = true;
            this.SaveValues_button.Click += new System.EventHandler(this.SaveValues_button_Click);
            // 
            // WatchGraph_checkBox
            // 
            resources.ApplyResources(this.WatchGraph_checkBox, "WatchGraph_checkBox");
            this.WatchGraph_checkBox.Checked = true;
            this.WatchGraph_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.WatchGraph_checkBox.Name = "WatchGraph_checkBox";
            this.WatchGraph_checkBox.UseVisualStyleBackColor = true;
            // 
            // SelectAll_button
            // 
            resources.ApplyResources(this.SelectAll_button, "SelectAll_button");
            this.SelectAll_button.Name = "SelectAll_button";
            this.SelectAll_button.UseVisualStyleBackColor = true;
            this.SelectAll_button.Click += new System.EventHandler(this.SelectAll_button_Click);
            // 
            // ClearSelectef_button
            // 
            resources.ApplyResources(this.ClearSelectef_button, "ClearSelectef_button");
            this.ClearSelectef_button.Name = "ClearSelectef_button";
            this.ClearSelectef_button.UseVisualStyleBackColor = true;
            this.ClearSelectef_button.Click += new System.EventHandler(this.ClearSelectef_button_Click);
            // 
            // StartStop_toolStrip
            // 
            resources.ApplyResources(this.StartStop_toolStrip, "StartStop_toolStrip");
            this.StartStop_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.StartStop_toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.StartStop_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartRecord_StripButton,
            this.StopRecord_StripButton,
            this.toolStripSeparator1,
            this.Depth_toolStripLabel});
            this.StartStop_toolStrip.Name = "StartStop_toolStrip";
            // 
            // StartRecord_StripButton
            // 
            this.StartRecord_StripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.StartRecord_StripButton, "StartRecord_StripButton");
            this.StartRecord_StripButton.Name = "StartRecord_StripButton";
            this.StartRecord_StripButton.Click += new System.EventHandler(this.StartRecord_StripButton_Click);
            // 
            // StopRecord_StripButton
            // 
            this.StopRecord_StripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.StopRecord_StripButton, "StopRecord_StripButton");
            this.StopRecord_StripButton.Name = "StopRecord_StripButton";
            this.StopRecord_StripButton.Click += new System.EventHandler(this.StopRecord_StripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // Depth_toolStripLabel
            // 
            resources.ApplyResources(this.Depth_toolStripLabel, "Depth_toolStripLabel");
            this.Depth_toolStripLabel.Name = "Depth_toolStripLabel";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.Status_toolStripLabel,
            this.RecTime_toolStripLabel,
            this.toolStripSeparator3});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // Status_toolStripLabel
            // 
            resources.ApplyResources(this.Status_toolStripLabel, "Status_toolStripLabel");
            this.Status_toolStripLabel.ForeColor = System.Drawing.Color.Red;
            this.Status_toolStripLabel.Name = "Status_toolStripLabel";
            // 
            // RecTime_toolStripLabel
            // 
            resources.ApplyResources(this.RecTime_toolStripLabel, "RecTime_toolStripLabel");
            this.RecTime_toolStripLabel.Name = "RecTime_toolStripLabel";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // Clock_timer
            // 
            this.Clock_timer.Enabled = true;
            this.Clock_timer.Interval = 1000;
            this.Clock_timer.Tick += new System.EventHandler(this.Clock_timer_Tick);
            // 
            // Graph_Control
            // 
            this.Graph_Control.CurrentCursor = null;
            this.Graph_Control.CursorEnabled = true;
            this.Graph_Control.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.Graph_Control.CursorRemoveOnDBClick = true;
            this.Graph_Control.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.Graph_Control.IsEnableHWhellZoom = true;
            this.Graph_Control.IsEnableHZoom = false;
            this.Graph_Control.IsEnableVWhellZoom = true;
            resources.ApplyResources(this.Graph_Control, "Graph_Control");
            this.Graph_Control.Name = "Graph_Control";
            this.Graph_Control.NextSelectionEveryTime = false;
            this.Graph_Control.ScrollMaxX = 0D;
            this.Graph_Control.ScrollMaxY = 0D;
            this.Graph_Control.ScrollMaxY2 = 0D;
            this.Graph_Control.ScrollMinX = 0D;
            this.Graph_Control.ScrollMinY = 0D;
            this.Graph_Control.ScrollMinY2 = 0D;
            this.Graph_Control.SelectionIndex = -1;
            this.Graph_Control.SelectionsEnabled = true;
            this.Graph_Control.CursorWasSet += new System.EventHandler<ZedGraph.ZedGraphCursorSetEventArgs>(this.GraphControl_CursorWasSet);
            this.Graph_Control.CursorRemoved += new System.EventHandler<System.EventArgs>(this.GraphControl_CursorRemoved);
            // 
            // RegType_enumCombpBox
            // 
            resources.ApplyResources(this.RegType_enumCombpBox, "RegType_enumCombpBox");
            this.RegType_enumCombpBox.Name = "RegType_enumCombpBox";
            this.RegType_enumCombpBox.Selected = null;
            this.RegType_enumCombpBox.SelectedItemChanged += new System.EventHandler<System.EventArgs>(this.RegType_enumCombpBox_SelectedItemChanged);
            this.RegType_enumCombpBox.Load += new System.EventHandler(this.RegType_enumCombpBox_Load);
            // 
            // RegByTimeDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = "RegByTimeDlg";
            this.Deactivate += new System.EventHandler(this.RegByTimeDlg_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RegOnPointDlg_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RegOnPointDlg_FormClosed);
            this.Shown += new System.EventHandler(this.RegByTimeDlg_Shown);
            this.LocationChanged += new System.EventHandler(this.RegByTimeDlg_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.RegByTimeDlg_SizeChanged);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.Left_panel.ResumeLayout(false);
            this.Params_groupBox.ResumeLayout(false);
            this.Params_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TimeDiff_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TimeSk_numericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.StartStop_toolStrip.ResumeLayout(false);
            this.StartStop_toolStrip.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ZedGraph.ZedGraphCursorControl Graph_Control;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.CheckedListBox Curves_checkedListBox;
        private System.Windows.Forms.ToolStrip StartStop_toolStrip;
        private System.Windows.Forms.ToolStripButton StartRecord_StripButton;
        private System.Windows.Forms.ToolStripButton StopRecord_StripButton;
        private System.Windows.Forms.NumericUpDown TimeSk_numericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox Params_groupBox;
        private System.Windows.Forms.Button SaveValues_button;
        private System.Windows.Forms.Button AddValues_button;
        private Brideno.Controls.EnumCombpBox RegType_enumCombpBox;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel Status_toolStripLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox Stretch_checkBox;
        private System.Windows.Forms.ToolStripLabel Depth_toolStripLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button SelectAll_button;
        private System.Windows.Forms.Button ClearSelectef_button;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel RecTime_toolStripLabel;
        private System.Windows.Forms.Timer Clock_timer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.NumericUpDown TimeDiff_numericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox WatchGraph_checkBox;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel Cursor_toolStripStatusLabel;
        private System.Windows.Forms.Button HideLeft_button;
        private System.Windows.Forms.Panel Left_panel;
    }
}
