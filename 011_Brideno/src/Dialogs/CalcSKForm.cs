/*
 * Two Windows Forms dialogs: one holds two numeric up-down inputs with labels and OK and Cancel
 * buttons, the other holds two calibration editor controls and a pair of buttons. The calibration
 * dialog exposes the calibration of its first editor control through a read-only property. Both
 * forms release their component container during explicit disposal and then hand off to the base
 * form's cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Controls.LogViewer;
using Brideno.Utils;
using Brideno.Controls.CalcGr;
using Brideno.Devices;


namespace Brideno.Dialogs
{
	/// <summary>
	/// Задание глубины
	/// </summary>
	public class CalcSKForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NumericUpDown nudFact;
		private System.Windows.Forms.Label labFact;
		private System.Windows.Forms.NumericUpDown nudReg;
		private System.Windows.Forms.Label labRegistr;
		private System.Windows.Forms.Button btnOk;
		/// <summary>
		/// Stays null unless designer code creates it, which is why Dispose checks it before use.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labFact2;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		public CalcSKForm()
		{
			this.InitializeComponent();
		} 

		public void SetDepths(Decimal fact, Decimal reg)
		{
		} //SetDepths

		private void nudReg_ValueChanged(object sender, EventArgs e)
		{
		} //nudReg_ValueChanged

		private void nudCiFact_ValueChanged(object sender, EventArgs e)
		{
		} //nudCiFact_ValueChanged

		private void labBestRegReggLa_Click(object sender, EventArgs e)
		{
		} //labBestRegReggLa_Click

		protected override void Dispose(System.Boolean disposing)
		{
			// Managed components are released only on explicit disposal, because on the finalizer
			// path they may already have been finalized.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			// Runs on both paths so the form's own window and child controls are still freed.
			base.Dispose(disposing);
		} //end of Dispose

		private void InitializeComponent()
		{
		}// end of InitializeComponent
	}
}

namespace Brideno.Dialogs
{
	/// <summary>
	/// Диалог настроек коэффициентов
	/// </summary>
	public class ClbEditorDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button customButtonCancel1;
		private System.Windows.Forms.Button customButtonOK1;
		private Brideno.Controls.Registration.ClbEditorControl clbEditorControl2;
		private Brideno.Controls.Registration.ClbEditorControl clbEditorControl1;

		/// <summary>
		/// Only clbEditorControl1 is read, so whatever clbEditorControl2 holds is not returned by
		/// this property.
		/// </summary>
		public CurveClb Calibration
		{
			get
			{
				return this.clbEditorControl1.Calibration;
			} //end of get Calibration
		} //end of prop
		
		
		public ClbEditorDialog(LineCurve c, CurveClb clb)
		{
		} //constructor

		private void button1_Click(object sender, EventArgs e)
		{
		} //button1_Click

		private void ClbEditorDialog_FormClosed(object sender, EventArgs e)
		{
		} //ClbEditorDialog_FormClosed

		protected override void Dispose(System.Boolean disposing)
		{
			// Same disposal rule as the depth form: components are freed only when disposing is
			// true.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		} //end of Dispose

		private void InitializeComponent()
		{
		}//end of InitializeComponent
	} //end of class ClbEditorDialog
} //end of namespace
