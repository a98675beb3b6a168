/*
 * Builds a WinForms dialog holding an exchange indicator, two labels and a list control, laid out
 * from the form's resources; the received-data handler does nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Telbetec.Controls;
using Brideno.Controls;
using Brideno.Controls.Registration;
using Brideno.Registrators;

namespace Brideno.Dialogs.Registrators
{
	public class ECNTestForm : Form
	{
		private IContainer components;
		private ExchangeIndicator exchangeIndicator;
		private Label label1;
		private Label lbLab2;
		private KBKAListControl kbkaListControl;

		public ECNTestForm()
		{
			this.InitializeComponent();
		}

		public void OnDataReceived(object sender, DataReceiveEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// BackColor and IdleColor are set after ApplyResources, so they override any resource
		/// values.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ECNTestForm));
			this.exchangeIndicator = new ExchangeIndicator();
			this.label1 = new Label();
			this.lbLab2 = new Label();
			this.kbkaListControl = new KBKAListControl();
			this.SuspendLayout();
			this.exchangeIndicator.ActiveColor = Color.Red;
			resources.ApplyResources(this.exchangeIndicator, "exchangeIndicator");
			this.exchangeIndicator.BackColor = Color.FromArgb( 0xff, 0xff, 0xff);
			this.exchangeIndicator.IdleColor = Color.FromArgb( 0xff, 0xc0, 0xff);
			this.exchangeIndicator.Name = "exchangeIndicator";
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.lbLab2, "lbLab2");
			this.lbLab2.Name = "lbLab2";
			resources.ApplyResources(this.kbkaListControl, "kbkaListControl");
			this.kbkaListControl.KBKA = null;
			this.kbkaListControl.Name = "kbkaListControl";
			resources.ApplyResources(this, "$this");
			base.Controls.Add(this.kbkaListControl);
			base.Controls.Add(this.lbLab2);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.exchangeIndicator);
			base.Name = "ECNTestForm";
			base.ResumeLayout(false);
		}
	}
}
