/*
 * Shows a small modal dialog for choosing between two curve kinds. It first asks through a Yes/No
 * box whether an OD curve is being added. That answer gates the Cancel button and a confirmation
 * asked on close when the second entry is chosen. Callers read the choice through Index after
 * ShowDialog.
 */
namespace Brideno.Registration
{
	using System;
	using System.Windows.Forms;

	public class CurveTypeSelectorDlg : Form
	{
		private bool addOdCurve = false;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ComboBox comboIndex;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		public CurveTypeSelectorDlg()
		{
			InitializeComponent();
			// Cancel starts disabled. The handler that updates it is attached only after the
			// initial SelectedIndex is set below, so that assignment does not re-enable it.
			btnCancel.Enabled = false;
			this.addOdCurve = MessageBox.Show("Add OD curve?", "Question", MessageBoxButtons.YesNo) == DialogResult.Yes;
			this.btnOk.Click += new System.EventHandler(this.BtnOk_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CurveTypeSelectorDlg_FormClosing);
			btnOk.FlatStyle = FlatStyle.Flat;
			btnOk.FlatAppearance.BorderSize = 0;
			btnOk.FlatAppearance.MouseDownBackColor = CORE.APP_BAR_BUTTON_PREASED_BG_COLOR;
			btnOk.FlatAppearance.MouseOverBackColor = CORE.APP_BAR_BUTTON_OVER_BG_COLOR;
			btnOk.BackColor = CORE.APP_BAR_BUTTON_DEFAULT_BG_COLOR;
			btnCancel.FlatStyle = FlatStyle.Flat;
			btnCancel.FlatAppearance.BorderSize = 0;
			btnCancel.FlatAppearance.MouseDownBackColor = CORE.APP_BAR_BUTTON_PREASED_BG_COLOR;
			btnCancel.FlatAppearance.MouseOverBackColor = CORE.APP_BAR_BUTTON_OVER_BG_COLOR;
			btnCancel.BackColor = CORE.APP_BAR_BUTTON_DEFAULT_BG_COLOR;
			comboIndex.SelectedIndex = 0;
			this.comboIndex.SelectedIndexChanged += new System.EventHandler(this.ComboIndex_SelectedIndexChanged);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.comboIndex = new System.Windows.Forms.ComboBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.comboIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboIndex.FormattingEnabled = true;
			this.comboIndex.Items.AddRange(new object[] {
				"Fr/Am Dependency",
				"Freq/Gain Response"
			});
			this.comboIndex.Location = new System.Drawing.Point(18, 19);
			this.comboIndex.Name = "comboIndex";
			this.comboIndex.Size = new System.Drawing.Size(115, 21);
			this.comboIndex.TabIndex = 0;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(39, 68);
			this.btnOk.Name = "BTN_OK";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(84, 95);
			this.btnCancel.Name = "BTN_CANCEL";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Controls.Add(this.comboIndex);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.ClientSize = new System.Drawing.Size(154, 130);
			this.Name = "CYDialogForm";
			this.MaximizeBox = false;
			this.ResumeLayout(true);
		}

		private void ComboIndex_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cancel is usable only when the second entry is chosen and an OD curve is being
			// added. For example, with addOdCurve false it stays disabled for both entries.
			this.btnCancel.Enabled = this.comboIndex.SelectedIndex == 1 & this.addOdCurve;
		}

		private void CurveTypeSelectorDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Answering No to the confirmation resets the choice to the first entry, which also
			// disables Cancel through the change handler, and keeps the dialog open.
			if (this.DialogResult != DialogResult.OK || this.comboIndex.SelectedIndex != 1 || !this.addOdCurve || MessageBox.Show("OK dependency?", "Question", MessageBoxButtons.YesNo) != DialogResult.No)
				return;
			this.comboIndex.SelectedIndex = 0;
			this.DialogResult = DialogResult.None;
			e.Cancel = true;
		}

		private void BtnOk_Click(object sender, EventArgs e)
		{
		}

		public int Index
		{
			get
			{
				return this.comboIndex.SelectedIndex;
			}
		}
	}
}
