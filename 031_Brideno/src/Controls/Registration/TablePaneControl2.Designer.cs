namespace Brideno.Controls.Registration
{
    partial class TablePaneControl2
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
            this.Tracks_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.TopAboveTracks_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Above_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.TopAboveTracks_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Tracks_tableLayoutPanel
            // 
            this.Tracks_tableLayoutPanel.AutoSize = true;
            this.Tracks_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Tracks_tableLayoutPanel.ColumnCount = 2;
            this.Tracks_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Tracks_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Tracks_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Tracks_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.Tracks_tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.Tracks_tableLayoutPanel.MinimumSize = new System.Drawing.Size(64, 32);
            this.Tracks_tableLayoutPanel.Name = "Tracks_tableLayoutPanel";
            this.Tracks_tableLayoutPanel.RowCount = 1;
            this.Tracks_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Tracks_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Tracks_tableLayoutPanel.Size = new System.Drawing.Size(64, 32);
            this.Tracks_tableLayoutPanel.TabIndex = 0;
            // 
            // TopAboveTracks_tableLayoutPanel
            // 
            this.TopAboveTracks_tableLayoutPanel.AutoSize = true;
            this.TopAboveTracks_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TopAboveTracks_tableLayoutPanel.ColumnCount = 1;
            this.TopAboveTracks_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TopAboveTracks_tableLayoutPanel.Controls.Add(this.Tracks_tableLayoutPanel, 0, 0);
            this.TopAboveTracks_tableLayoutPanel.Controls.Add(this.Above_tableLayoutPanel, 0, 1);
            this.TopAboveTracks_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TopAboveTracks_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.TopAboveTracks_tableLayoutPanel.Name = "TopAboveTracks_tableLayoutPanel";
            this.TopAboveTracks_tableLayoutPanel.RowCount = 2;
            this.TopAboveTracks_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TopAboveTracks_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TopAboveTracks_tableLayoutPanel.Size = new System.Drawing.Size(64, 32);
            this.TopAboveTracks_tableLayoutPanel.TabIndex = 1;
            // 
            // Above_tableLayoutPanel
            // 
            this.Above_tableLayoutPanel.AutoSize = true;
            this.Above_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Above_tableLayoutPanel.ColumnCount = 1;
            this.Above_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Above_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Above_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Above_tableLayoutPanel.Location = new System.Drawing.Point(0, 32);
            this.Above_tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.Above_tableLayoutPanel.Name = "Above_tableLayoutPanel";
            this.Above_tableLayoutPanel.RowCount = 1;
            this.Above_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Above_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Above_tableLayoutPanel.Size = new System.Drawing.Size(64, 1);
            this.Above_tableLayoutPanel.TabIndex = 1;
            // 
            // TablePaneControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.TopAboveTracks_tableLayoutPanel);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(32, 32);
            this.Name = "TablePaneControl2";
            this.Size = new System.Drawing.Size(64, 32);
            this.TopAboveTracks_tableLayoutPanel.ResumeLayout(false);
            this.TopAboveTracks_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel Tracks_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel TopAboveTracks_tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel Above_tableLayoutPanel;
    }
}
