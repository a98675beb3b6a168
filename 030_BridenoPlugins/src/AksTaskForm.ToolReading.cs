using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public partial class AksTaskForm : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ModeRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (!(sender is RadioButton))
			{
				return;
			}
			int value = 0;
			RadioButton radioButton = sender as RadioButton;
			if (!radioButton.Checked || radioButton.Tag == null)
			{
				return;
			}
			if (!int.TryParse(radioButton.Tag.ToString(), out value))
			{
				return;
			}
			if (counter0501.Connected)
			{
				nd2fplqxfW(value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadCalibrations()
		{
			if (!counter0501.Connected || toolItem == null || (object)Config == null)
			{
				return;
			}
			toolItem.GetNum();
			Dictionary<int, string> commands = new Dictionary<int, string>();
			string[] clbFiles = toolItem.Plt.GetVariblePribors();
			if (toolItem.MultiClb)
			{
				foreach (string clbFile in clbFiles)
				{
					int clbNum = toolItem.GetVariantIndex(clbFile);
					// Command word: GetNum() in bits 10 and up, bit 0x80 set, calibration number
					// in the low bits. For example, GetNum()=2 and clbNum=5 give 2<<10|0x80|5 =
					// 0x885. Two files with the same number make Add throw.
					commands.Add(toolItem.Adress << 10 | 0x80 | clbNum, clbFile);
				}
			}
			else if (clbFiles.Length != 0)
			{
				commands.Add(toolItem.ReadClbCmd, clbFiles[0]);
			}
			else
			{
				commands.Add(toolItem.ReadClbCmd, toolItem.Plt.Name);
			}
			foreach (int cmd in commands.Keys)
			{
				string clbFile = commands[cmd];
				counter0501.SendCmd((ushort)cmd);
				ushort[] header = counter0501.ReadUInt16(2, false, 2000);
				if (header == null)
				{
					continue;
				}
				// header[1] is one less than the payload word count, so a value of 9 reads 10
				// words.
				int count = header[1] + 1;
				ushort[] data = counter0501.ReadUInt16(count, false, 2000);
				// A short or failed read skips this calibration and leaves any earlier cached copy
				// in place.
				if (data == null || count > data.Length)
				{
					continue;
				}
				MemoryStream stream = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(stream);
				for (int i = 0; i < count; i++)
				{
					writer.Write(data[i]);
				}
				stream.Position = 0L;
				AKSCalibration calibration = null;
				try
				{
					calibration = new AKSCalibration(stream);
				}
				catch
				{
				}
				// A block that fails to parse or has no items is ignored, so a bad read never
				// replaces the current Clb.
				if (calibration == null || calibration.Items.Count <= 0)
				{
					continue;
				}
				toolItem.Clb = calibration;
				calibration.Adress = toolItem.Adress;
				calibration.FileName = clbFile;
				if (calibration.SN.Length == 0)
				{
					calibration.SN = toolItem.SN.ToString();
				}
#if ORIGINAL_API
				// Refresh the planshet's serialized copy before saving the file, so both hold the
				// same calibration.
				toolItem.Planshet.ClbData[clbFile] = calibration.Serialize();
#endif
				calibration.Save(clbFile);
				// The cache is keyed by command word, and a reread replaces the entry for that
				// command.
				if (AksCalibrations.ContainsKey(cmd))
				{
					AksCalibrations[cmd] = calibration;
				}
				else
				{
					AksCalibrations.Add(cmd, calibration);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadToolTestData()
		{
			if (!counter0501.Connected || toolItem == null || (object)Config == null)
			{
				return;
			}
			int toolAddress = toolItem.Adress;
			List<ushort> list = new List<ushort>();
			for (int i = 0; i < toolItem.ResCnt; i++)
			{
				// Result blocks are read with commands 3, 4, ... in the low bits, one per ResCnt.
				int cmd = toolAddress << 10 | 3 + i;
				counter0501.SendCmd((ushort)cmd);
				ushort[] header = counter0501.ReadUInt16(2, false, 250);
				// Unlike ReadCalibrations, header and data are not null-checked here, and the 250
				// ms timeouts are short. A failed read throws, and ClockTimer_Tick catches it.
				int count = header[1] + 1;
				ushort[] data = counter0501.ReadUInt16(count, false, 250);
				// The record starts with one zero word and the first header. After that, each
				// block adds its data without its last word.
				if (i == 0)
				{
					list.AddRange(new ushort[1]);
					list.AddRange(header);
				}
				list.AddRange(data);
				list.RemoveAt(list.Count - 1);
			}
			ushort[] values = list.ToArray();
			if (AksData != null)
			{
				values = (ushort[])AksData.ProcData(values, 18, toolItem.Plt);
			}
			RegistredData registredData = new RegistredData(new RegData(new ushort[16], values)
			{
				HasNewData = true
			}, Config, (Planshet)toolItem.Plt);
			if (AksData != null)
			{
				AksData.ProcData(registredData);
			}
			OneStepRecord oneStepRecord = new OneStepRecord(0L);
			oneStepRecord.AddData(registredData);
			oneStepRecord.CalculateChanels(Config, toolItem.Plt);
			oneStepRecord.CalculateCurves(toolItem.Plt);
			CurrentToolTestData = oneStepRecord;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClockTimer_Tick(object sender, EventArgs e)
		{
			UpdateTaskTime();
			try
			{
				if (counter0501.Connected && toolItem != null)
				{
					lblToolClock.ForeColor = Color.Black;
					DateTime now = ReadDateTime(toolItem.Adress);
					lblToolClock.Text = now.ToShortDateString() + TextDrawer._0003FF46(25302) + now.ToLongTimeString();
					TimeSpan timeSpan = now.Subtract(DateTime.Now);
					// Drift over three seconds in either direction flags the clock and turns the
					// label red.
					ControlRiseng = Math.Abs(timeSpan.TotalSeconds) > 3d;
					lblToolClock.ForeColor = (ControlRiseng ? Color.Red : Color.Black);
					ReadToolTestData();
				}
			}
			catch (Exception)
			{
				lblToolClock.Text = TextDrawer._00023342(1052);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendCommand49()
		{
			if (!counter0501.Connected || toolItem == null)
			{
				return;
			}
			// 0x300 sets bits 8 and 9 alongside the 0x49 command code. The instrument number is in
			// bits 10 and up.
			int cmd = toolItem.Adress << 10 | 0x49 | 0x300;
			ushort[] array = new ushort[3];
			array[0] = (ushort)cmd;
			array[1] = 1;
			array[2] = 43605;
			counter0501.SendData(array, true);
			ShowCommand(array[0]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendCommand7D()
		{
			try
			{
				if (counter0501.Connected && toolItem != null)
				{
					int cmd = toolItem.Adress << 10 | 0x7D | 0x300;
					ushort[] array = new ushort[3];
					array[0] = (ushort)cmd;
					array[1] = 1;
					array[2] = 0;
					counter0501.SendData(array, true);
					// Give the instrument 100 ms to act before the follow-up call.
					Thread.Sleep(100);
					ShowCommand(array[0]);
				}
			}
			catch (Exception innerException)
			{
				throw new Exception(TextDrawer._00023342(25310), innerException);
			}
		}
	}
}
