namespace ZendaRo.CO73
{
	partial class CO73_Form
	{
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Spectr.CO73.Controls.View.ViewMiddle viewMiddle1;
		private System.Windows.Forms.Form SettingsForm;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolStripMenuItem графикиToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem Gr1Menu;
		private System.Windows.Forms.ToolStripMenuItem Gr2Menu;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem настройкиToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SettingsWindowMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem Gr3Menu;
		private System.Windows.Forms.ToolStripMenuItem Gr4Menu;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.графикиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.Gr1Menu = new System.Windows.Forms.ToolStripMenuItem();
			this.Gr2Menu = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.Gr3Menu = new System.Windows.Forms.ToolStripMenuItem();
			this.Gr4Menu = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.настройкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SettingsWindowMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point( 0, 24 );
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size( 976, 515 );
			this.panel2.TabIndex = 0;
			// 
			// графикиToolStripMenuItem
			// 
			this.графикиToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.Gr1Menu,
			this.Gr2Menu,
			this.toolStripMenuItem1,
			this.Gr3Menu,
			this.Gr4Menu} );
			this.графикиToolStripMenuItem.Name = "графикиToolStripMenuItem";
			this.графикиToolStripMenuItem.Size = new System.Drawing.Size( 67, 20 );
			this.графикиToolStripMenuItem.Text = "Графики";
			// 
			// Gr1Menu
			// 
			this.Gr1Menu.Checked = true;
			this.Gr1Menu.CheckOnClick = true;
			this.Gr1Menu.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Gr1Menu.Name = "Gr1Menu";
			this.Gr1Menu.Size = new System.Drawing.Size( 152, 22 );
			this.Gr1Menu.Text = "Ближний";
			this.Gr1Menu.Click += new System.EventHandler( this.Gr1Menu_Click );
			// 
			// Gr2Menu
			// 
			this.Gr2Menu.Checked = true;
			this.Gr2Menu.CheckOnClick = true;
			this.Gr2Menu.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Gr2Menu.Name = "Gr2Menu";
			this.Gr2Menu.Size = new System.Drawing.Size( 152, 22 );
			this.Gr2Menu.Text = "Дальний";
			this.Gr2Menu.Click += new System.EventHandler( this.Gr2Menu_Click );
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size( 149, 6 );
			// 
			// Gr3Menu
			// 
			this.Gr3Menu.Checked = true;
			this.Gr3Menu.CheckOnClick = true;
			this.Gr3Menu.CheckState = System.Windows.Forms.CheckState.Checked;
			this.Gr3Menu.Name = "Gr3Menu";
			this.Gr3Menu.Size = new System.Drawing.Size( 152, 22 );
			this.Gr3Menu.Text = "Временной";
			this.Gr3Menu.Click += new System.EventHandler( this.Gr3Menu_Click );
			// 
			// Gr4Menu
			// 
			this.Gr4Menu.CheckOnClick = true;
			this.Gr4Menu.Name = "Gr4Menu";
			this.Gr4Menu.Size = new System.Drawing.Size( 152, 22 );
			this.Gr4Menu.Text = "ГК";
			this.Gr4Menu.Click += new System.EventHandler( this.Gr4Menu_Click );
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.графикиToolStripMenuItem,
			this.настройкиToolStripMenuItem} );
			this.menuStrip1.Location = new System.Drawing.Point( 0, 0 );
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size( 976, 24 );
			this.menuStrip1.TabIndex = 3;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// настройкиToolStripMenuItem
			// 
			this.настройкиToolStripMenuItem.Checked = true;
			this.настройкиToolStripMenuItem.CheckOnClick = true;
			this.настройкиToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.настройкиToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.SettingsWindowMenuItem1} );
			this.настройкиToolStripMenuItem.Name = "настройкиToolStripMenuItem";
			this.настройкиToolStripMenuItem.Size = new System.Drawing.Size( 47, 20 );
			this.настройкиToolStripMenuItem.Text = "Окна";
			// 
			// SettingsWindowMenuItem1
			// 
			this.SettingsWindowMenuItem1.Checked = true;
			this.SettingsWindowMenuItem1.CheckOnClick = true;
			this.SettingsWindowMenuItem1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.SettingsWindowMenuItem1.Name = "SettingsWindowMenuItem1";
			this.SettingsWindowMenuItem1.Size = new System.Drawing.Size( 134, 22 );
			this.SettingsWindowMenuItem1.Text = "Настройки";
			this.SettingsWindowMenuItem1.Click += new System.EventHandler( this.SettingsWindowMenuItem1_Click );
			// 
			// CO73_Form
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.ClientSize = new System.Drawing.Size( 976, 539 );
			this.Controls.Add( this.panel2 );
			this.Controls.Add( this.menuStrip1 );
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "CO73_Form";
			this.Text = "Прибор СО-73";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.CO73_Form_FormClosing );
			this.Load += new System.EventHandler( this.CO73_Form_Load );
			this.menuStrip1.ResumeLayout( false );
			this.menuStrip1.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
