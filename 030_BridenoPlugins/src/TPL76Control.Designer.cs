namespace Brideno.Plugins;

partial class TPL76Control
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
        this.fpChs = new System.Windows.Forms.FlowLayoutPanel();
        this.SuspendLayout();
        // 
        // fpChs
        // 
        this.fpChs.AutoSize = true;
        this.fpChs.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.fpChs.Location = new System.Drawing.Point(3, 3);
        this.fpChs.Name = "fpChs";
        this.fpChs.Size = new System.Drawing.Size(243, 100);
        this.fpChs.TabIndex = 0;
        this.fpChs.WrapContents = false;
        // 
        // TPL76Control
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.Controls.Add(this.fpChs);
        this.Name = "TPL76Control";
        this.Size = new System.Drawing.Size(255, 118);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.FlowLayoutPanel fpChs;
}
