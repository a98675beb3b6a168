/*
 * A Windows Forms dialog built around one A485Registrator, which the constructor receives, with
 * two labels, a Timer, and a KBKAListControl that subclasses can reach as DataB_Control.
 */
using System;
using System.Windows.Forms;
using Brideno.Registrators;
using Brideno.Controls.Registration;

namespace Brideno.Dialogs.Registrators
{
	public class A485TestForm : Form
	{
		private A485Registrator mReg;
		private System.ComponentModel.IContainer components;
		private Label label1;
		private Label label2;
		private Timer timer;
		protected Brideno.Controls.Registration.KBKAListControl DataB_Control;

		public A485TestForm(A485Registrator reg)
		{
			
		}
		/// <summary>
		/// Its (object, DataReceiveEventArgs) signature lets it be subscribed to an event carrying
		/// that argument type.
		/// </summary>
		public void OnDataReceived(object sender, DataReceiveEventArgs e)
		{
			
		}
		#region Windows Form Designer generated code
		
		private void Timer_Tick(object sender, System.EventArgs e)
		{
			
		}

		protected override void Dispose( bool disposing )
		{
			
		}

		private void InitializeComponent()
		{
			
		}
		#endregion
	}
}
