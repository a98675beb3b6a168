namespace Brideno.Plugins
{
    partial class SAT_Form
    {
        private System.ComponentModel.IContainer components = null;
        private ZedGraph.ZedGraphCursorControl ZedGraphControl;
        private System.Windows.Forms.NumericUpDown numReference;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.NumericUpDown numRatio;
        private System.Windows.Forms.Label lblRatio;
        private System.Windows.Forms.CheckBox chkManual;
        private System.Windows.Forms.Panel containerPanel;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.numReference = new System.Windows.Forms.NumericUpDown();
            this.lblReference = new System.Windows.Forms.Label();
            this.numRatio = new System.Windows.Forms.NumericUpDown();
            this.lblRatio = new System.Windows.Forms.Label();
            this.chkManual = new System.Windows.Forms.CheckBox();
            this.containerPanel = new System.Windows.Forms.Panel();
            this.ZedGraphControl = new ZedGraph.ZedGraphCursorControl();
            ((System.ComponentModel.ISupportInitialize)(this.numReference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRatio)).BeginInit();
            this.containerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // numReference
            // 
            this.numReference.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.numReference.Enabled = false;
            this.numReference.Location = new System.Drawing.Point(7, 26);
            this.numReference.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numReference.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142670);
            this.numReference.Size = new System.Drawing.Size(70, 20);
            this.numReference.TabIndex = 1;
            this.numReference.Value = new decimal(new int[] { 200, 0, 0, 0 });
            this.numReference.ValueChanged += new System.EventHandler(this.numValue_ValueChanged);
            // 
            // lblReference
            // 
            this.lblReference.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblReference.AutoSize = true;
            this.lblReference.ForeColor = System.Drawing.Color.Red;
            this.lblReference.Location = new System.Drawing.Point(4, 8);
            this.lblReference.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1418);
            this.lblReference.Size = new System.Drawing.Size(69, 13);
            this.lblReference.TabIndex = 2;
            this.lblReference.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142714);
            // 
            // numRatio
            // 
            this.numRatio.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.numRatio.DecimalPlaces = 1;
            this.numRatio.Enabled = false;
            this.numRatio.Location = new System.Drawing.Point(123, 26);
            this.numRatio.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numRatio.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142740);
            this.numRatio.Size = new System.Drawing.Size(70, 20);
            this.numRatio.TabIndex = 1;
            this.numRatio.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRatio.ValueChanged += new System.EventHandler(this.numValue_ValueChanged);
            // 
            // lblRatio
            // 
            this.lblRatio.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblRatio.AutoSize = true;
            this.lblRatio.ForeColor = System.Drawing.Color.Black;
            this.lblRatio.Location = new System.Drawing.Point(120, 8);
            this.lblRatio.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(2336);
            this.lblRatio.Size = new System.Drawing.Size(116, 13);
            this.lblRatio.TabIndex = 2;
            this.lblRatio.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142788);
            // 
            // chkManual
            // 
            this.chkManual.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkManual.AutoSize = true;
            this.chkManual.Location = new System.Drawing.Point(257, 29);
            this.chkManual.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142828);
            this.chkManual.Size = new System.Drawing.Size(146, 17);
            this.chkManual.TabIndex = 3;
            this.chkManual.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142856);
            this.chkManual.UseVisualStyleBackColor = true;
            this.chkManual.CheckedChanged += new System.EventHandler(this.chkManual_CheckedChanged);
            // 
            // containerPanel
            // 
            this.containerPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.containerPanel.Controls.Add(this.lblReference);
            this.containerPanel.Controls.Add(this.chkManual);
            this.containerPanel.Controls.Add(this.numReference);
            this.containerPanel.Controls.Add(this.lblRatio);
            this.containerPanel.Controls.Add(this.numRatio);
            this.containerPanel.Location = new System.Drawing.Point(0, 484);
            this.containerPanel.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1104);
            this.containerPanel.Size = new System.Drawing.Size(666, 57);
            this.containerPanel.TabIndex = 4;
            // 
            // ZedGraphControl
            // 
            this.ZedGraphControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.ZedGraphControl.CurrentCursor = null;
            this.ZedGraphControl.CursorEnabled = false;
            this.ZedGraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.ZedGraphControl.CursorRemoveOnDBClick = true;
            this.ZedGraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.ZedGraphControl.IsEnableHWhellZoom = true;
            this.ZedGraphControl.IsEnableVWhellZoom = true;
            this.ZedGraphControl.Location = new System.Drawing.Point(0, 0);
            this.ZedGraphControl.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142900);
            this.ZedGraphControl.NextSelectionEveryTime = false;
            this.ZedGraphControl.ScrollMaxX = 0D;
            this.ZedGraphControl.ScrollMaxY = 0D;
            this.ZedGraphControl.ScrollMaxY2 = 0D;
            this.ZedGraphControl.ScrollMinX = 0D;
            this.ZedGraphControl.ScrollMinY = 0D;
            this.ZedGraphControl.ScrollMinY2 = 0D;
            this.ZedGraphControl.SelectionIndex = -1;
            this.ZedGraphControl.Size = new System.Drawing.Size(666, 478);
            this.ZedGraphControl.TabIndex = 0;
            // 
            // SAT_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(669, 542);
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.ZedGraphControl);
            this.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142934);
            this.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142954);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SAT_Form_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numReference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRatio)).EndInit();
            this.containerPanel.ResumeLayout(false);
            this.containerPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
