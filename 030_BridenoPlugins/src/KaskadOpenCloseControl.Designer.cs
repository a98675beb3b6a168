using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Brideno.Plugins
{
    partial class KaskadOpenCloseControl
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblError = new System.Windows.Forms.Label();
            this.lblKz = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.lblMotorState = new System.Windows.Forms.Label();
            this.lblLevState = new System.Windows.Forms.Label();
            this.lblMotorCaption = new System.Windows.Forms.Label();
            this.lblLevCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(6, 180);
            this.btnCancel.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3306);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3336);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Font = new System.Drawing.Font(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1678), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(3, 0);
            this.lblError.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14044);
            this.lblError.Size = new System.Drawing.Size(101, 13);
            this.lblError.TabIndex = 4;
            this.lblError.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50896);
            this.lblError.Visible = false;
            // 
            // lblKz
            // 
            this.lblKz.AutoSize = true;
            this.lblKz.Font = new System.Drawing.Font(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1678), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblKz.ForeColor = System.Drawing.Color.Red;
            this.lblKz.Location = new System.Drawing.Point(3, 88);
            this.lblKz.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78586);
            this.lblKz.Size = new System.Drawing.Size(99, 13);
            this.lblKz.TabIndex = 4;
            this.lblKz.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78606);
            this.lblKz.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(6, 145);
            this.btnClose.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20370);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20398);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(btnClose_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(6, 116);
            this.btnOpen.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20326);
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(42152);
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(btnOpen_Click);
            // 
            // lblMotorState
            // 
            this.lblMotorState.AutoSize = true;
            this.lblMotorState.Font = new System.Drawing.Font(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1678), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMotorState.Location = new System.Drawing.Point(3, 67);
            this.lblMotorState.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20474);
            this.lblMotorState.Size = new System.Drawing.Size(18, 16);
            this.lblMotorState.TabIndex = 1;
            this.lblMotorState.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            // 
            // lblLevState
            // 
            this.lblLevState.AutoSize = true;
            this.lblLevState.Font = new System.Drawing.Font(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1678), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblLevState.Location = new System.Drawing.Point(3, 34);
            this.lblLevState.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20416);
            this.lblLevState.Size = new System.Drawing.Size(18, 16);
            this.lblLevState.TabIndex = 1;
            this.lblLevState.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            // 
            // lblMotorCaption
            // 
            this.lblMotorCaption.AutoSize = true;
            this.lblMotorCaption.Location = new System.Drawing.Point(3, 54);
            this.lblMotorCaption.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78638);
            this.lblMotorCaption.Size = new System.Drawing.Size(65, 13);
            this.lblMotorCaption.TabIndex = 0;
            this.lblMotorCaption.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78678);
            // 
            // lblLevCaption
            // 
            this.lblLevCaption.AutoSize = true;
            this.lblLevCaption.Location = new System.Drawing.Point(3, 21);
            this.lblLevCaption.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1418);
            this.lblLevCaption.Size = new System.Drawing.Size(109, 13);
            this.lblLevCaption.TabIndex = 0;
            this.lblLevCaption.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78702);
            // 
            // KaskadOpenCloseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblKz);
            this.Controls.Add(this.lblLevCaption);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblMotorCaption);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.lblLevState);
            this.Controls.Add(this.lblMotorState);
            this.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(78742);
            this.Size = new System.Drawing.Size(139, 208);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnCancel;
        private Label lblError;
        private Label lblKz;
        private Button btnClose;
        private Button btnOpen;
        private Label lblMotorState;
        private Label lblLevState;
        private Label lblMotorCaption;
        private Label lblLevCaption;
    }
}
