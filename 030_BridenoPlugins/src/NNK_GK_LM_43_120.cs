/*
 * Plugin that derives a scan rate from packet timestamps and watches byte 254 of each raw packet.
 * The result shows in a label on a panel that GetControl builds. RegDataReceived does nothing
 * until GetControl has created the label. StartRecord and ChannelsCalculated share lastTime:
 * StartRecord sets it to the latest packet time.
 */
using System;

using System.Windows.Forms;
using System.Windows.Media.Media3D;

using Brideno;
using System.Drawing;

namespace Brideno.Plugins
{
	/// <summary>
	/// NNK_GK_LM_43_120 - плагин с контролом "Структура пакета"
	/// </summary>
	public class NNK_GK_LM_43_120 : BasePlugin
	{
		/// <summary>
		/// curTime is the newest packet time, and lastTime is the start of the next interval.
		/// </summary>
		DateTime lastTime; DateTime curTime;
		/// <summary>
		/// Byte 254 of the previous packet. Because it starts at 0, a nonzero first value is
		/// reported as a change.
		/// </summary>
		int lastregistredwarnbits=0;
		Label PacketStructureLabel;

		public NNK_GK_LM_43_120()
		{
			lastTime = DateTime.Now;
			curTime = DateTime.Now;			
		}

		public override void StartRecord()
		{
			base.StartRecord();
			// Without this, the first interval could be measured from construction time.
			lastTime = curTime;
		}
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			curTime = raw.Time;
			// Rate from the interval between this packet and the previous one, in packets per second;
			// two packets stamped with the same time give 0.
			TimeSpan sp = raw.Time - lastTime;
			lastTime = raw.Time;
			double d = sp.TotalSeconds > 0 ? 1.0 / sp.TotalSeconds : 0;
			// Example: packets 0.5 s apart give 2.
			Utils.Set(data.Chanels, "Скорость сканирования(кс/с)", d);
		}

	
		public override void RegDataReceived(RegData raw)
		{
			if (PacketStructureLabel == null) return;
		
			// Short packets have no index 254 and are skipped without updating the stored byte.
			if (raw.DataB.Length < 255) return;
			

			int regwarnbits = raw.DataB[254];// это квитанции на последний 255 байт		

			// Only consecutive packets are compared. A single change shows red and turns green on
			// the next packet if the value then holds.
			if (regwarnbits != lastregistredwarnbits)
			{
				PacketStructureLabel.Text = "Структура пакета изменилась!";
				PacketStructureLabel.ForeColor = Color.Red;
			}
			else
			{
				PacketStructureLabel.Text = "Структура пакета в норме";
				PacketStructureLabel.ForeColor = Color.Green;
			}
			lastregistredwarnbits = regwarnbits;
		}

		public override object GetControl(object param)
		{
			FlowLayoutPanel flp = new FlowLayoutPanel();
			// When not connected, no label is created.
			if (!Registrator.CurrentConnected)
				return flp;

			flp.FlowDirection = FlowDirection.TopDown;
			flp.AutoSize = true;
			Control c = null;

			PacketStructureLabel = new Label();
			PacketStructureLabel.Font = new Font(PacketStructureLabel.Font, FontStyle.Bold);			
			flp.Controls.Add(PacketStructureLabel);

			// Either control may be null, and only non-null ones are added below the label.
			c = ((Registrator)Registrator.Current).GetGainControl() as Control;

			if (c != null)
				flp.Controls.Add(c);
			c = ((IRegistratorUI)((Registrator)Registrator.Current).RegistratorUIHelper).GetDeviceControlControl() as Control;

			if (c != null)
				flp.Controls.Add(c);

			return flp;
		}		
	}
}
