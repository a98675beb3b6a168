namespace Brideno.Controls.Registration {
    partial class MetrConstsSelectCtrl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.RichTextBox richTextBox1;
            this.listEntries = new System.Windows.Forms.ListBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.richTextNote = new System.Windows.Forms.RichTextBox();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuShowGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(530, 92);
            label3.Margin = new System.Windows.Forms.Padding( 4);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(88, 24);
            label3.TabIndex = 32;
            label3.Text = "Примечание:";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(530, 2);
            label4.Margin = new System.Windows.Forms.Padding( 4);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(80, 23);
            label4.TabIndex = 32;
            label4.Text = "Экономия:";
            // 
            // richTextBox1
            // 
            richTextBox1.Location = new System.Drawing.Point(637, 2);
            richTextBox1.Margin = new System.Windows.Forms.Padding( 4);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.Size = new System.Drawing.Size(176, 82);
            richTextBox1.TabIndex = 33;
            richTextBox1.Text = "";
            // 
            // listEntries
            // 
            this.listEntries.ContextMenuStrip = this.contextMenu;
            this.listEntries.ItemHeight = 17;
            this.listEntries.Location = new System.Drawing.Point(0, 23);
            this.listEntries.Margin = new System.Windows.Forms.Padding( 4);
            this.listEntries.Name = "listEntries";
            this.listEntries.Size = new System.Drawing.Size(493, 293);
            this.listEntries.TabIndex = 29;
            this.listEntries.DoubleClick += new System.EventHandler(this.listEntries_DoubleClick);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(0, 320);
            this.labelStatus.Margin = new System.Windows.Forms.Padding( 4);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(227, 24);
            this.labelStatus.TabIndex = 31;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = true;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding( 4);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(96, 17);
            this.labelCaption.TabIndex = 28;
            this.labelCaption.Text = "Тарировки на";
            // 
            // zedGraph
            // 
            this.zedGraph.ContextMenuStrip = this.contextMenu;
            this.zedGraph.IsAutoScrollRange = true;
            this.zedGraph.IsEnableHPan = false;
            this.zedGraph.IsEnableHZoom = false;
            this.zedGraph.IsEnableVPan = false;
            this.zedGraph.IsEnableVZoom = false;
            this.zedGraph.IsScrollY2 = true;
            this.zedGraph.Location = new System.Drawing.Point(516, 24);
            this.zedGraph.Margin = new System.Windows.Forms.Padding( 5);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.ScrollMaxX = 0D;
            this.zedGraph.ScrollMaxY = 0D;
            this.zedGraph.ScrollMaxY2 = 0D;
            this.zedGraph.ScrollMinX = 0D;
            this.zedGraph.ScrollMinY = 0D;
            this.zedGraph.ScrollMinY2 = 0D;
            this.zedGraph.Size = new System.Drawing.Size(368, 294);
            this.zedGraph.TabIndex = 0;
            // 
            // richTextNote
            // 
            this.richTextNote.Location = new System.Drawing.Point(637, 88);
            this.richTextNote.Margin = new System.Windows.Forms.Padding( 4);
            this.richTextNote.Name = "richTextNote";
            this.richTextNote.Size = new System.Drawing.Size(277, 230);
            this.richTextNote.TabIndex = 27;
            this.richTextNote.Text = "";
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowGraph,
            this.menuSaveAs,
            this.menuSeparator,
            this.menuDelete});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(180, 90);
            // 
            // menuShowGraph
            // 
            this.menuShowGraph.Name = "menuShowGraph";
            this.menuShowGraph.Size = new System.Drawing.Size(179, 26);
            this.menuShowGraph.Text = "Построить график";
            this.menuShowGraph.Click += new System.EventHandler(this.menuShowGraph_Click);
            // 
            // menuSaveAs
            // 
            this.menuSaveAs.Name = "menuSaveAs";
            this.menuSaveAs.Size = new System.Drawing.Size(179, 26);
            this.menuSaveAs.Text = "Сохранить как...";
            this.menuSaveAs.Click += new System.EventHandler(this.menuSaveAs_Click);
            // 
            // menuSeparator
            // 
            this.menuSeparator.Name = "menuSeparator";
            this.menuSeparator.Size = new System.Drawing.Size(176, 6);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(179, 26);
            this.menuDelete.Text = "Удалить";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // MetrConstsSelectCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.richTextNote);
            this.Controls.Add(richTextBox1);
            this.Controls.Add(label3);
            this.Controls.Add(this.listEntries);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(label4);
            this.Controls.Add(this.zedGraph);
            this.Margin = new System.Windows.Forms.Padding( 5);
            this.Name = "MetrConstsSelectCtrl";
            this.Size = new System.Drawing.Size(916, 367);
            this.Load += new System.EventHandler(this.MetrConstsSelectCtrl_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listEntries;
        private System.Windows.Forms.Label labelCaption;
        private ZedGraph.ZedGraphControl zedGraph;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.RichTextBox richTextNote;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem menuShowGraph;
        private System.Windows.Forms.ToolStripMenuItem menuSaveAs;
        private System.Windows.Forms.ToolStripSeparator menuSeparator;
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
    }
}
