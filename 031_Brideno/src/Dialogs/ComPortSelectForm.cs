/*
 * Dialog that lists the serial ports found when it is constructed and lets the user pick one; the
 * caller reads the choice through Port after checking DialogResult. The list is filled only once,
 * so ports that appear later show up only in a new instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Форма выбора com порта
    /// </summary>
    public class ComPortSelectForm : Form
    {
        private IContainer components;
        private ComboBox comboBox;
        private Button Cancel_button;
        private Button OK_button;

        /// <summary>
        /// Конструктор диалога
        /// </summary>
        public ComPortSelectForm()
        {
            InitializeComponent();
            comboBox.Items.AddRange(SerialPort.GetPortNames());
            // With no ports nothing is selected, and Port then returns an empty string even if the
            // user presses OK.
            if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;
        }

        #region Свойства
        /// <summary>
        /// Выбранный порт
        /// </summary>
        public string Port { get { return comboBox.Text; } }
        #endregion

        #region Обработчики событий формы
        /// <summary>
        /// Подтверждение выбора
        /// </summary>
        private void OK_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Отмена выбора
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

        /// <summary>
        /// The drop-down list style limits Port to one of the listed names, and AcceptButton and
        /// CancelButton let Enter and Esc click the two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox = new ComboBox();
            this.Cancel_button = new Button();
            this.OK_button = new Button();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Location = new Point(26, 12);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new Size(82, 21);
            this.comboBox.TabIndex = 0;
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.ImeMode = ImeMode.NoControl;
            this.Cancel_button.Location = new Point(115, 52);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(75, 23);
            this.Cancel_button.TabIndex = 4;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new EventHandler(this.Cancel_button_Click);
            // 
            // OK_button
            // 
            this.OK_button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OK_button.ImeMode = ImeMode.NoControl;
            this.OK_button.Location = new Point(24, 52);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new Size(75, 23);
            this.OK_button.TabIndex = 3;
            this.OK_button.Text = "OK";
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new EventHandler(this.OK_button_Click);
            // 
            // ComPortSelectForm
            // 
            this.AcceptButton = this.OK_button;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.ClientSize = new Size(224, 87);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.comboBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ComPortSelectForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Выбор номера порта";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
