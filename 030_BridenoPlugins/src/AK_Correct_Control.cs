/*
 * WinForms panel that turns its button click, its checkbox change and a double-click on its own
 * surface into three parameterless events for the acoustic correction plugin. IsCorrectionOn reads
 * and writes the checkbox state, so setting it in code raises CorrectionOnOffChanged whenever the
 * value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
	public class AK_Correct_Control : System.Windows.Forms.UserControl, IAK_Correct_Control
	{
		#region Events

		public event EventHandler<System.EventArgs> CorrectPressed;
		public event EventHandler<System.EventArgs> CorrectionOnOffChanged;
		public event EventHandler<System.EventArgs> DoubleClicked;

		#endregion Events


		#region IAK_Correct_Control Members

		public bool IsCorrectionOn
		{
			get
			{
				return Correction_checkBox.Checked;
			}
			set
			{
				Correction_checkBox.Checked = value;
			}
		}

		/// <summary>
		/// Controls the checkbox's Enabled state; the button stays enabled.
		/// </summary>
		public bool IsCorrectionButtonEnabled
		{
			get
			{
				return Correction_checkBox.Enabled;
			}
			set
			{
				Correction_checkBox.Enabled = value;
			}
		}

		#endregion

		#region Event Handlers

		private void Correct_button_Click(object sender, EventArgs e)
		{
			if (CorrectPressed != null)
				CorrectPressed(this, EventArgs.Empty);
		}

		private void Correction_checkBox_CheckedChanged(object sender, EventArgs e)
		{
			if (CorrectionOnOffChanged != null)
				CorrectionOnOffChanged(this, EventArgs.Empty);

		}

		/// <summary>
		/// Fires only for double-clicks on the panel area itself, not on the button or checkbox.
		/// </summary>
		private void AK_Correct_Control_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (DoubleClicked != null)
				DoubleClicked(this, EventArgs.Empty);
		}

		#endregion

		#region Designer Construction

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Places the button above the checkbox and wires their Click and CheckedChanged handlers.
		/// It must run in the constructor before either property is used, since both dereference
		/// the checkbox.
		/// </summary>
		private void InitializeComponent()
		{
			this.Correct_button = new System.Windows.Forms.Button();
			this.Correction_checkBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// Correct_button
			// 
			this.Correct_button.Location = new System.Drawing.Point(3, 3);
			this.Correct_button.Name = "Correct_button";
			this.Correct_button.Size = new System.Drawing.Size(182, 23);
			this.Correct_button.TabIndex = 0;
			this.Correct_button.Text = "Сохранить опорные значения";
			this.Correct_button.UseVisualStyleBackColor = true;
			this.Correct_button.Click += new System.EventHandler(this.Correct_button_Click);
			// 
			// Correction_checkBox
			// 
			this.Correction_checkBox.AutoSize = true;
			this.Correction_checkBox.Location = new System.Drawing.Point(3, 32);
			this.Correction_checkBox.Name = "Correction_checkBox";
			this.Correction_checkBox.Size = new System.Drawing.Size(134, 17);
			this.Correction_checkBox.TabIndex = 1;
			this.Correction_checkBox.Text = "Включить коррекцию";
			this.Correction_checkBox.UseVisualStyleBackColor = true;
			this.Correction_checkBox.CheckedChanged += new System.EventHandler(this.Correction_checkBox_CheckedChanged);
			// 
			// AK_Correct_Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Correction_checkBox);
			this.Controls.Add(this.Correct_button);
			this.Name = "AK_Correct_Control";
			this.Size = new System.Drawing.Size(191, 51);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AK_Correct_Control_MouseDoubleClick);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public System.Windows.Forms.CheckBox Correction_checkBox;
		public System.Windows.Forms.Button Correct_button;

		#endregion


		public AK_Correct_Control()
		{
			InitializeComponent();
		}

	}
}
