/*
 * Shows a list of arbitrary objects as a checked list and lets the user pick a subset. The caller
 * builds the dialog with an initial check state for every item, can re-check items against another
 * list with SetSelected, shows the dialog modally, and then reads SelectedItems. The four buttons
 * either toggle all items at once or set DialogResult, which closes the modal dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno
{
    public class ItemsSelectionDlg : Form
    {
        /// <summary>
        /// Adds the objects in enumeration order, all with the same check state. Duplicates appear
        /// as separate rows.
        /// </summary>
        public ItemsSelectionDlg(IList list, bool selected)
        {
			InitializeComponent();

            foreach (object item in list)
            {
                this.checkedListBox.Items.Add(item, selected);
            }
        }

        private void Select_all(object sender, EventArgs e)
        {
            for (int i = 0; i < this.checkedListBox.Items.Count; ++i)
            {
                this.checkedListBox.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Checks row i only when list.Contains returns true for its object and unchecks every
        /// other row, so the list's equality decides matches. A null list throws only when the box
        /// has rows.
        /// </summary>
        public void SetSelected(IList list)
        {
            for (int i = 0; i < this.checkedListBox.Items.Count; i++)
            {
                object o = this.checkedListBox.Items[i];
                this.checkedListBox.SetItemChecked(i, list.Contains(o));
            }
        }

        /// <summary>
        /// Builds a new list on every read, holding the checked objects in row order. It is empty
        /// when nothing is checked, and later clicks do not change a list already returned.
        /// </summary>
        public List<object> SelectedItems
        {
            get
            {
                List<object> result = new List<object>();
                foreach (object o in this.checkedListBox.CheckedItems)
                {
                    result.Add(o);
                }
                return result;
            }
        }

        private void Clear_all(object sender, EventArgs e)
        {
            for (int i = 0; i < this.checkedListBox.Items.Count; ++i)
            {
                this.checkedListBox.SetItemChecked(i, false);
            }
        }

        private void Cancel(object sender, EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes it and becomes the
            // value ShowDialog returns.
            DialogResult = DialogResult.Cancel;
        }

        private void OK(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            this.selectAllButton = new System.Windows.Forms.Button();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.checkedListBox = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // selectAllButton
            // 
            this.selectAllButton.AccessibleRole = System.Windows.Forms.AccessibleRole.Application;
            this.selectAllButton.Location = new System.Drawing.Point(31, 217);
            this.selectAllButton.Name = "selectAllButton";
            this.selectAllButton.Size = new System.Drawing.Size(81, 33);
            this.selectAllButton.TabIndex = 1;
            this.selectAllButton.Text = "Выбрать все";
            this.selectAllButton.UseCompatibleTextRendering = true;
            this.selectAllButton.Click += new System.EventHandler(this.Select_all);
            // 
            // clearAllButton
            // 
            this.clearAllButton.AccessibleRole = System.Windows.Forms.AccessibleRole.Application;
            this.clearAllButton.Location = new System.Drawing.Point(121, 217);
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.Size = new System.Drawing.Size(81, 33);
            this.clearAllButton.TabIndex = 2;
            this.clearAllButton.Text = "Снять все";
            this.clearAllButton.UseCompatibleTextRendering = true;
            this.clearAllButton.Click += new System.EventHandler(this.Clear_all);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.Application;
            this.okButton.Location = new System.Drawing.Point(211, 217);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(81, 33);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "Готово";
            this.okButton.UseCompatibleTextRendering = true;
            this.okButton.Click += new System.EventHandler(this.OK);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.Application;
            this.cancelButton.Location = new System.Drawing.Point(297, 217);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(81, 33);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.UseCompatibleTextRendering = true;
            this.cancelButton.Click += new System.EventHandler(this.Cancel);
            // 
            // checkedListBox
            // 
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.Location = new System.Drawing.Point(27, 28);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new System.Drawing.Size(351, 184);
            this.checkedListBox.TabIndex = 0;
            // 
            // ItemsSelectionDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(418, 278);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.clearAllButton);
            this.Controls.Add(this.selectAllButton);
            this.Controls.Add(this.checkedListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ItemsSelectionDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор элементов списка";
            this.ResumeLayout(false);

		}

		#endregion

		private IContainer components;
		private Button selectAllButton;
		private Button clearAllButton;
		private Button okButton;
		private Button cancelButton;
		public CheckedListBox checkedListBox;
	}
}
