using Brideno.Controls.Registration;

namespace Brideno.Dialogs.Registrators
{
	partial class ECNTestForm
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
            this.exchangeIndicator = new Brideno.Controls.ExchangeIndicator();
            this.label1 = new System.Windows.Forms.Label();
            this.Counter_label = new System.Windows.Forms.Label();
            this.DataB_Control = new Brideno.Controls.Registration.KBKAListControl();
            this.SuspendLayout();
            // 
            // exchangeIndicator
            // 
            this.exchangeIndicator.Color1 = System.Drawing.Color.Green;
            this.exchangeIndicator.Color2 = System.Drawing.Color.YellowGreen;
            this.exchangeIndicator.Location = new System.Drawing.Point(12, 441);
            this.exchangeIndicator.Name = "exchangeIndicator";
            this.exchangeIndicator.Size = new System.Drawing.Size(32, 32);
            this.exchangeIndicator.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(160, 456);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Счётчик";
            // 
            // Counter_label
            // 
            this.Counter_label.AutoSize = true;
            this.Counter_label.Location = new System.Drawing.Point(224, 456);
            this.Counter_label.Name = "Counter_label";
            this.Counter_label.Size = new System.Drawing.Size(13, 13);
            this.Counter_label.TabIndex = 12;
            this.Counter_label.Text = "0";
            // 
            // DataB_Control
            // 
            this.DataB_Control.ChannelsName = "kb";
            this.DataB_Control.Data = new ushort[0];
            this.DataB_Control.Location = new System.Drawing.Point(12, 11);
            this.DataB_Control.Name = "DataB_Control";
            this.DataB_Control.Size = new System.Drawing.Size(220, 424);
            this.DataB_Control.TabIndex = 17;
            // 
            // ECNTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(249, 478);
            this.Controls.Add(this.DataB_Control);
            this.Controls.Add(this.Counter_label);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.exchangeIndicator);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "ECNTestForm";
            this.Text = "Тест ЭЦН";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		
        private Brideno.Controls.ExchangeIndicator exchangeIndicator;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Counter_label;
    }
}
