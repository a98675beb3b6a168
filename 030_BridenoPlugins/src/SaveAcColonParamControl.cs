/*
 * A Windows Forms user control laid out as one row holding a Save button, a Cancel button and a
 * status label. Both buttons are public fields, so the hosting code can reach them and attach its
 * own handlers. SetStatus switches the label between a green and a gray colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SaveAcColonParamControl : System.Windows.Forms.UserControl
    {
        private IContainer components;
        public Button Save_button;
        public Button Cancel_button;
        private Label label_lights;

        public SaveAcColonParamControl()
        {
            InitializeComponent();
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
        }

        public void SetStatus(bool on)
        {
            // When on is true the label turns green, and when it is false it turns gray. The text
            // is written on every call, so the first call replaces the dot that
            // InitializeComponent sets.
            label_lights.ForeColor = on ? Color.Green : Color.Gray;
            label_lights.Text = "acolono parametri";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Here disposing is true when Dispose() is called and false from the finalizer. The
            // container is only disposed in the first case, and only when it is not null.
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
            Save_button = new Button();
            Cancel_button = new Button();
            label_lights = new Label();
            SuspendLayout();
            // 
            // Save_button
            // 
            Save_button.Location = new Point(3, 3);
            Save_button.Name = "Save_button";
            Save_button.Size = new Size(224, 23);
            Save_button.TabIndex = 0;
            Save_button.Text = "Салгаж холбох";
            Save_button.UseVisualStyleBackColor = true;
            Save_button.Click += Save_button_Click;
            // 
            // Cancel_button
            // 
            Cancel_button.Location = new Point(233, 3);
            Cancel_button.Name = "Cancel_button";
            Cancel_button.Size = new Size(157, 23);
            Cancel_button.TabIndex = 1;
            Cancel_button.Text = "Үйлдэл цуцлах";
            Cancel_button.UseVisualStyleBackColor = true;
            // 
            // label_lights
            // 
            label_lights.AutoSize = true;
            label_lights.BorderStyle = BorderStyle.Fixed3D;
            label_lights.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
            label_lights.Location = new Point(396, 8);
            label_lights.Name = "label_lights";
            label_lights.Size = new Size(17, 15);
            label_lights.TabIndex = 2;
            label_lights.Text = "●";
            // 
            // SaveAcColonParamControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label_lights);
            Controls.Add(Cancel_button);
            Controls.Add(Save_button);
            Name = "SaveAcColonParamControl";
            Size = new Size(679, 29);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
