namespace Brideno.Controls.Registration
{
    partial class AcousticHeaderCellControl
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
            this.components = new System.ComponentModel.Container();
            this.GraphControl = new ZedGraph.ZedGraphCursorControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Name_label1 = new Brideno.MyLabel();
            this.Marks_panel = new System.Windows.Forms.Panel();
            this.RightMark_label = new System.Windows.Forms.Label();
            this.LeftMark_label = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.Marks_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // GraphControl
            // 
            this.GraphControl.CurrentCursor = null;
            this.GraphControl.CursorEnabled = false;
            this.GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.CursorRemoveOnDBClick = true;
            this.GraphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.IsEnableHWhellZoom = true;
            this.GraphControl.IsEnableVWhellZoom = true;
            this.GraphControl.Location = new System.Drawing.Point(0, 18);
            this.GraphControl.Margin = new System.Windows.Forms.Padding(0);
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.NextSelectionEveryTime = false;
            this.GraphControl.ScrollMaxX = 0D;
            this.GraphControl.ScrollMaxY = 0D;
            this.GraphControl.ScrollMaxY2 = 0D;
            this.GraphControl.ScrollMinX = 0D;
            this.GraphControl.ScrollMinY = 0D;
            this.GraphControl.ScrollMinY2 = 0D;
            this.GraphControl.SelectionIndex = -1;
            this.GraphControl.SelectionsEnabled = true;
            this.GraphControl.Size = new System.Drawing.Size(171, 82);
            this.GraphControl.TabIndex = 0;
            this.GraphControl.DoubleClick += new System.EventHandler(this.DoDOubleClick);
            this.GraphControl.MouseLeave += new System.EventHandler(this.OnLeave);
            this.GraphControl.MouseHover += new System.EventHandler(this.OnHover);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.GraphControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Name_label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Marks_panel, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(171, 118);
            this.tableLayoutPanel1.TabIndex = 1;
            this.tableLayoutPanel1.MouseLeave += new System.EventHandler(this.OnLeave);
            this.tableLayoutPanel1.MouseHover += new System.EventHandler(this.OnHover);
            // 
            // Name_label1
            // 
            this.Name_label1.AutoEllipsis = true;
            this.Name_label1.AutoSize = true;
            this.Name_label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name_label1.Location = new System.Drawing.Point(0, 0);
            this.Name_label1.Margin = new System.Windows.Forms.Padding(0);
            this.Name_label1.Name = "Name_label1";
            this.Name_label1.Size = new System.Drawing.Size(86, 18);
            this.Name_label1.TabIndex = 1;
            this.Name_label1.Text = "Name_label";
            this.Name_label1.DoubleClick += new System.EventHandler(this.DoDOubleClick);
            this.Name_label1.MouseLeave += new System.EventHandler(this.OnLeave);
            this.Name_label1.MouseHover += new System.EventHandler(this.OnHover);
            // 
            // Marks_panel
            // 
            this.Marks_panel.Controls.Add(this.RightMark_label);
            this.Marks_panel.Controls.Add(this.LeftMark_label);
            this.Marks_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Marks_panel.Location = new System.Drawing.Point(0, 100);
            this.Marks_panel.Margin = new System.Windows.Forms.Padding(0);
            this.Marks_panel.Name = "Marks_panel";
            this.Marks_panel.Size = new System.Drawing.Size(171, 18);
            this.Marks_panel.TabIndex = 2;
            // 
            // RightMark_label
            // 
            this.RightMark_label.AutoSize = true;
            this.RightMark_label.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightMark_label.Location = new System.Drawing.Point(127, 0);
            this.RightMark_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.RightMark_label.Name = "RightMark_label";
            this.RightMark_label.Size = new System.Drawing.Size(44, 16);
            this.RightMark_label.TabIndex = 1;
            this.RightMark_label.Text = "label1";
            this.RightMark_label.DoubleClick += new System.EventHandler(this.DoDOubleClick);
            // 
            // LeftMark_label
            // 
            this.LeftMark_label.AutoSize = true;
            this.LeftMark_label.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftMark_label.Location = new System.Drawing.Point(0, 0);
            this.LeftMark_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.LeftMark_label.Name = "LeftMark_label";
            this.LeftMark_label.Size = new System.Drawing.Size(44, 16);
            this.LeftMark_label.TabIndex = 0;
            this.LeftMark_label.Text = "label2";
            this.LeftMark_label.DoubleClick += new System.EventHandler(this.DoDOubleClick);
            // 
            // AcousticHeaderCellControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(85, 39);
            this.Name = "AcousticHeaderCellControl";
            this.Size = new System.Drawing.Size(171, 118);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.Marks_panel.ResumeLayout(false);
            this.Marks_panel.PerformLayout();
            this.ResumeLayout(false);
        }

        private ZedGraph.ZedGraphCursorControl GraphControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel Marks_panel;
        private System.Windows.Forms.Label RightMark_label;
        private System.Windows.Forms.Label LeftMark_label;
        private Brideno.MyLabel Name_label1;
    }
}
