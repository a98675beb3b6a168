/*
 * Dialog for editing one curve's calibration. The constructor hands the given calibration to an
 * embedded editor control and puts the curve's name in the title. After the dialog closes, the
 * caller reads the control's current calibration through Calibration. Both handlers only set
 * DialogResult and close, so the caller must check that result to tell an accepted edit from a
 * cancelled one.
 */
using System;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Controls.Registration;
using System.Drawing;

namespace Brideno.Dialogs
{
    public class ClbEditorDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private Button Cancel_button;
        private Button Accept_button;
        private ClbEditorControl clbEditorControl1;
        private ClbEditorControl clbEditorControl;

        /// <summary>
        /// Конструктор диалога
        /// </summary>
        public ClbEditorDialog(LineCurve c, CurveClb clb)
        {
            // Must run first, because it creates clbEditorControl, which SetData below needs.
            InitializeComponent();
            Text = "Calibration for ".Loc("Калибровка для кривой ", "Əyri üçün kalibrovka ") + c.Name;
            clbEditorControl.SetData(clb);
         }

        /// <summary>
        /// Калибровка, заданная в редакторе
        /// </summary>
        public CurveClb Calibration { get { return clbEditorControl.Calibration; } }

        #region Обработчики событий формы
        /// <summary>
        /// Подтверждение изменений
        /// </summary>
        private void Accept_button_Click(object sender, EventArgs e)
        {
            // Accept_button has no DialogResult in the layout code, so this line is what reports
            // OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Отмена изменений
        /// </summary>
        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Код конструктора форм
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Cancel_button = new Button();
            this.Accept_button = new Button();
            this.clbEditorControl = new ClbEditorControl();
            this.clbEditorControl1 = new ClbEditorControl();
            this.SuspendLayout();
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.ImeMode = ImeMode.NoControl;
            this.Cancel_button.Location = new Point(234, 248);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(75, 23);
            this.Cancel_button.TabIndex = 6;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new EventHandler(this.Cancel_button_Click);
            // 
            // Accept_button
            // 
            this.Accept_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Accept_button.ImeMode = ImeMode.NoControl;
            this.Accept_button.Location = new Point(143, 248);
            this.Accept_button.Name = "Accept_button";
            this.Accept_button.Size = new Size(75, 23);
            this.Accept_button.TabIndex = 5;
            this.Accept_button.Text = "OK";
            this.Accept_button.UseVisualStyleBackColor = true;
            this.Accept_button.Click += new EventHandler(this.Accept_button_Click);
            // 
            // clbEditorControl
            // 
            this.clbEditorControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.clbEditorControl.Location = new Point(12, 12);
            this.clbEditorControl.Name = "clbEditorControl";
            this.clbEditorControl.Size = new Size(297, 230);
            this.clbEditorControl.TabIndex = 7;
            // 
            // clbEditorControl1
            // 
            this.clbEditorControl1.Location = new Point(0, 0);
            this.clbEditorControl1.Name = "clbEditorControl1";
            this.clbEditorControl1.Size = new Size(243, 183);
            this.clbEditorControl1.TabIndex = 0;
            // 
            // ClbEditorDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(321, 283);
            this.Controls.Add(this.clbEditorControl);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Accept_button);
            this.Name = "ClbEditorDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ClbEditorDialog";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
