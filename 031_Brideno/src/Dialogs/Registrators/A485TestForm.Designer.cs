using Brideno.Controls.Registration;

namespace Brideno.Dialogs.Registrators
{
    partial class A485TestForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A485TestForm));
            this.label2 = new System.Windows.Forms.Label();
            this.State_label = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.DataB_Control = new Brideno.Controls.Registration.KBKAListControl();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(12, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Data Channels";
            // 
            // State_label
            // 
            this.State_label.AutoSize = true;
            this.State_label.Location = new System.Drawing.Point(9, 487);
            this.State_label.Name = "State_label";
            this.State_label.Size = new System.Drawing.Size(32, 13);
            this.State_label.TabIndex = 5;
            this.State_label.Text = "State";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DataB_Control
            // 
            this.DataB_Control.Cfg = null;
            this.DataB_Control.ChannelsName = "kb";
            this.DataB_Control.Data = new ushort[0];
            this.DataB_Control.Location = new System.Drawing.Point(17, 37);
            this.DataB_Control.Name = "DataB_Control";
            this.DataB_Control.Size = new System.Drawing.Size(313, 442);
            this.DataB_Control.TabIndex = 17;
            this.DataB_Control.UserExpression = "";
            // 
            // A485TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 538);
            this.Controls.Add(this.DataB_Control);
            this.Controls.Add(this.State_label);
            this.Controls.Add(this.label2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "A485TestForm";
            this.Text = "А485 Тест";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label State_label;
        private System.Windows.Forms.Timer timer1;

    }
}
