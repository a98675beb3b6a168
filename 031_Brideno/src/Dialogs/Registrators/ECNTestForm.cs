/*
 * Shows live data for an ECN test: every packet updates the counter, and only packets flagged
 * HasNewData blink the exchange indicator and refresh the channel list.
 */
using Brideno.Controls.Registration;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
	public partial class ECNTestForm : Form
	{

		public ECNTestForm()
		{
			InitializeComponent();
		}
		
		public void OnDataReceived(object sender, DataReceiveEventArgs e)
		{
			if(IsDisposed) return;
			RegData Data = e.Data;
			if(Data.HasNewData) exchangeIndicator.Tick();
			if(Data.HasNewData) DataB_Control.SetData(Data.DataB);
			Counter_label.Text = Data.Counter.ToString();
		}

		private KBKAListControl DataB_Control;


	}
}
