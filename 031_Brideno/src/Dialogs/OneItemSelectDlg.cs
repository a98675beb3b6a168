/*
 * Generic pick-one dialog. The constructor fills a drop-down list with the given objects and
 * preselects the first, and the caller reads SelectedItem after DialogResult is OK. SelectedItem
 * returns the very object the caller passed in, not its displayed text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Выбор одного объета из списка
    /// </summary>
    public class OneItemSelectDlg : Form
    {
        private IContainer components;
        private Button Cancel_button;
        private ComboBox comboBox;
        public Button OK_button;

        /// <summary>
        /// Конструктор диалога
        /// </summary>
        /// <param name="items">список объектов для выбора</param>
        public OneItemSelectDlg(object[] items)
        {
            InitializeComponent();
            comboBox.Items.AddRange(items);
            // With an empty array nothing is selected, so SelectedItem returns null even after OK.
            if (items.Length > 0)
                comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Выбранный объект
        /// </summary>
        public object SelectedItem
        {
            get
            {
                if (comboBox != null) return comboBox.SelectedItem;
                return null;
            }
            set
            {
                if (comboBox != null)
                    comboBox.SelectedItem = value;
            }
        }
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

        #region Код конструктора форм
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions, sizes and texts are not set here but applied from the form's resource file
        /// through ApplyResources. TabStop is off on both buttons, so Tab keeps focus on the list,
        /// while Enter and Esc still work through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OneItemSelectDlg));
            this.Cancel_button = new Button();
            this.OK_button = new Button();
            this.comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // Cancel_button
            // 
            resources.ApplyResources(this.Cancel_button, "Cancel_button");
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.TabStop = false;
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new EventHandler(this.Cancel_button_Click);
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.TabStop = false;
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new EventHandler(this.OK_button_Click);
            // 
            // comboBox
            // 
            resources.ApplyResources(this.comboBox, "comboBox");
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Name = "comboBox";
            // 
            // OneItemSelectDlg
            // 
            this.AcceptButton = this.OK_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Cancel_button;
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OneItemSelectDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
