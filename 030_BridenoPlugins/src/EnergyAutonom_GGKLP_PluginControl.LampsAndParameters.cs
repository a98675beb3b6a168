/*
 * Forwards toolbar clicks to the Energy device: two handlers send the numeric lamp level to
 * SetGain with opposite flags, and the third runs a timed parameter-write sequence.
 */
using PrivaVio;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
	{
		#region Functions

		#region Button class methods' events
		private async void toolStripButton_SetLamps_Click(object sender, EventArgs e)
		{
			// Both lamp handlers silently do nothing when disconnected or when Energy is unset.
			if (!Connected) return;
			if (Energy == null) return;
			await Energy.SetGain((ushort)NumberUpDown_CurrLampLevel.Value, true);
		}

		private async void toolStripButton_SetLampsAll_Click(object sender, EventArgs e)
		{
			if (!Connected) return;
			if (Energy == null) return;
			await Energy.SetGain((ushort)NumberUpDown_CurrLampLevel.Value, false);
		}

		private async void toolStripButton_WriteParameters_Click(object sender, EventArgs e)
		{
			try
			{
				// Disabling the control blocks repeated clicks mid-sequence; finally re-enables it
				// even after a failure.
				Enabled = false;
				AddOutputSeparator();

				var time = Time.Value;
				// A past time is rejected before any device call, and catch prints the message.
				if (time < DateTime.Now)
					throw new Exception("Получены некорректные данные!");

				// Each step is awaited in turn, so any failure skips the remaining ones.
				await Energy.SetTime();

				await Energy.ReadMemoryParameters();

				await Energy.ClearFlash();

				var rezult = await Energy.WriteRegParameter(time, null, RegParameter.Value);
				AddOutputSeparator();
				AddOutput(string.Format("Записана команда \n{0}", rezult), false);
			}
			catch (Exception es)
			{
				AddOutput(es.Message, true);
			}
			finally
			{
				Enabled = true;
			}

		}
		#endregion
		#endregion
	}
}
