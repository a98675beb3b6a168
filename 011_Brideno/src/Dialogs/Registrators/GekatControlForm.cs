/*
 * A Windows Forms dialog holding an A485PortReader, which releases its designer component
 * container on disposal.
 */
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
	public class GekatControlForm : Form
	{
		private A485PortReader mPortReader;
		private System.ComponentModel.IContainer components;
		
		public GekatControlForm()
		{
			
		}
		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, while base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			
		}
		#endregion
	}
}
