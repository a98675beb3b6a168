namespace Brideno
{
    partial class GainPorogSetControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GainPorogSetControl));
            this.Gain_groupBox = new System.Windows.Forms.GroupBox();
            this.Gain_trackBar_2 = new System.Windows.Forms.TrackBar();
            this.Gain_trackBar_1 = new System.Windows.Forms.TrackBar();
            this.Gain_trackBar_0 = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.Gain_0_textBox = new System.Windows.Forms.TextBox();
            this.Gain_1_textBox = new System.Windows.Forms.TextBox();
            this.Gain_2_textBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.Porog_groupBox = new System.Windows.Forms.GroupBox();
            this.Porog_trackBar_5 = new System.Windows.Forms.TrackBar();
            this.Porog_trackBar_4 = new System.Windows.Forms.TrackBar();
            this.Porog_trackBar_3 = new System.Windows.Forms.TrackBar();
            this.Porog_trackBar_2 = new System.Windows.Forms.TrackBar();
            this.Porog_trackBar_1 = new System.Windows.Forms.TrackBar();
            this.Porog_trackBar_0 = new System.Windows.Forms.TrackBar();
            this.Porog_1_textBox = new System.Windows.Forms.TextBox();
            this.Porog_5_textBox = new System.Windows.Forms.TextBox();
            this.Porog_4_textBox = new System.Windows.Forms.TextBox();
            this.Porog_3_textBox = new System.Windows.Forms.TextBox();
            this.Porog_2_textBox = new System.Windows.Forms.TextBox();
            this.Porog_0_textBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.Gain_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_0)).BeginInit();
            this.Porog_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_0)).BeginInit();
            this.SuspendLayout();
            // 
            // Gain_groupBox
            // 
            this.Gain_groupBox.Controls.Add(this.Gain_trackBar_2);
            this.Gain_groupBox.Controls.Add(this.Gain_trackBar_1);
            this.Gain_groupBox.Controls.Add(this.Gain_trackBar_0);
            this.Gain_groupBox.Controls.Add(this.label7);
            this.Gain_groupBox.Controls.Add(this.Gain_0_textBox);
            this.Gain_groupBox.Controls.Add(this.Gain_1_textBox);
            this.Gain_groupBox.Controls.Add(this.Gain_2_textBox);
            this.Gain_groupBox.Controls.Add(this.label8);
            this.Gain_groupBox.Controls.Add(this.label11);
            resources.ApplyResources(this.Gain_groupBox, "Gain_groupBox");
            this.Gain_groupBox.Name = "Gain_groupBox";
            this.Gain_groupBox.TabStop = false;
            // 
            // Gain_trackBar_2
            // 
            resources.ApplyResources(this.Gain_trackBar_2, "Gain_trackBar_2");
            this.Gain_trackBar_2.Maximum = 1000;
            this.Gain_trackBar_2.Name = "Gain_trackBar_2";
            this.Gain_trackBar_2.TickFrequency = 100;
            this.Gain_trackBar_2.Value = 10;
            this.Gain_trackBar_2.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Gain_trackBar_2.ValueChanged += new System.EventHandler(this.Gain_trackBar_0_ValueChanged);
            this.Gain_trackBar_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Gains_trackBar_MouseUp);
            // 
            // Gain_trackBar_1
            // 
            resources.ApplyResources(this.Gain_trackBar_1, "Gain_trackBar_1");
            this.Gain_trackBar_1.Maximum = 1000;
            this.Gain_trackBar_1.Name = "Gain_trackBar_1";
            this.Gain_trackBar_1.TickFrequency = 100;
            this.Gain_trackBar_1.Value = 10;
            this.Gain_trackBar_1.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Gain_trackBar_1.ValueChanged += new System.EventHandler(this.Gain_trackBar_0_ValueChanged);
            this.Gain_trackBar_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Gains_trackBar_MouseUp);
            // 
            // Gain_trackBar_0
            // 
            resources.ApplyResources(this.Gain_trackBar_0, "Gain_trackBar_0");
            this.Gain_trackBar_0.Maximum = 1000;
            this.Gain_trackBar_0.Name = "Gain_trackBar_0";
            this.Gain_trackBar_0.TickFrequency = 100;
            this.Gain_trackBar_0.Value = 10;
            this.Gain_trackBar_0.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Gain_trackBar_0.ValueChanged += new System.EventHandler(this.Gain_trackBar_0_ValueChanged);
            this.Gain_trackBar_0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Gains_trackBar_MouseUp);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Gain_0_textBox
            // 
            this.Gain_0_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Gain_0_textBox, "Gain_0_textBox");
            this.Gain_0_textBox.Name = "Gain_0_textBox";
            this.Gain_0_textBox.ReadOnly = true;
            this.Gain_0_textBox.TabStop = false;
            // 
            // Gain_1_textBox
            // 
            this.Gain_1_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Gain_1_textBox, "Gain_1_textBox");
            this.Gain_1_textBox.Name = "Gain_1_textBox";
            this.Gain_1_textBox.ReadOnly = true;
            this.Gain_1_textBox.TabStop = false;
            // 
            // Gain_2_textBox
            // 
            this.Gain_2_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Gain_2_textBox, "Gain_2_textBox");
            this.Gain_2_textBox.Name = "Gain_2_textBox";
            this.Gain_2_textBox.ReadOnly = true;
            this.Gain_2_textBox.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // Porog_groupBox
            // 
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_5);
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_4);
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_3);
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_2);
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_1);
            this.Porog_groupBox.Controls.Add(this.Porog_trackBar_0);
            this.Porog_groupBox.Controls.Add(this.Porog_1_textBox);
            this.Porog_groupBox.Controls.Add(this.Porog_5_textBox);
            this.Porog_groupBox.Controls.Add(this.Porog_4_textBox);
            this.Porog_groupBox.Controls.Add(this.Porog_3_textBox);
            this.Porog_groupBox.Controls.Add(this.Porog_2_textBox);
            this.Porog_groupBox.Controls.Add(this.Porog_0_textBox);
            this.Porog_groupBox.Controls.Add(this.label5);
            this.Porog_groupBox.Controls.Add(this.label3);
            this.Porog_groupBox.Controls.Add(this.label4);
            this.Porog_groupBox.Controls.Add(this.label2);
            this.Porog_groupBox.Controls.Add(this.label1);
            this.Porog_groupBox.Controls.Add(this.label6);
            resources.ApplyResources(this.Porog_groupBox, "Porog_groupBox");
            this.Porog_groupBox.Name = "Porog_groupBox";
            this.Porog_groupBox.TabStop = false;
            // 
            // Porog_trackBar_5
            // 
            resources.ApplyResources(this.Porog_trackBar_5, "Porog_trackBar_5");
            this.Porog_trackBar_5.Maximum = 500;
            this.Porog_trackBar_5.Name = "Porog_trackBar_5";
            this.Porog_trackBar_5.TickFrequency = 50;
            this.Porog_trackBar_5.Value = 500;
            this.Porog_trackBar_5.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_5.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_trackBar_4
            // 
            resources.ApplyResources(this.Porog_trackBar_4, "Porog_trackBar_4");
            this.Porog_trackBar_4.Maximum = 500;
            this.Porog_trackBar_4.Name = "Porog_trackBar_4";
            this.Porog_trackBar_4.TickFrequency = 50;
            this.Porog_trackBar_4.Value = 100;
            this.Porog_trackBar_4.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_4.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_trackBar_3
            // 
            resources.ApplyResources(this.Porog_trackBar_3, "Porog_trackBar_3");
            this.Porog_trackBar_3.Maximum = 500;
            this.Porog_trackBar_3.Name = "Porog_trackBar_3";
            this.Porog_trackBar_3.TickFrequency = 50;
            this.Porog_trackBar_3.Value = 500;
            this.Porog_trackBar_3.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_3.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_trackBar_2
            // 
            resources.ApplyResources(this.Porog_trackBar_2, "Porog_trackBar_2");
            this.Porog_trackBar_2.Maximum = 500;
            this.Porog_trackBar_2.Name = "Porog_trackBar_2";
            this.Porog_trackBar_2.TickFrequency = 50;
            this.Porog_trackBar_2.Value = 500;
            this.Porog_trackBar_2.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_2.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_trackBar_1
            // 
            resources.ApplyResources(this.Porog_trackBar_1, "Porog_trackBar_1");
            this.Porog_trackBar_1.Maximum = 500;
            this.Porog_trackBar_1.Name = "Porog_trackBar_1";
            this.Porog_trackBar_1.TickFrequency = 50;
            this.Porog_trackBar_1.Value = 100;
            this.Porog_trackBar_1.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_1.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_trackBar_0
            // 
            resources.ApplyResources(this.Porog_trackBar_0, "Porog_trackBar_0");
            this.Porog_trackBar_0.Maximum = 500;
            this.Porog_trackBar_0.Name = "Porog_trackBar_0";
            this.Porog_trackBar_0.TickFrequency = 50;
            this.Porog_trackBar_0.Value = 500;
            this.Porog_trackBar_0.Scroll += new System.EventHandler(this.Porog_trackBar_1_Scroll);
            this.Porog_trackBar_0.ValueChanged += new System.EventHandler(this.Porogs_trackBar_ValueChanged);
            this.Porog_trackBar_0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Porogs_trackBar_MouseUp);
            // 
            // Porog_1_textBox
            // 
            this.Porog_1_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_1_textBox, "Porog_1_textBox");
            this.Porog_1_textBox.Name = "Porog_1_textBox";
            this.Porog_1_textBox.ReadOnly = true;
            this.Porog_1_textBox.TabStop = false;
            // 
            // Porog_5_textBox
            // 
            this.Porog_5_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_5_textBox, "Porog_5_textBox");
            this.Porog_5_textBox.Name = "Porog_5_textBox";
            this.Porog_5_textBox.ReadOnly = true;
            this.Porog_5_textBox.TabStop = false;
            // 
            // Porog_4_textBox
            // 
            this.Porog_4_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_4_textBox, "Porog_4_textBox");
            this.Porog_4_textBox.Name = "Porog_4_textBox";
            this.Porog_4_textBox.ReadOnly = true;
            this.Porog_4_textBox.TabStop = false;
            // 
            // Porog_3_textBox
            // 
            this.Porog_3_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_3_textBox, "Porog_3_textBox");
            this.Porog_3_textBox.Name = "Porog_3_textBox";
            this.Porog_3_textBox.ReadOnly = true;
            this.Porog_3_textBox.TabStop = false;
            // 
            // Porog_2_textBox
            // 
            this.Porog_2_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_2_textBox, "Porog_2_textBox");
            this.Porog_2_textBox.Name = "Porog_2_textBox";
            this.Porog_2_textBox.ReadOnly = true;
            this.Porog_2_textBox.TabStop = false;
            // 
            // Porog_0_textBox
            // 
            this.Porog_0_textBox.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Porog_0_textBox, "Porog_0_textBox");
            this.Porog_0_textBox.Name = "Porog_0_textBox";
            this.Porog_0_textBox.ReadOnly = true;
            this.Porog_0_textBox.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // GainPorogSetControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Gain_groupBox);
            this.Controls.Add(this.Porog_groupBox);
            this.Name = "GainPorogSetControl";
            this.Gain_groupBox.ResumeLayout(false);
            this.Gain_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_trackBar_0)).EndInit();
            this.Porog_groupBox.ResumeLayout(false);
            this.Porog_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_trackBar_0)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox Gain_groupBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TrackBar Gain_trackBar_2;
        private System.Windows.Forms.TrackBar Gain_trackBar_0;
        private System.Windows.Forms.TextBox Gain_0_textBox;
        private System.Windows.Forms.TextBox Gain_1_textBox;
        private System.Windows.Forms.TextBox Gain_2_textBox;
        private System.Windows.Forms.TrackBar Gain_trackBar_1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox Porog_groupBox;
        private System.Windows.Forms.TextBox Porog_1_textBox;
        private System.Windows.Forms.TextBox Porog_5_textBox;
        private System.Windows.Forms.TextBox Porog_4_textBox;
        private System.Windows.Forms.TextBox Porog_3_textBox;
        private System.Windows.Forms.TextBox Porog_2_textBox;
        private System.Windows.Forms.TextBox Porog_0_textBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar Porog_trackBar_2;
        private System.Windows.Forms.TrackBar Porog_trackBar_4;
        private System.Windows.Forms.TrackBar Porog_trackBar_5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar Porog_trackBar_3;
        private System.Windows.Forms.TrackBar Porog_trackBar_1;
        private System.Windows.Forms.TrackBar Porog_trackBar_0;
        private System.Windows.Forms.Label label6;

    }
}
