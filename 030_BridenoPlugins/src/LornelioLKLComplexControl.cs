/*
 * A Windows Forms user control that shows an "Auto stabilization" check box with a status label
 * below it. The constructor builds both children through InitializeComponent, and Dispose releases
 * the optional components container before the base cleanup.
 */
#pragma warning disable
using System.Drawing;
using System.Windows.Forms;
using IGN43Lib;
using IK5Wrapper;
using Brideno;
using Brideno.Standard;
using LorneLioDlt;
using Brideno.WinForms;
using System.Text.Json.Nodes;

// Namespace
namespace Brideno.Plugins
{
    public class LornelioLKLComplexControl : UserControl
    {
        #region Constructor, Destructor

        /// <summary>
        /// InitializeComponent creates both public fields, so they stay null until this call has
        /// run.
        /// </summary>
        public LornelioLKLComplexControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shown code never assigns components, so it can be null here.
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public, so code outside the control can write status text; it starts as two spaces with
        /// AutoSize on.
        /// </summary>
        public System.Windows.Forms.Label AutoStabStatus_label;
        public System.Windows.Forms.CheckBox Auto_checkBox;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
        #pragma warning disable 612,618
            this.AutoStabStatus_label = new System.Windows.Forms.Label();
            this.Auto_checkBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // AutoStabStatus_label
            // 
            this.AutoStabStatus_label.AutoSize = true;
            this.AutoStabStatus_label.Location = new System.Drawing.Point(3, 32);
            this.AutoStabStatus_label.Name = "AutoStabStatus_label";
            this.AutoStabStatus_label.Size = new System.Drawing.Size(13, 13);
            this.AutoStabStatus_label.TabIndex = 1;
            this.AutoStabStatus_label.Text = "  ";
            // 
            // Auto_checkBox
            // 
            this.Auto_checkBox.AutoSize = true;
            this.Auto_checkBox.Location = new System.Drawing.Point(3, 3);
            this.Auto_checkBox.Name = "Auto_checkBox";
            this.Auto_checkBox.Size = new System.Drawing.Size(138, 17);
            this.Auto_checkBox.TabIndex = 2;
            this.Auto_checkBox.Text = "Auto stabilization  ";
            this.Auto_checkBox.UseVisualStyleBackColor = true;
            // 
            // LornelioLKLComplexControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AutoStabStatus_label);
            this.Controls.Add(Auto_checkBox);
            this.Name = "LornelioLKLComplexControl";
            this.Size = new System.Drawing.Size(155, 72);
            this.ResumeLayout(false);
            this.PerformLayout();

        #pragma warning restore 612,618        
        }
        #endregion
    }
}
