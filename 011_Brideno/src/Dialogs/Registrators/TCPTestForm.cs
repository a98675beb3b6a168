/*
 * Builds a WinForms dialog with two list controls, a data-info control and four labels, laid out
 * from resources, and subscribes its empty OnDataReceived handler to the registrator passed to the
 * constructor.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Brideno.Controls.Registration;
using Brideno.Registrators;

namespace Brideno.Dialogs.Registrators
{
	public class TCPTestForm : Form
	{
		private TcpClientRegistrator tcpClientRegistrator;
		private IContainer components;

		protected KBKAListControl DataA_Control;
		protected KBKAListControl DataB_Control;
		protected Telbetec.Controls.RegDataInfoControl regDataInfoControl;
		private Label lbl;
		private Label lbl1;
		private Label label2;
		private Label label4;

		public TCPTestForm(TcpClientRegistrator reg)
		{
			// Controls are created before the registrator is attached.
			this.InitializeComponent();
			this.TcpClientRegistrator = reg;
		}

		public TcpClientRegistrator TcpClientRegistrator
		{
			get { return this.tcpClientRegistrator; }
			set
			{
				this.tcpClientRegistrator = value;
				// Every set adds a subscription, so assigning the same registrator twice makes
				// OnDataReceived run twice per event.
				this.tcpClientRegistrator.DataReceived += this.OnDataReceived;
			}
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

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TCPTestForm));
			this.DataA_Control = new KBKAListControl();
			this.DataB_Control = new KBKAListControl();
			this.regDataInfoControl = new Telbetec.Controls.RegDataInfoControl();
			this.lbl = new Label();
			this.lbl1 = new Label();
			this.label2 = new Label();
			this.label4 = new Label();
			this.SuspendLayout();
			resources.ApplyResources(this.DataA_Control, "DataA_Control");
			this.DataA_Control.Data = null;
			this.DataA_Control.Name = "DataA_Control";
			resources.ApplyResources(this.DataB_Control, "DataB_Control");
			this.DataB_Control.Data = null;
			this.DataB_Control.Name = "DataB_Control";
			resources.ApplyResources(this.regDataInfoControl, "regDataInfoControl");
			this.regDataInfoControl.Name = "regDataInfoControl";
			resources.ApplyResources(this.lbl, "lbl");
			this.lbl.Name = "lbl";
			resources.ApplyResources(this.lbl1, "lbl1");
			this.lbl1.Name = "lbl1";
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			resources.ApplyResources(this, "$this");
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.lbl1);
			base.Controls.Add(this.lbl);
			base.Controls.Add(this.regDataInfoControl);
			base.Controls.Add(this.DataB_Control);
			base.Controls.Add(this.DataA_Control);
			base.Name = "TCPTestForm";
			base.ResumeLayout(false);
		}
	}
}
