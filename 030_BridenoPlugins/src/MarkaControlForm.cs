/*
 * Edits four gains through NumericUpDown controls, which hold the live values. The MarkaGains
 * property copies between the held object and the controls, and the constructor picks the visible
 * group boxes before loading the given gains. SendData wraps bytes in a command for the current
 * registrator.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Brideno.Plugins
{
	/// <summary>
	/// Form for control marka gains.
	/// </summary>
	public partial class MarkaControlForm : Form
	{
		private MarkaGains im = new MarkaGains();

		/// <summary>Current  marka gains.</summary>
		public MarkaGains MarkaGains
		{
			// Copies the controls into the held object and returns that same instance, so earlier
			// references see the update.
			get
			{
				im.INGKSGain = NumericINGKSGain.Value;
				im.GKSGain = NumericGKSGain.Value;
				im.INGKS2Gain1 = NumericINGKSGain1.Value;
				im.INGKS2Gain2 = NumericINGKSGain2.Value;
				return im;
			}
			set
			{
				im = value;
				// Each Value assignment throws if the gain lies outside the control's 0 to 1200
				// range.
				NumericINGKSGain.Value = im.INGKSGain;
				NumericGKSGain.Value = im.GKSGain;
				NumericINGKSGain1.Value = im.INGKS2Gain1;
				NumericINGKSGain2.Value = im.INGKS2Gain2;
			}
		}
		
		/// <summary>Constructor.</summary>
		public MarkaControlForm(MarkaGains gains, bool GKS, bool INGKS, bool INGKS2, bool INGKS2_v2013)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			EGASGroupBox.Visible = GKS;
			INGKSGroupBox.Visible = INGKS && !INGKS2_v2013;
			INGKS20GroupBox.Visible = INGKS2 | INGKS2_v2013;
			INGKS2GroupBox.Visible = INGKS | INGKS2;
			if (INGKS2_v2013 & INGKS)
			{
				NumericINGKSGain2.Value = 0;
				LabelINGKSGain2.Visible = NumericINGKSGain2.Visible = false;
			}
			this.MarkaGains = gains;
		}

		private void MarkaControlForm_Load(object sender, EventArgs e)
		{
			
		}

		private void SendData(params byte[] data)
		{
			// Without a connected VulcanRegistrator the bytes are dropped without error.
			if (!Registrator.CurrentConnected)
				return;
			if (!(Registrator.Current is VulcanRegistrator))
				return;

			List<decimal> values = new List<decimal>();
			values.Add(new decimal(198));//фиксированный заголовок
			values.Add(new decimal(2));//тот же фиксированный
			values.Add(0);
			// For example, SendData(5, 7) gives 198, 2, 0, 5, 7.
			foreach(byte b in data)
				values.Add(b); //входные данные

			RegCommand reg_command = new RegCommand(RegCommandType.ME_VB_Writer_state_to_client, values.ToArray());
			Brideno.Registrator.Current.PerformComand(reg_command, null);
		}
	}
}
