/*
 * Edits a WellInfo object through a PropertyGrid and lets an OK close through only when the grid's
 * value boxes hold acceptable data. On Load, grid text boxes tagged "Value" get the same two-line
 * auto-height behavior as the reference editor. The closing handler then checks those same boxes
 * before an OK close is allowed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    public class WellInfoDlg : Form
    {
        /// <summary>
        /// Object shown in the property grid and returned by the WellInfo property.
        /// </summary>
        private WellInfo wellInfo;
        private IContainer components;
        private PropertyGrid propertyGrid;
        private Button okButton;
        private Button cancelButton;

        public WellInfo WellInfo {
            get {
                return this.wellInfo;
            }
            set {
                this.wellInfo = value;
            }
        }

        public WellInfoDlg(WellInfo info)
        {
            this.InitializeComponent();
            this.wellInfo = info;
            this.propertyGrid.SelectedObject = this.wellInfo;
            this.FormClosing += this.WellInfoDlg_FormClosing;
            this.Load += this.WellInfoDlg_Load;
            this.propertyGrid.Scroll += this.PropertyGrid_Scroll;
        }

        private void WellInfoDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is validated: every tagged box must parse as the boolean true.
            // "True" passes, while "False" or "12.5" shows the error, cancels the close and stops
            // the loop. With no tagged boxes, the close goes ahead.
            if (DialogResult.OK == this.DialogResult)
            {
                foreach (TextBox textBox in this.propertyGrid.Controls.OfType<TextBox>())
                {
                    if (Convert.ToString(textBox.Tag) == "Value")
                    {
                        bool value;
                        if (bool.TryParse(textBox.Text, out value) && value)
                        {
                            e.Cancel = false;
                        }
                        else
                        {
                            MessageBox.Show("Пожалуйста, проверьте правильность введённых данных.", "Ошибка ввода данных", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            e.Cancel = true;
                            break;
                        }
                    }
                }
            }
        }

        private void WellInfoDlg_Load(object sender, EventArgs e)
        {
            foreach (TextBox textBox in this.propertyGrid.Controls.OfType<TextBox>())
            {
                if (Convert.ToString(textBox.Tag) == "Value")
                {
                    TextBox valueBox = textBox;
                    valueBox.Multiline = true;
                    valueBox.Resize += delegate(object s, EventArgs arg)
                    {
                        // More than 18 characters raises a box lower than 34 to height 32; 18 or
                        // fewer lowers a box taller than 17 to 17. For example, a 20-character
                        // value at height 17 becomes 32.
                        if (valueBox.Text.Length > 18 && valueBox.Height < 34)
                        {
                            valueBox.Height = 32;
                        }
                        else
                        {
                            if (valueBox.Text.Length <= 18 && valueBox.Height > 17)
                            {
                                valueBox.Height = 17;
                            }
                        }
                    };
                    valueBox.TextAlign = HorizontalAlignment.Right;
                    valueBox.Size = new Size(213, 17);
                    valueBox.BringToFront();
                }
            }
        }

        private void PropertyGrid_Scroll(object sender, ScrollEventArgs e)
        {
        }

        /// <summary>
        /// Frees the designer components, then calls the base Dispose through finally, even if
        /// freeing them throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new PropertyGrid();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGrid.BackColor = Color.FloralWhite;
            this.propertyGrid.LineColor = SystemColors.ControlDark;
            this.propertyGrid.Location = new Point(0, 0);
            this.propertyGrid.Name = "PropertyGrid";
            this.propertyGrid.PropertySort = PropertySort.NoSort;
            this.propertyGrid.Size = new Size(240, 102);
            this.propertyGrid.TabIndex = 0;
            this.okButton.Anchor = AnchorStyles.Bottom;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(49, 106);
            this.okButton.Name = "OkButton";
            this.okButton.Size = new Size(59, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "ОК";
            this.okButton.TextAlign = ContentAlignment.MiddleCenter;
            this.okButton.UseVisualStyleBackColor = true;
            this.cancelButton.Anchor = AnchorStyles.Bottom;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(134, 106);
            this.cancelButton.Name = "CancelButton";
            this.cancelButton.Size = new Size(59, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.TextAlign = ContentAlignment.MiddleCenter;
            this.cancelButton.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(244, 139);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.propertyGrid);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WellInfoDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Свойства скважины";
            this.ResumeLayout(false);
        }
    }
}
