/*
 * Holds one curve-constants object for a counter and shows it two ways: in a read-only text box
 * and in a calibration editor placed inside the model group. SetMetrology stores the object,
 * enables the edit button unless the type is CURVE_NO, and swaps in a new editor that is visible
 * only for CURVE_BIN or CURVE_XML. GetMetrology returns that same stored object. The set-model
 * button raises PropertyChanged, rebuilds the editor through SetMetrology, then overwrites the
 * text box with a summary chosen by curve type.
 */
#pragma warning disable 1591

namespace Brideno.Controls.Registration
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using IGN43Lib;
	/// <summary>
	/// Control for edit metrology of counter.
	/// </summary>
	public class MetrologyControl : UserControl
	{
		/// <summary>
		/// Edited curve constants
		/// </summary>
		private Brideno.Registration.CurveConstants _curveConstants = new Brideno.Registration.CurveConstants();
		/// <summary>Property changed event handler.</summary>
		public event EventHandler<EventArgs> PropertyChanged;
		/// <summary>
		/// Constructor.
		/// </summary>
		public MetrologyControl()
		{
			this.InitializeComponent();
		}

		/// <summary>Sets the counter metrology.</summary>
		/// <param name="value">The value.</param>
		public void SetMetrology(Brideno.Registration.CurveConstants value)
		{
			this._curveConstants = value;

			// A null argument is replaced by a fresh instance, so the lines below can read Type
			// and Data without checks, and GetMetrology never returns null after this call.
			if (this._curveConstants == null)
			{
				this._curveConstants = new Brideno.Registration.CurveConstants();
			}

			this.i_MetrologyData.Text = this._curveConstants.Data ?? string.Empty;

			this.i_EditData.Enabled = (this._curveConstants.Type != CURVE_T.CURVE_NO);

			ClbEditorControl clbEditor = null;

			if ( (this._curveConstants.Type == CURVE_T.CURVE_BIN) || (this._curveConstants.Type == CURVE_T.CURVE_XML))
			{
				clbEditor = new ClbEditorControl(this._curveConstants.Data, this.i_EditData.Enabled);
				clbEditor.Visible = true;
			}
			else
			{
                clbEditor = new ClbEditorControl();
				clbEditor.Visible = false;
			} //if

		    clbEditor.Name = "E3SeriesEdit";
			clbEditor.Dock = DockStyle.Fill;

			// The old editor is removed through the field before the field is reassigned;
			// reversing these lines would remove nothing, and the editors would pile up in
			// GrpModel.
			this.GrpModel.Controls.Remove(this.i_clbModelEdit);
			this.i_clbModelEdit = clbEditor;

			this.GrpModel.Controls.Add(clbEditor);
		}

		/// <summary>Gets the counter metrology.</summary>
		/// <returns>Actual counter metrology.</returns>
		public Brideno.Registration.CurveConstants GetMetrology()
		{
			return this._curveConstants;
		}

		private void OnPropertyChanged(object sender, EventArgs args)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, args);
			}
		}

		private void I_btSetModel_Click(object sender, EventArgs args)
		{
            this.OnPropertyChanged(sender, args);
			// Passing the stored object rebuilds the editor and sets the text to Data; the switch
			// then replaces that text.
			this.SetMetrology(_curveConstants);

			switch (_curveConstants.Type)
			{
				case CURVE_T.CURVE_NO:
					this.i_MetrologyData.Text = string.Empty;
					break;

				case CURVE_T.CURVE_SCURVE:
					// On Windows, Data "a\r\nb" becomes "a; b".
					this.i_MetrologyData.Text = (this._curveConstants.Data ?? string.Empty).Replace(Environment.NewLine, "; ");
					break;
				case CURVE_T.CURVE_BIN:
                case CURVE_T.CURVE_XML:
					// Binary and XML curves show their file path rather than their data.
					this.i_MetrologyData.Text = (_curveConstants.Path ?? string.Empty);
					break;

				default:
					this.i_MetrologyData.Text = this._curveConstants.Data;
					break;
			}
		}

		/// <summary>
		/// Clean resources.
		/// </summary>
		/// <param name="isDisposing">True is managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool isDisposing)
		{
			// The container is disposed only on an explicit Dispose call, not during finalization.
			if (isDisposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(isDisposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grp_MetrologyData = new System.Windows.Forms.GroupBox();
			this.i_MetrologyData = new System.Windows.Forms.RichTextBox();
			this.i_btSetModel = new System.Windows.Forms.Button();
			this.i_EditData = new System.Windows.Forms.Button();
			this.GrpModel = new System.Windows.Forms.GroupBox();
			this.i_clbModelEdit = new ClbEditorControl();
			this.grp_MetrologyData.SuspendLayout();
			this.GrpModel.SuspendLayout();
			this.SuspendLayout();
			//
			// grp_MetrologyData
			//
			this.grp_MetrologyData.Controls.Add(this.i_MetrologyData);
			this.grp_MetrologyData.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.grp_MetrologyData.Location = new System.Drawing.Point(0, 456);
			this.grp_MetrologyData.Name = "grp_MetrologyData";
			this.grp_MetrologyData.Size = new System.Drawing.Size(781, 65);

			//
			// i_MetrologyData
			//
			this.i_MetrologyData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.i_MetrologyData.Enabled = false;
			this.i_MetrologyData.Location = new System.Drawing.Point(3, 12);
			this.i_MetrologyData.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.i_MetrologyData.Multiline = true;
			this.i_MetrologyData.Name = "i_MetrologyData";
			this.i_MetrologyData.ReadOnly = true;
			this.i_MetrologyData.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.i_MetrologyData.Size = new System.Drawing.Size(775, 50);

			//
			// i_btSetModel
			//
			this.i_btSetModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.i_btSetModel.Location = new System.Drawing.Point(213, 15);
			this.i_btSetModel.Name = "i_btSetModel";
			this.i_btSetModel.Size = new System.Drawing.Size(308, 31);
			this.i_btSetModel.Click += new System.EventHandler(this.I_btSetModel_Click);

			//
			// i_EditData
			//
			this.i_EditData.Location = new System.Drawing.Point(527, 15);
			this.i_EditData.Name = "i_EditData";
			this.i_EditData.Size = new System.Drawing.Size(120, 31);

			//
			// GrpModel
			//
			this.GrpModel.Controls.Add(this.i_clbModelEdit);
			this.GrpModel.Controls.Add(this.i_btSetModel);
			this.GrpModel.Controls.Add(this.i_EditData);
			this.GrpModel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.GrpModel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.GrpModel.Location = new System.Drawing.Point(0, 0);
			this.GrpModel.Margin = new System.Windows.Forms.Padding(0);
			this.GrpModel.Name = "GrpModel";
			this.GrpModel.Padding = new System.Windows.Forms.Padding(0);
			this.GrpModel.Size = new System.Drawing.Size(781, 456);

			//
			// i_clbModelEdit
			//
			this.i_clbModelEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.i_clbModelEdit.Location = new System.Drawing.Point(0, 75);
			this.i_clbModelEdit.Name = "i_clbModelEdit";
			this.i_clbModelEdit.Size = new System.Drawing.Size(781, 381);

			//
			// MetrologyControl
			//
			this.Controls.Add(this.GrpModel);
			this.Controls.Add(this.grp_MetrologyData);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "MetrologyControl";
			this.Size = new System.Drawing.Size(781, 521);
			this.grp_MetrologyData.ResumeLayout(false);
			this.GrpModel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grp_MetrologyData;
		private System.Windows.Forms.RichTextBox i_MetrologyData;
		private System.Windows.Forms.Button i_btSetModel;
		private System.Windows.Forms.GroupBox GrpModel;
		private ClbEditorControl i_clbModelEdit;
		private System.Windows.Forms.Button i_EditData;
		#endregion
	}
}
#pragma warning restore 1591
