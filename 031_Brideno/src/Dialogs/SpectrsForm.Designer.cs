namespace Brideno.Dialogs
{
    partial class SpectrsForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrsForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.Middle_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Plugins_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Graphs_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.Middle_tableLayoutPanel.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.Middle_tableLayoutPanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // Middle_tableLayoutPanel
            // 
            resources.ApplyResources(this.Middle_tableLayoutPanel, "Middle_tableLayoutPanel");
            this.Middle_tableLayoutPanel.Controls.Add(this.Plugins_tableLayoutPanel, 1, 0);
            this.Middle_tableLayoutPanel.Controls.Add(this.Graphs_tableLayoutPanel, 0, 0);
            this.Middle_tableLayoutPanel.Name = "Middle_tableLayoutPanel";
            // 
            // Plugins_tableLayoutPanel
            // 
            resources.ApplyResources(this.Plugins_tableLayoutPanel, "Plugins_tableLayoutPanel");
            this.Plugins_tableLayoutPanel.Name = "Plugins_tableLayoutPanel";
            // 
            // Graphs_tableLayoutPanel
            // 
            resources.ApplyResources(this.Graphs_tableLayoutPanel, "Graphs_tableLayoutPanel");
            this.Graphs_tableLayoutPanel.Name = "Graphs_tableLayoutPanel";
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // SpectrsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "SpectrsForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpectrsForm_FormClosing);
            this.Shown += new System.EventHandler(this.SpectrsForm_Shown);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.Middle_tableLayoutPanel.ResumeLayout(false);
            this.Middle_tableLayoutPanel.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel Middle_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel Plugins_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel Graphs_tableLayoutPanel;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
    }
}
