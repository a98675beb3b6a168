using System.Windows.Forms;

namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// Layout stays suspended until all controls are added, then resumes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegByTimeDlg));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            statusStrip = new System.Windows.Forms.StatusStrip();
            statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            saveButton = new System.Windows.Forms.Button();
            contentPanel = new System.Windows.Forms.Panel();
            curveList = new System.Windows.Forms.CheckedListBox();
            settingsGroup = new System.Windows.Forms.GroupBox();
            autoModeCheck = new System.Windows.Forms.CheckBox();
            stabilityLabel = new System.Windows.Forms.Label();
            stabilityNumeric = new System.Windows.Forms.NumericUpDown();
            intervalBox = new System.Windows.Forms.NumericUpDown();
            stabilitySecLabel = new System.Windows.Forms.Label();
            timeSkLabel = new System.Windows.Forms.Label();
            stabilityGroup = new System.Windows.Forms.GroupBox();
            closeButton = new System.Windows.Forms.Button();
            exportButton2 = new System.Windows.Forms.Button();
            leftPanel = new System.Windows.Forms.Panel();
            autoCheck = new System.Windows.Forms.CheckBox();
            resetButton = new System.Windows.Forms.Button();
            exportButton = new System.Windows.Forms.Button();
            mainToolStrip = new System.Windows.Forms.ToolStrip();
            startButtonItem = new System.Windows.Forms.ToolStripButton();
            stopButtonItem = new System.Windows.Forms.ToolStripButton();
            separator1 = new System.Windows.Forms.ToolStripSeparator();
            depthLabelItem = new System.Windows.Forms.ToolStripLabel();
            secondaryToolStrip = new System.Windows.Forms.ToolStrip();
            warningLabel = new System.Windows.Forms.ToolStripLabel();
            separator2 = new System.Windows.Forms.ToolStripSeparator();
            elapsedLabel = new System.Windows.Forms.ToolStripLabel();
            separator3 = new System.Windows.Forms.ToolStripSeparator();
            refreshTimer = new System.Windows.Forms.Timer(components);
            modeCombo = new Brideno.Controls.EnumCombpBox();
            graphControl = new ZedGraph.ZedGraphControl();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            statusStrip.SuspendLayout();
            contentPanel.SuspendLayout();
            settingsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)stabilityNumeric).BeginInit();
            ((System.ComponentModel.ISupportInitialize)intervalBox).BeginInit();
            stabilityGroup.SuspendLayout();
            leftPanel.SuspendLayout();
            mainToolStrip.SuspendLayout();
            secondaryToolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(statusStrip);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(leftPanel);
            this.toolStripContainer.ContentPanel.Controls.Add(saveButton);
            this.toolStripContainer.ContentPanel.Controls.Add(contentPanel);
            this.toolStripContainer.ContentPanel.Controls.Add(autoCheck);
            this.toolStripContainer.ContentPanel.Controls.Add(resetButton);
            this.toolStripContainer.ContentPanel.Controls.Add(exportButton);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer1");
            this.toolStripContainer.Name = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(mainToolStrip);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(secondaryToolStrip);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip1");
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusLabel });
            this.statusStrip.Name = "statusStrip1";
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "m_StatusText");
            this.statusLabel.Name = "m_StatusText";
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "m_BtnToggle");
            this.saveButton.Name = "m_BtnToggle";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.OnTogglePanelClick);
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(curveList);
            this.contentPanel.Controls.Add(settingsGroup);
            this.contentPanel.Controls.Add(stabilityGroup);
            resources.ApplyResources(this.contentPanel, "panelSpan");
            this.contentPanel.Name = "panelSpan";
            // 
            // curveList
            // 
            resources.ApplyResources(curveList, "curveList");
            curveList.FormattingEnabled = true;
            curveList.Name = "curveList";
            curveList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(HandleCurveItemCheck);
            curveList.SelectedIndexChanged += new System.EventHandler(HandleNoOpEvent);
            // 
            // settingsGroup
            // 
            resources.ApplyResources(this.settingsGroup, "m_GroupSecs");
            this.settingsGroup.Controls.Add(autoModeCheck);
            this.settingsGroup.Controls.Add(stabilityLabel);
            this.settingsGroup.Controls.Add(modeCombo);
            this.settingsGroup.Controls.Add(stabilityNumeric);
            this.settingsGroup.Controls.Add(intervalBox);
            this.settingsGroup.Controls.Add(stabilitySecLabel);
            this.settingsGroup.Controls.Add(timeSkLabel);
            this.settingsGroup.Name = "m_GroupSecs";
            this.settingsGroup.TabStop = false;
            // 
            // autoModeCheck
            // 
            resources.ApplyResources(autoModeCheck, "checkBox");
            autoModeCheck.Name = "checkBox";
            autoModeCheck.UseVisualStyleBackColor = true;
            autoModeCheck.CheckedChanged += new System.EventHandler(this.OnStretchCheckChanged);
            // 
            // stabilityLabel
            // 
            resources.ApplyResources(stabilityLabel, "label2");
            stabilityLabel.Name = "label2";
            // 
            // stabilityNumeric
            // 
            resources.ApplyResources(this.stabilityNumeric, "n_gesamt");
            this.stabilityNumeric.Maximum = new decimal(new int[] { 7200, 0, 0, 0});
            this.stabilityNumeric.Minimum = new decimal(new int[] { 5, 0, 0, 0});
            this.stabilityNumeric.Name = "n_gesamt";
            this.stabilityNumeric.Value = new decimal(new int[] { 5, 0, 0, 0});
            this.stabilityNumeric.ValueChanged += new System.EventHandler(this.OnTimerTick);
            // 
            // intervalBox
            // 
            resources.ApplyResources(this.intervalBox, "DelTime");
            this.intervalBox.Maximum = new decimal(new int[] { 3600, 0, 0, 0});
            this.intervalBox.Name = "DelTime";
            this.intervalBox.Value = new decimal(new int[] { 1, 0, 0, 0});
            this.intervalBox.ValueChanged += new System.EventHandler(this.HandleIntervalChanged);
            // 
            // stabilitySecLabel
            // 
            resources.ApplyResources(stabilitySecLabel, "label3");
            stabilitySecLabel.Name = "label3";
            // 
            // timeSkLabel
            // 
            resources.ApplyResources(timeSkLabel, "label1");
            timeSkLabel.Name = "label1";
            // 
            // stabilityGroup
            // 
            resources.ApplyResources(this.stabilityGroup, "groupBox1");
            this.stabilityGroup.Controls.Add(closeButton);
            this.stabilityGroup.Controls.Add(exportButton2);
            this.stabilityGroup.Name = "groupBox1";
            this.stabilityGroup.TabStop = false;
            // 
            // closeButton
            // 
            resources.ApplyResources(closeButton, "m_DisplayAll");
            closeButton.Name = "m_DisplayAll";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += new System.EventHandler(this.UpdateWriteButton);
            // 
            // exportButton2
            // 
            resources.ApplyResources(exportButton2, "m_BtnExport");
            exportButton2.Name = "m_BtnExport";
            exportButton2.UseVisualStyleBackColor = true;
            exportButton2.Click += new System.EventHandler(this.ExportRecordsToFile);
            // 
            // leftPanel
            // 
            resources.ApplyResources(this.leftPanel, "panelCurves");
            this.leftPanel.Controls.Add(graphControl);
            this.leftPanel.Name = "panelCurves";
            this.leftPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnButtonMouseUp);
            // 
            // autoCheck
            // 
            resources.ApplyResources(autoCheck, "m_CheckAutoScale");
            autoCheck.Checked = true;
            autoCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            autoCheck.Name = "m_CheckAutoScale";
            autoCheck.UseVisualStyleBackColor = true;
            // 
            // resetButton
            // 
            resources.ApplyResources(resetButton, "m_BtnReset");
            resetButton.Name = "m_BtnReset";
            resetButton.UseVisualStyleBackColor = true;
            resetButton.Click += new System.EventHandler(this.CheckAllCurves);
            // 
            // exportButton
            // 
            resources.ApplyResources(this.exportButton, "m_BtnCursels");
            this.exportButton.Name = "m_BtnCursels";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.HandleExportButtonClick);
            // 
            // mainToolStrip
            // 
            resources.ApplyResources(mainToolStrip, "toolStrip1");
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.startButtonItem, this.stopButtonItem, this.separator1, this.depthLabelItem });
            this.mainToolStrip.Name = "toolStrip1";
            // 
            // startButtonItem
            // 
            this.startButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.startButtonItem, "m_BtnSave");
            this.startButtonItem.Name = "m_BtnSave";
            this.startButtonItem.Click += new System.EventHandler(this.HandleStartClick);
            // 
            // stopButtonItem
            // 
            this.stopButtonItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.stopButtonItem, "m_BtnConfig");
            this.stopButtonItem.Name = "m_BtnConfig";
            this.stopButtonItem.Click += new System.EventHandler(this.HandleStopClick);
            // 
            // separator1
            // 
            this.separator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.separator1, "toolStripSeparator1");
            // 
            // depthLabelItem
            // 
            resources.ApplyResources(this.depthLabelItem, "toolStripLabel1");
            this.depthLabelItem.Name = "toolStripLabel1";
            // 
            // secondaryToolStrip
            // 
            resources.ApplyResources(secondaryToolStrip, "toolStrip2");
            this.secondaryToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.secondaryToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.warningLabel, this.separator2, this.elapsedLabel, this.separator3 });
            this.secondaryToolStrip.Name = "toolStrip2";
            // 
            // warningLabel
            // 
            resources.ApplyResources(this.warningLabel, "toolStripLabel2");
            this.warningLabel.ForeColor = System.Drawing.Color.Red;
            this.warningLabel.Name = "toolStripLabel2";
            // 
            // separator2
            // 
            this.separator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.separator2, "toolStripSeparator2");
            // 
            // elapsedLabel
            // 
            resources.ApplyResources(this.elapsedLabel, "toolStripLabel3");
            this.elapsedLabel.Name = "toolStripLabel3";
            // 
            // separator3
            // 
            this.separator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.separator3, "toolStripSeparator3");
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.UpdateElapsedLabel);
            // 
            // modeCombo
            // 
            resources.ApplyResources(this.modeCombo, "m_MinSecs");
            this.modeCombo.Name = "m_MinSecs";
            this.modeCombo.SelectedEnumValue = null;
            this.modeCombo.SelectedItemChanged += new System.EventHandler<System.EventArgs>(this.HandleModeChanged);
            this.modeCombo.Load += new System.EventHandler(this.OnNoOpEvent);
            // 
            // graphControl
            // 
            this.graphControl.CurrentCursor = null;
            this.graphControl.CursorEnabled = true;
            this.graphControl.CursorModifierKeys = System.Windows.Forms.Keys.None;
            this.graphControl.CursorRemoveOnDBClick = true;
            resources.ApplyResources(this.graphControl, "curvesChart");
            this.graphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.graphControl.IsEnableHWheelZoom = true;
            this.graphControl.IsEnableHZoom = false;
            this.graphControl.IsEnableVWheelZoom = true;
            this.graphControl.Name = "curvesChart";
            this.graphControl.NextSelectionEveryTime = false;
            this.graphControl.ScrollMaxX = 0D;
            this.graphControl.ScrollMaxY = 0D;
            this.graphControl.ScrollMaxY2 = 0D;
            this.graphControl.ScrollMinX = 0D;
            this.graphControl.ScrollMinY = 0D;
            this.graphControl.ScrollMinY2 = 0D;
            this.graphControl.SelectionIndex = -1;
            this.graphControl.SelectionsEnabled = true;
            this.graphControl.CursorWasSet += new System.EventHandler<ZedGraph.ZedGraphCursorSetEventArgs>(OnCursorSet);
            this.graphControl.CursorRemoved += new System.EventHandler<System.EventArgs>(ClearStatusText);
            // 
            // RegByTimeDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = "RegByTimeDlg";
            this.Deactivate += new System.EventHandler(this.OnLayoutChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfirmFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HandleFormClosed);
            this.Shown += new System.EventHandler(this.InitializeControls);
            this.LocationChanged += new System.EventHandler(this.OnFormLoaded);
            this.SizeChanged += new System.EventHandler(this.OnCloseRequested);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            contentPanel.ResumeLayout(false);
            settingsGroup.ResumeLayout(false);
            settingsGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)stabilityNumeric).EndInit();
            ((System.ComponentModel.ISupportInitialize)intervalBox).EndInit();
            stabilityGroup.ResumeLayout(false);
            leftPanel.ResumeLayout(false);
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.secondaryToolStrip.ResumeLayout(false);
            this.secondaryToolStrip.PerformLayout();
            ResumeLayout(false);
        }
    }
}
