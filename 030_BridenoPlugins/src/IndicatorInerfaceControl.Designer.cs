namespace Brideno.Plugins
{
    partial class IndicatorInerfaceControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Name = "label1";
            this.label1.Text = "Нет ответа";
            this.Controls.Add(this.label1);
            this.Name = "IndicatorInerfaceControl";
            this.Size = new System.Drawing.Size(200, 40);
            this.ResumeLayout(false);
        }
    }
}
