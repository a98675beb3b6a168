/*
 * A device plugin that rewrites the driver and command strings of a device config and reads the
 * factory numbers of tool modules from raw registrator frames. RegDataReceived keeps a copy of
 * each new frame in rawData and takes the device cycle from word 6; ChannelsCalculated copies that
 * cycle into two channels. BeforeGetSerialNumbers drives the serial read on a live registrator: it
 * may run the FIO-then-work command pair, then sends SN_ON and polls ReadSerialNumbers on rawData.
 * After polling stops it always sends SN_OFF, then stores the numbers in the Planshet or shows an
 * error. The three per-module dictionaries are cleared before each read, and rawData is shared
 * between the frame callback and the polling loops.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	/// <inheritdoc />
	public class KaskadAsm : BasePlugin
	{
		/// <summary>
		/// Static, so shared by every instance: seeded with default text per module, then
		/// overwritten with the four ASCII characters read for each module.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, string> moduleSerials;
		private int recordCounter;
		private ushort[] rawData;
		/// <summary>
		/// Last status counter (high byte of the status word) seen per module, kept for every
		/// module read without an error.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> lastCounters;
		private System.Collections.Generic.Dictionary<string, string> serialNumbers;
		/// <summary>
		/// How many times a module's counter went up by exactly one since the read began.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, int> readCounts;

		public KaskadAsm()
		{
			lastCounters = new Dictionary<string, int>();
			serialNumbers = new Dictionary<string, string>();
			readCounts = new Dictionary<string, int>();
		}

		/// <summary>
		/// True only when UVZ001 is the single variable device on the Planshet.
		/// </summary>
		private bool IsSingleUvzDevice()
		{
			return HasDevice(Planshet, "UVZ001") && Planshet.GetVariblePribors().Length == 1;
		}

		/// <summary>
		/// Trims both sides and compares without regard to case; true if any device name matches.
		/// </summary>
		private bool HasDevice(Planshet a, string b)
		{
			return System.Linq.Enumerable.Count(a.GetVariblePribors(), x => x.Trim().Equals(b.Trim(), StringComparison.OrdinalIgnoreCase)) > 0;
		}

		private bool HasBothDevices(Planshet a)
		{
			if (!HasDevice(a, "Psp530"))
			{
				return false;
			}
			return HasDevice(a, "UVZ001");
		}

		/// <summary>
		/// Example: config name without UVZ001, Planshet with UVZ001 alone and one acoustic gives
		/// deviceName "Mark4"; with two acoustics it becomes "Ассоль Мет4". When both devices are
		/// present a suffix is added, and the driver and command strings are built from the result.
		/// The config is saved at the end.
		/// </summary>
		public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
		{
			// plainPsp530 is true when the config name does not contain UVZ001, choosing the plain Psp530
			// names.
			bool plainPsp530 = !cfg.Name.ToUpper().Contains("UVZ001");
			bool hasBothDevices = HasBothDevices(plt);
			bool hasUvz = HasDevice(plt, "UVZ001");
			string markName = plainPsp530 ? "Mark4" : "Mark4/UVZ001";
			if (plt.Acoustics.Count == 2)
			{
				markName = (plainPsp530 ? "Ассоль Мет4" : "Ассоль Мет4/UVZ001");
			}
			string pspName = plainPsp530 ? "Psp53снма" : "ПСП53UVZснма";
			string deviceName = hasUvz ? markName : pspName;
			if (hasBothDevices)
			{
				deviceName += " 53yEb6UgrB";
			}
			string driver = deviceName + " xCZNiXCJj";
			string commandBody = deviceName + "CfEqg_20WnT";
			string command = "_dqSNBJCnC" + commandBody;
			cfg.V3DriverB = driver;
			foreach (PriborCommand vulcanCommand in cfg.VulcanCommands)
			{
				string commandName = vulcanCommand.CommandName.Trim().ToLower();
				// Only commands named for UVZ001 or Psp530 get the rebuilt command; the prefixes
				// are compared without regard to case.
				if (commandName.StartsWith("СК UVZ001", StringComparison.OrdinalIgnoreCase) || commandName.StartsWith("Psp530", StringComparison.OrdinalIgnoreCase))
				{
					vulcanCommand.Command = command;
				}
			}
			cfg.Save();
		}

		static KaskadAsm()
		{
			KaskadAsm.moduleSerials = new System.Collections.Generic.Dictionary<string, string>();
			KaskadAsm.moduleSerials.Add("GK", "_raw_data");
			KaskadAsm.moduleSerials.Add("OF-I", "of-i");
			KaskadAsm.moduleSerials.Add("UVZ001", "count");
			KaskadAsm.moduleSerials.Add("POW", "powerUnit");
			KaskadAsm.moduleSerials.Add("DV", "count");
			KaskadAsm.moduleSerials.Add("IK-D", "firmware");
			KaskadAsm.moduleSerials.Add("IK-E", "electronics");
			KaskadAsm.moduleSerials.Add("IK-C", "capsule");
			KaskadAsm.moduleSerials.Add("IK-Q", "firmware_crc");
			KaskadAsm.moduleSerials.Add("IK-D-CRC", "firmware_crc");
		}

		public override void StartRecord()
		{
			base.StartRecord();
		}

		/// <summary>
		/// Both channels get the same device cycle value that RegDataReceived last took from the
		/// frame.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			Brideno.Utils.Set(data.Chanels, "COUNT", (double)this.PriborConfig.DeviceCicle);
			Brideno.Utils.Set(data.Chanels, "LASERSTATUS", (double)base.PriborConfig.DeviceCicle);
		}

		/// <summary>
		/// Any exception while setting the LIS flag is ignored, so the interval write already done
		/// by base still stands.
		/// </summary>
		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{
			base.WritingInterval(fileName, info, session);
			try
			{
				info.Planshet.LasWritingParams.MakeLIS = true;
			}
			catch (System.Exception)
			{
			}
		}

		public override void RegDataReceived(RegData raw)
		{
			if (!raw.HasNewData)
			{
				return;
			}
			// A zero in word 6 leaves the previous device cycle in place.
			if (raw.DataB[6] != '\0')
			{
				this.PriborConfig.DeviceCicle = raw.DataB[6];
			}
			// A fresh array is made for each frame, so readers that take a local reference see one
			// whole frame.
			this.rawData = new ushort[raw.DataB.Length];
			raw.DataB.CopyTo(this.rawData, 0);
		}

		/// <summary>
		/// Array position fixes where each module's block lies in the frame, so order matters. With
		/// both devices, Psp530 is third and UVZ001 last (10 modules); otherwise UVZ001 is third
		/// and IK-D-CRC and IK come last (11 modules).
		/// </summary>
		protected virtual string[] GetModules()
		{
			if (this.HasBothDevices(Planshet))
			{
				return new string[10]
				{
					"GK",
					"OF-I",
					"Psp530",
					"POW",
					"DV",
					"IK-D",
					"IK-E",
					"IK-C",
					"IK-Q",
					"UVZ001"
				};
			}
			return new string[11]
			{
				"GK",
				"OF-I",
				"UVZ001",
				"POW",
				"DV",
				"IK-D",
				"IK-E",
				"IK-C",
				"IK-Q",
				"IK-D-CRC",
				"IK"
			};
		}

		/// <summary>
		/// Returns false until a frame has arrived, then true once any module has seen its counter
		/// go up by one twice.
		/// </summary>
		private bool ReadSerialNumbers()
		{
			if (this.rawData == null)
			{
				return false;
			}
			ushort[] array = this.rawData;
			Console.WriteLine(array[8306]);
			int blockSize = 67;
			int offset = 8240;
			string[] modules = this.GetModules();
			bool result = false;
			for (int index = 0; index < modules.Length; index++)
			{
				string text = modules[index];
				int numberPos = 27;
				int serialPos = 18;
				if (text == "IK")
				{
					numberPos = 25;
				}
				int statusPos = blockSize - 1;
				// Example: module index 2 starts at 8240 + 2 * 67 = 8374, and its status word sits
				// at 8374 + 66 = 8440.
				int blockStart = offset + index * blockSize;
				ushort status = array[blockStart + statusPos];
				// Status 0x0500 gives error 0 and counter 5; a nonzero low byte skips the module
				// without updating its last counter.
				int error = status & 0xFF;
				int counter = status >> 8;
				int number = array[blockStart + numberPos];
				if (error != 0)
				{
					continue;
				}
				if (this.lastCounters.ContainsKey(text))
				{
					int last = this.lastCounters[text];
					// A counter that repeats or jumps by more than one is not counted, but it
					// still becomes the new last counter.
					if (counter - last == 1)
					{
						int count = 1;
						if (this.readCounts.ContainsKey(text))
						{
							count = this.readCounts[text];
							count++;
							this.readCounts[text] = count;
						}
						else
						{
							this.readCounts.Add(text, count);
						}
						Progress.SetValue(count, 3m);
						if (count >= 2)
						{
							result = true;
						}
						if (this.serialNumbers.ContainsKey(text))
						{
							this.serialNumbers[text] = number.ToString();
						}
						else
						{
							this.serialNumbers.Add(text, number.ToString());
						}
						// Each of the two words gives two ASCII characters, low byte first.
						ushort low = array[blockStart + serialPos];
						ushort high = array[blockStart + serialPos + 1];
						byte[] buffer = new byte[4]
						{
							(byte)(low & 0xFF),
							(byte)(low >> 8),
							(byte)(high & 0xFF),
							(byte)(high >> 8)
						};
						string @string = Encoding.ASCII.GetString(buffer);
						if (KaskadAsm.moduleSerials.ContainsKey(text))
						{
							KaskadAsm.moduleSerials[text] = @string;
						}
						else
						{
							KaskadAsm.moduleSerials.Add(text, @string);
						}
					}
				}
				this.lastCounters[text] = counter;
			}
			return result;
		}

		/// <summary>
		/// Uses the first command whose name starts with the UVZ001 prefix; an empty string if none
		/// does.
		/// </summary>
		protected virtual string GetWorkCmd()
		{
			foreach (PriborCommand current in this.PriborConfig.VulcanCommands)
			{
				if (current.CommandName.Trim().ToLower().StartsWith("СК UVZ001", StringComparison.OrdinalIgnoreCase))
				{
					return current.Command;
				}
			}
			return "";
		}

		private void RunWorkCommand()
		{
			VulcanRegistrator registrator = Registrator.Current as VulcanRegistrator;
			if (registrator == null)
			{
				return;
			}
			string cmd = "FIO";
			string workCmd = this.GetWorkCmd();
			try
			{
				// The finally block sends the work command even when FIO or the polling throws or
				// returns early.
				registrator.PerformComand(new RegCommand(cmd), null);
				int last = -1;
				int matches = 0;
				for (int attempt = 0; attempt < 10; attempt++)
				{
					Thread.Sleep(100);
					ushort[] data = this.rawData;
					if (data == null)
					{
						continue;
					}
					int current = data[30];
					int next = data[31];
					// last starts at -1, which no ushort equals, so the first sample never
					// matches; two matches end the wait before the tenth try.
					if (current == last && next > last)
					{
						matches++;
					}
					if (matches >= 2)
					{
						return;
					}
					last = current;
				}
			}
			finally
			{
				registrator.PerformComand(new RegCommand(workCmd), null);
			}
		}

		public override void BeforeGetSerialNumbers()
		{
			// File playback has no device to query, so no serial read runs.
			if (Registrator.Current is FileRegistrator)
			{
				return;
			}
			bool shown = Progress.Show("Чтение заводских номеров модулей", false);
			VulcanRegistrator vulcanRegistrator = Registrator.Current as VulcanRegistrator;
			bool readOk = false;
			try
			{
				if (this.HasDevice(Planshet, "UVZ001"))
				{
					this.RunWorkCommand();
					for (int i = 0; i < 10; i++)
					{
						Thread.Sleep(100);
						System.Windows.Forms.Application.DoEvents();
						if (Progress.Canceling)
						{
							return;
						}
					}
				}
				// A lone UVZ001 returns here; the finally block still sends SN_OFF but shows no
				// error for this case.
				if (this.IsSingleUvzDevice())
				{
					return;
				}
				if (vulcanRegistrator != null)
				{
					vulcanRegistrator.PerformComand(new RegCommand("SN_ON"), null);
				}
				for (int i = 0; i < 30; i++)
				{
					Thread.Sleep(100);
					System.Windows.Forms.Application.DoEvents();
					if (Progress.Canceling)
					{
						// A cancel at any step still goes through the finally block, which shows
						// the error because readOk stays false.
						return;
					}
				}
				DateTime start = DateTime.Now;
				this.lastCounters.Clear();
				this.readCounts.Clear();
				this.serialNumbers.Clear();
				// Dropping the old frame makes ReadSerialNumbers wait for a frame that arrives
				// after SN_ON.
				this.rawData = null;
				while (true)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(50);
					if (this.ReadSerialNumbers())
					{
						readOk = true;
						return;
					}
					if (Progress.Canceling)
					{
						return;
					}
					// The read gives up after 25 seconds; readOk stays false and the error message
					// is shown.
					if ((DateTime.Now - start).TotalSeconds > 25.0)
					{
						return;
					}
				}
			}
			finally
			{
				if (vulcanRegistrator != null)
				{
					vulcanRegistrator.PerformComand(new RegCommand("SN_OFF"), null);
				}
				// The one-second pause lets the device act on SN_OFF before the progress window
				// closes.
				Thread.Sleep(1000);
				if (shown)
				{
					Progress.Close();
				}
				if (readOk && this.serialNumbers.Count > 0)
				{
					foreach (string current in this.serialNumbers.Keys)
					{
						Planshet.PriborNumber.SetNumber(current, this.serialNumbers[current]);
					}
				}
				else if (!this.IsSingleUvzDevice())
				{
					System.Windows.Forms.MessageBox.Show("Не удалось прочитать заводские номера модулей", "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
		}
	}
}
