/*
 * An About dialog whose layout and text come from form resources and whose image comes from
 * project resources. Its one button closes the dialog and serves as both accept and cancel button,
 * so Enter and Escape also close it. The link label tries to open a license page and ignores any
 * launch failure.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Dialogs;
using Registration3.Properties;

namespace Brideno.Dialogs
{
	public class BridenoAboutDlg: Form
	{
		private IContainer components;

		public PictureBox pictureBox1;

		public Label ProgramName_label;

		public Label Virsion_label;

		public TextBox Description_textBox;

		public Label CopyRigth_label;

		public Button OK_button;

		private Label label_Version;

		private Label label_Copyright;

		private LinkLabel linkLabelEula;

		public BridenoAboutDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wired to OK_button's Click, not to the link, so closing here ends the dialog with
		/// OK_button's DialogResult of Cancel.
		/// </summary>
		private void EulabuttonEula_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BridenoAboutDlg));
			pictureBox1 = new PictureBox();
			ProgramName_label = new Label();
			Virsion_label = new Label();
			Description_textBox = new TextBox();
			CopyRigth_label = new Label();
			OK_button = new Button();
			label_Version = new Label();
			label_Copyright = new Label();
			linkLabelEula = new LinkLabel();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			base.SuspendLayout();
			pictureBox1.Image = Resources.brideno;
			componentResourceManager.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			componentResourceManager.ApplyResources(ProgramName_label, "ProgramName_label");
			ProgramName_label.Name = "ProgramName_label";
			componentResourceManager.ApplyResources(Virsion_label, "Virsion_label");
			Virsion_label.Name = "Virsion_label";
			componentResourceManager.ApplyResources(Description_textBox, "Description_textBox");
			Description_textBox.Name = "Description_textBox";
			Description_textBox.ReadOnly = true;
			Description_textBox.TabStop = false;
			componentResourceManager.ApplyResources(CopyRigth_label, "CopyRigth_label");
			CopyRigth_label.Name = "CopyRigth_label";
			OK_button.DialogResult = DialogResult.Cancel;
			componentResourceManager.ApplyResources(OK_button, "OK_button");
			OK_button.Name = "OK_button";
			OK_button.UseVisualStyleBackColor = true;
			OK_button.Click += new EventHandler(EulabuttonEula_Click);
			componentResourceManager.ApplyResources(label_Version, "label_Version");
			label_Version.Name = "label_Version";
			componentResourceManager.ApplyResources(label_Copyright, "label_Copyright");
			label_Copyright.Name = "label_Copyright";
			componentResourceManager.ApplyResources(linkLabelEula, "linkLabelEula");
			linkLabelEula.Name = "linkLabelEula";
			linkLabelEula.TabStop = true;
			linkLabelEula.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelEula_LinkClicked);
			base.AcceptButton = OK_button;
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = OK_button;
			base.Controls.Add(linkLabelEula);
			base.Controls.Add(label_Copyright);
			base.Controls.Add(label_Version);
			base.Controls.Add(OK_button);
			base.Controls.Add(CopyRigth_label);
			base.Controls.Add(Description_textBox);
			base.Controls.Add(Virsion_label);
			base.Controls.Add(ProgramName_label);
			base.Controls.Add(pictureBox1);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "BridenoAboutDlg";
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void linkLabelEula_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// If starting the process throws, the empty catch leaves the dialog open and
			// unchanged.
			try
			{
				Process process = new Process();
				process.StartInfo.FileName = "www.brideno.com.tw/license/RegistrationSoftwareLicense_v1.1.3.htm";
				process.Start();
			}
			catch
			{
			}
		}
	}
}
