/*
 * Reads three integer settings from the activation arguments, takes a one-bit flag from a fixed
 * offset in each raw packet, and regroups an interleaved sample block in place so each sensor's
 * samples sit together. A static control for the selected module is created on demand and passed
 * every raw packet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Kaskad60_4AK : BasePlugin
	{
		int StartIndex;
		int SensCount;
		int SensRate;

		static Kaskad60_4AK_Control control;

		public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			if (ArgParams.ContainsKey("RecordStep"))
				int.TryParse(ArgParams["RecordStep"], out StartIndex);
			if (ArgParams.ContainsKey("RecordWidth"))
				int.TryParse(ArgParams["RecordWidth"], out SensCount);
			if (ArgParams.ContainsKey("RecordRate"))
				int.TryParse(ArgParams["RecordRate"], out SensRate);
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Fixed offset from StartIndex: with StartIndex 0 the word read is index 2054; only
			// its lowest bit becomes the channel value.
			int i = StartIndex + 2055 - 1;
			if (i < 0)
				return;
			if (i >= raw.DataB.Length)
				return;
			if (!raw.HasNewData)
				return;
			int val = raw.DataB[i];
			Utils.Set(data.Chanels, "Крея[", val % 2);
		}

		public override object GetAcControl(object param)
		{
			var module = Kaskad60.Current.SelecteModules().FirstOrDefault(m => m.Name == "КЕРС-111");
			if (module == null)
				return null;
			// The control is static, so all instances share it; it is rebuilt only once the
			// previous one has been disposed.
			if (control == null)
				control = new Kaskad60_4AK_Control(module);
			else
				if (control.IsDisposed)
					control = new Kaskad60_4AK_Control(module);

			return control;
		}

		public Kaskad60_4AK()
		{
			SensCount = 512;
			SensRate = 4;
		}

		public override void RegDataReceived(RegData raw)
		{
			// The control receives the packet before the block below is rewritten.
			if (control != null)
				control.SetData(raw);

			ushort[] regdata = raw.DataB;
			int data_length = regdata.Length;
			if (StartIndex > 0)
			{
				// The word before the block must equal its expected length; with the defaults it
				// is 512 * 4 * 2 + 4 = 4100.
				if (regdata[StartIndex - 1] == SensCount * SensRate * 2 + 4)
				{
					int count = StartIndex;
					var sensor = new Dictionary<int, List<ushort>>();
					for (int j = 0; j < 2; j++)
					{
						for (int k = 0; k < SensCount; k++)
						{
							for (int l = 0; l < SensRate / 2; l++)
							{
								// Each half j holds SensRate / 2 sensors, so the four sensors are
								// keyed 0..3.
								int s = l + j * (SensRate / 2);
								if (!sensor.ContainsKey(s))
									sensor.Add(s, new List<ushort>());
								// Reads past the buffer end are skipped, so a sensor's list can be
								// shorter.
								if (count >= data_length)
									continue;
								// The unsigned cast wraps any sample below 0x2000.
								ushort val = (ushort)(regdata[count] - 0x2000);
								sensor[s].Add(val);
								count++;
							}
						}
					}

					// Rewrites the same region of raw.DataB in place, one sensor's samples after
					// another.
					count = StartIndex;
					foreach (var b in sensor.Keys)
					{
						for (int i2 = 0; i2 < sensor[b].Count; i2++)
						{
							regdata[count] = sensor[b][i2];
							count++;
						}
					}
				}
			}
		}
	}
}
