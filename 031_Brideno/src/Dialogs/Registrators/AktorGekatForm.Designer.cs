using Brideno.Registrators;

namespace Brideno.Dialogs.Registrators
{
	partial class AktorGekatForm
	{
		private System.ComponentModel.IContainer components = null;
		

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AktorGekatForm));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.Gekat_tabPage = new System.Windows.Forms.TabPage();
			this.GekatControl = new Brideno.Controls.Registrators.AktorGekatControl();
			this.Aktor_tabPage = new System.Windows.Forms.TabPage();
			this.AktorControl = new Brideno.Controls.Registrators.AktorGekatControl();
			this.Kronos_tabPage = new System.Windows.Forms.TabPage();
			this.Kronos_aktorGekatControl = new Brideno.Controls.Registrators.AktorGekatControl();
			this.Connect_timer = new System.Windows.Forms.Timer(this.components);
			this.tabControl.SuspendLayout();
			this.Gekat_tabPage.SuspendLayout();
			this.Aktor_tabPage.SuspendLayout();
			this.Kronos_tabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.Gekat_tabPage);
			this.tabControl.Controls.Add(this.Aktor_tabPage);
			this.tabControl.Controls.Add(this.Kronos_tabPage);
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
			// 
			// Gekat_tabPage
			// 
			this.Gekat_tabPage.BackColor = System.Drawing.SystemColors.Control;
			this.Gekat_tabPage.Controls.Add(this.GekatControl);
			resources.ApplyResources(this.Gekat_tabPage, "Gekat_tabPage");
			this.Gekat_tabPage.Name = "Gekat_tabPage";
			// 
			// GekatControl
			// 
			this.GekatControl.AktorGekat = null;
			resources.ApplyResources(this.GekatControl, "GekatControl");
			this.GekatControl.ExchangeActive = true;
			this.GekatControl.Mode = Brideno.Registrators.AktorGekatMode.Gekat;
			this.GekatControl.Name = "GekatControl";
			// 
			// Aktor_tabPage
			// 
			this.Aktor_tabPage.BackColor = System.Drawing.SystemColors.Control;
			this.Aktor_tabPage.Controls.Add(this.AktorControl);
			resources.ApplyResources(this.Aktor_tabPage, "Aktor_tabPage");
			this.Aktor_tabPage.Name = "Aktor_tabPage";
			// 
			// AktorControl
			// 
			this.AktorControl.AktorGekat = null;
			resources.ApplyResources(this.AktorControl, "AktorControl");
			this.AktorControl.ExchangeActive = false;
			this.AktorControl.Mode = Brideno.Registrators.AktorGekatMode.Aktor;
			this.AktorControl.Name = "AktorControl";
			// 
			// Kronos_tabPage
			// 
			this.Kronos_tabPage.Controls.Add(this.Kronos_aktorGekatControl);
			resources.ApplyResources(this.Kronos_tabPage, "Kronos_tabPage");
			this.Kronos_tabPage.Name = "Kronos_tabPage";
			this.Kronos_tabPage.UseVisualStyleBackColor = true;
			// 
			// Kronos_aktorGekatControl
			// 
			this.Kronos_aktorGekatControl.AktorGekat = null;
			resources.ApplyResources(this.Kronos_aktorGekatControl, "Kronos_aktorGekatControl");
			this.Kronos_aktorGekatControl.ExchangeActive = false;
			this.Kronos_aktorGekatControl.Mode = Brideno.Registrators.AktorGekatMode.Kronos;
			this.Kronos_aktorGekatControl.Name = "Kronos_aktorGekatControl";
			// 
			// Connect_timer
			// 
			this.Connect_timer.Enabled = true;
			this.Connect_timer.Interval = 3000;
			this.Connect_timer.Tick += new System.EventHandler(this.Connect_timer_Tick);
			// 
			// AktorGekatForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.Name = "AktorGekatForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AktorGekatForm_FormClosing);
			this.Load += new System.EventHandler(this.AktorGekatForm_Load);
			this.tabControl.ResumeLayout(false);
			this.Gekat_tabPage.ResumeLayout(false);
			this.Aktor_tabPage.ResumeLayout(false);
			this.Kronos_tabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage Gekat_tabPage;
		private System.Windows.Forms.TabPage Aktor_tabPage;
		private Brideno.Controls.Registrators.AktorGekatControl GekatControl;
		private Brideno.Controls.Registrators.AktorGekatControl AktorControl;
		private System.Windows.Forms.TabPage Kronos_tabPage;
		private Brideno.Controls.Registrators.AktorGekatControl Kronos_aktorGekatControl;
		private System.Windows.Forms.Timer Connect_timer;
	}
}
