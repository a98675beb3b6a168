/*
 * Dialog with a single date picker. The caller may preset Value before showing it, then reads
 * Value back once DialogResult is OK. Both buttons only set DialogResult and close, and Enter and
 * Esc reach them through AcceptButton and CancelButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Диалоговая форма выбора дат
    /// </summary>
    public class GetDateForm : Form
    {
        private IContainer components;
        private DateTimePicker dateTimePicker1;
        private Button Cancel_button;
        private Button OK_button;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public GetDateForm()
        {
            InitializeComponent();
        }

        #region Обработчики событий формы
        /// <summary>
        /// Подтверждение выбора даты
        /// </summary>
        private void OK_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Отмена выбора даты
        /// </summary>
        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Выбранная дата
        /// </summary>
        public DateTime Value { get { return dateTimePicker1.Value; } set { if (dateTimePicker1 != null) dateTimePicker1.Value = value; } }
        #endregion

        #region Код конструктора форм
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The window icon is loaded from the form's resource file under the $this.Icon key.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GetDateForm));
            this.dateTimePicker1 = new DateTimePicker();
            this.Cancel_button = new Button();
            this.OK_button = new Button();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new Point(12, 12);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(151, 20);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // Cancel_button
            // 
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.Location = new Point(88, 74);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(75, 23);
            this.Cancel_button.TabIndex = 1;
            this.Cancel_button.Text = "Отмена";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new EventHandler(this.Cancel_button_Click);
            // 
            // OK_button
            // 
            this.OK_button.Location = new Point(7, 74);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new Size(75, 23);
            this.OK_button.TabIndex = 2;
            this.OK_button.Text = "ОК";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new EventHandler(this.OK_button_Click);
            // 
            // GetDateForm
            // 
            this.AcceptButton = this.OK_button;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.ClientSize = new Size(177, 105);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.dateTimePicker1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetDateFormcs";
            this.Text = "Выберите дату";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
