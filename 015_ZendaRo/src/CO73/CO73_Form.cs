/*
 * Main instrument window. It hosts a ViewMiddle of graphs inside panel2 and a separate
 * always-on-top settings window holding the CO73ToolProp control. Incoming frames, counters and
 * recording calls are handed to prop, and the view is redrawn after each frame. Menu items toggle
 * graph and settings-window visibility, and arrow keys registered with KeyProcessor move the view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Spectr.CO73.Controls;
using Brideno;
using Spectr.Base;
using Spectr.Model;

namespace ZendaRo.CO73
{
	public partial class CO73_Form : Form
	{
		/// <summary>
		/// When true, a user close of this form is cancelled and the window stays; closes for other
		/// reasons go through.
		/// </summary>
		public bool PreventClosing { get; set; } = true;

		CO73ToolProp prop = new CO73ToolProp();

		public CO73_Form()
		{
			// Must run first: it creates panel2 and the menu items that the rest of the
			// constructor and the Load handler use.
			InitializeComponent();

			// Built here rather than in the designer, from four groups of CO73ToolProp.names
			// entries, each group with its own index array.
			viewMiddle1 = new Spectr.CO73.Controls.View.ViewMiddle(new string[] { CO73ToolProp.names[1], CO73ToolProp.names[2], CO73ToolProp.names[3], CO73ToolProp.names[4], CO73ToolProp.names[11] }, new int[] { 0, 1, 2, 3 },
																   new string[] { CO73ToolProp.names[6], CO73ToolProp.names[7], CO73ToolProp.names[8], CO73ToolProp.names[9], CO73ToolProp.names[12] }, new int[] { 0, 1, 2, 3 },
																   new string[] { CO73ToolProp.names[0], CO73ToolProp.names[5] }, new int[] { 0, 1 },
																   new string[] { CO73ToolProp.names[10] }, new int[] { 0 }
																   );

			Control propCtrl = prop.GetControl();
			SettingsForm = new Form();
			SettingsForm.Controls.Add( propCtrl );
			propCtrl.Dock = DockStyle.Fill;
			// Shown at once to match the initially checked settings menu item.
			SettingsForm.Show();
			SettingsForm.Size = new Size( 740, 505 );
			SettingsForm.TopMost = true;
			SettingsForm.FormClosing += SettingsForm_FormClosing; ;
			SettingsForm.Text = "Настройки";

			panel2.Controls.Add( viewMiddle1 );
			viewMiddle1.Dock = DockStyle.Fill;

			// Each prop.datas entry is published under the name at the same position, so datas
			// needs at least as many entries as names.
			for( int i = 0; i < CO73ToolProp.names.Length; i++ )
			{
				Data.SetData( CO73ToolProp.names[i], prop.datas[i] );
			}

			// Keys and actions are paired by their position in the two arrays.
			KeyProcessor.RegisterActions( GetActionKeys(), GetActions() );
		}

		/// <summary>
		/// On a user close, cancels the close and only hides, so the window is reused and the menu
		/// check stays in step.
		/// </summary>
		private void SettingsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closes not started by the user are not cancelled.
			if( e.CloseReason != CloseReason.UserClosing )
				return;
			SettingsWindowMenuItem1.Checked = false;
			SettingsForm.Hide();
			e.Cancel = true;
		}

		private void CO73_Form_FormClosing(object sender, FormClosingEventArgs e)
		{
			if( e.CloseReason == CloseReason.UserClosing && PreventClosing )
				e.Cancel = true;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The key reaches KeyProcessor first and still goes on to normal handling, so
			// registered keys are not swallowed.
			KeyProcessor.ProcessCmdKey( keyData );
			return base.ProcessCmdKey( ref msg, keyData );
		}

		public void DataReceived(RegData raw)
		{
			// prop takes the frame before the view is redrawn.
			prop.DataReceived( raw );
			viewMiddle1.Refresh();
		}

		public void StartRecord()
		{
			prop.StartRecord();
		}

		public void StopRecord()
		{
			prop.StopRecord();
		}

		public string Cmd
		{
			get
			{
				// SpectrPlugin reads this on each counter drop and sends nothing when it is null.
				return prop.GetCmds();
			}
		}

		private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			prop.PropertyValueChanged( s, e );
		}

		public void Counter(int counter)
		{
			prop.RxCounter( counter );
		}

		private void SettingsWindowMenuItem1_Click(object sender, EventArgs e)
		{
			// CheckOnClick has already flipped Checked when Click fires, so it holds the new
			// state.
			if( SettingsWindowMenuItem1.Checked )
				SettingsForm.Show();
			else
				SettingsForm.Hide();
		}

		private void Gr1Menu_Click(object sender, EventArgs e)
		{
			viewMiddle1.graphControl1.Visible = ( sender as ToolStripMenuItem ).Checked;
		}

		private void Gr2Menu_Click(object sender, EventArgs e)
		{
			viewMiddle1.graphControl2.Visible = ( sender as ToolStripMenuItem ).Checked;
		}

		private void Gr3Menu_Click(object sender, EventArgs e)
		{
			// Showing graph 3 or 4 also shows panel1; hiding either graph leaves panel1 visible.
			if( ( sender as ToolStripMenuItem ).Checked )
				viewMiddle1.graphControl3.Visible = viewMiddle1.panel1.Visible = true;
			else
				viewMiddle1.graphControl3.Visible = false;
		}

		private void Gr4Menu_Click(object sender, EventArgs e)
		{
			if( ( sender as ToolStripMenuItem ).Checked )
				viewMiddle1.graphControl4.Visible = viewMiddle1.panel1.Visible = true;
			else
				viewMiddle1.graphControl4.Visible = false;

		}

		private void CO73_Form_Load(object sender, EventArgs e)
		{
			// Matches the designer's check states, so graph 4 starts hidden and the other three
			// start shown.
			viewMiddle1.graphControl1.Visible = Gr1Menu.Checked;
			viewMiddle1.graphControl2.Visible = Gr2Menu.Checked;
			viewMiddle1.graphControl3.Visible = Gr3Menu.Checked;
			viewMiddle1.graphControl4.Visible = Gr4Menu.Checked;
		}

		public Keys[] GetActionKeys()
		{
			// Shift+arrow steps by 10 instead of 1, and F5 is paired with the form's own Refresh.
			return new Keys[] { Keys.Left, Keys.Right, Keys.Shift | Keys.Left, Keys.Shift | Keys.Right, Keys.F5 };
		}

		public Action[] GetActions()
		{
			return new Action[] { LeftKey, RightKey, ShLeftKey, ShRightKey, Refresh };
		}

		private void LeftKey()
		{
			viewMiddle1.ArrowLeft( 1 );
		}

		private void ShLeftKey()
		{
			viewMiddle1.ArrowLeft( 10 );
		}

		private void CtrlLeftKey()
		{
			viewMiddle1.ArrowLeft( 100 );
		}

		private void RightKey()
		{
			viewMiddle1.ArrowRight( 1 );
		}

		private void ShRightKey()
		{
			viewMiddle1.ArrowRight( 10 );
		}

	}
}
