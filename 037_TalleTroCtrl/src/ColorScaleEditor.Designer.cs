using System.Drawing;
using System.Windows.Forms;

namespace TalleTro.Ctrl
{
    partial class ColorScaleEditor
    {
        ///<summary>
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ColorDialog colorDialog1;


        private DoubleTextBox tbMinValue;
        private System.Windows.Forms.Button btnMinColor;
        private System.Windows.Forms.Button btnMaxColor;
        private DoubleTextBox tbMaxValue;
        private ColorScaleView colorScaleView1;
        private System.Windows.Forms.Button btnSelectedColor;
        private DoubleTextBox tbSelectedValue;
        private System.Windows.Forms.Button btnOk;

        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        ///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.btnMinColor = new System.Windows.Forms.Button();
            this.btnMaxColor = new System.Windows.Forms.Button();
            this.btnSelectedColor = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbSelectedValue = new TalleTro.Ctrl.DoubleTextBox();
            this.colorScaleView1 = new TalleTro.Ctrl.ColorScaleView();
            this.tbMaxValue = new TalleTro.Ctrl.DoubleTextBox();
            this.tbMinValue = new TalleTro.Ctrl.DoubleTextBox();
            this.SuspendLayout();
            // 
            // btnMinColor
            // 
            this.btnMinColor.Image = global::TalleTro.Ctrl.Properties.Resources.color_swatch;
            this.btnMinColor.Location = new Point(72, 11);
            this.btnMinColor.Name = "btnMinColor";
            this.btnMinColor.Size = new Size(24, 23);
            this.btnMinColor.TabIndex = 1;
            this.btnMinColor.UseVisualStyleBackColor = true;
            this.btnMinColor.Click += btnMinColor_Click;
            // 
            // btnMaxColor
            // 
            this.btnMaxColor.Anchor = global::System.Windows.Forms.AnchorStyles.Top | AnchorStyles.Right;
            this.btnMaxColor.Image = global::TalleTro.Ctrl.Properties.Resources.color_swatch;
            this.btnMaxColor.Location = new Point(309, 11);
            this.btnMaxColor.Name = "btnMaxColor";
            this.btnMaxColor.Size = new Size(24, 23);
            this.btnMaxColor.TabIndex = 3;
            this.btnMaxColor.UseVisualStyleBackColor = true;
            this.btnMaxColor.Click += btnMaxColor_Click;
            // 
            // btnSelectedColor
            // 
            this.btnSelectedColor.Anchor = global::System.Windows.Forms.AnchorStyles.Top;
            this.btnSelectedColor.Image = global::TalleTro.Ctrl.Properties.Resources.color_swatch;
            this.btnSelectedColor.Location = new Point(161, 46);
            this.btnSelectedColor.Name = "btnSelectedColor";
            this.btnSelectedColor.Size = new Size(24, 23);
            this.btnSelectedColor.TabIndex = 6;
            this.btnSelectedColor.UseVisualStyleBackColor = true;
            this.btnSelectedColor.Click += btnSelectedColor_Click;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = global::System.Windows.Forms.AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnOk.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new Point(309, 67);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(83, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // tbSelectedValue
            // 
            this.tbSelectedValue.Anchor = global::System.Windows.Forms.AnchorStyles.Top;
            this.tbSelectedValue.Location = new Point(191, 48);
            this.tbSelectedValue.Name = "tbSelectedValue";
            this.tbSelectedValue.Size = new Size(53, 20);
            this.tbSelectedValue.TabIndex = 5;
            this.tbSelectedValue.Text = "0,00";
            this.tbSelectedValue.Value = 0;
            // 
            // colorScaleView1
            // 
            this.colorScaleView1.Anchor = global::System.Windows.Forms.AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            this.colorScaleView1.Font = new Font("Segoe UI", 7f);
            this.colorScaleView1.Location = new Point(102, 12);
            this.colorScaleView1.MarkerSize = 10;
            this.colorScaleView1.Name = "colorScaleView1";
            this.colorScaleView1.Orientation = global::System.Windows.Forms.Orientation.Horizontal;
            this.colorScaleView1.Size = new Size(201, 30);
            this.colorScaleView1.TabIndex = 4;
            this.colorScaleView1.Text = "colorScaleView1";
            // 
            // tbMaxValue
            // 
            this.tbMaxValue.Anchor = global::System.Windows.Forms.AnchorStyles.Top | AnchorStyles.Right;
            this.tbMaxValue.Location = new Point(339, 13);
            this.tbMaxValue.Name = "tbMaxValue";
            this.tbMaxValue.Size = new Size(53, 20);
            this.tbMaxValue.TabIndex = 2;
            this.tbMaxValue.Text = "0,00";
            this.tbMaxValue.Value = 0;
            // 
            // tbMinValue
            // 
            this.tbMinValue.Location = new Point(13, 13);
            this.tbMinValue.Name = "tbMinValue";
            this.tbMinValue.Size = new Size(53, 20);
            this.tbMinValue.TabIndex = 0;
            this.tbMinValue.Text = "0,00";
            this.tbMinValue.Value = 0;
            // 
            // ColorScaleEditor
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(404, 102);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnSelectedColor);
            this.Controls.Add(this.tbSelectedValue);
            this.Controls.Add(this.colorScaleView1);
            this.Controls.Add(this.btnMaxColor);
            this.Controls.Add(this.tbMaxValue);
            this.Controls.Add(this.btnMinColor);
            this.Controls.Add(this.tbMinValue);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorScaleEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Color scale editor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
