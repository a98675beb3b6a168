using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class ShipPlugin : BasePlugin
	{
		/// <summary>
		/// Functions from the native module, all called with the Cdecl convention. PValue and
		/// TxValue are only called once _Init_GradModule has reported success through lnow.
		/// </summary>
		[DllImport("GradModule.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool _Init_GradModule(string file);

		[DllImport("GradModule.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern double PValue(double tpcode, double pcode);

		[DllImport("GradModule.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern double TxValue(double tcode);

		/// <summary>
		/// Functions from the C runtime that read and set the floating-point control word. With a
		/// mask of 0 they only read it; with uint.MaxValue they restore every bit of a saved word.
		/// </summary>
		[DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int _control87(int value, uint mask);

		[DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int _controlfp(int value, uint mask);

		private RecSession session;

		private bool active;

		/// <summary>
		/// Set to true only after the native module loads the chosen file; it gates CalcTP.
		/// </summary>
		private bool lnow;

		/// <summary>
		/// Depth counter. It is reset when a recording starts and advances 10 for each record
		/// extracted.
		/// </summary>
		private int index;

		/// <summary>
		/// Channels from the last processed record, handed to ChannelsCalculated.
		/// </summary>
		private Dictionary<string, double> Channels;

		/// <summary>
		/// The latest word 7 of each block, one field per block type code, kept across packets.
		/// </summary>
		private int pm;

		private int tm;

		private int p0;

		private int pc;

		private int nsk;

		private int sk;

		public ShipPlugin()
		{
			Channels = new Dictionary<string, double>();
		}

		public override void StartRegistring()
		{
			// Cleared first, so a cancelled dialog or a failed load leaves the calculation off.
			lnow = false;
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.InitialDirectory = RegPaths.ConstPath;
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					// Saves the control word before the native call and restores it afterwards, so
					// floating-point mode changes made by the native code do not carry into
					// managed code.
					int value = _controlfp(0, 0u);
					lnow = _Init_GradModule(openFileDialog.FileName);
					_controlfp(value, uint.MaxValue);
				}
			}
		}

		public override void StartRecord()
		{
			active = true;
			index = 0;
			base.StartRecord();
			session = new RecSession(10);
			session.Start(Path.GetTempFileName(), false);
		}

		public override void StopRecord()
		{
			active = false;
			if (session == null)
			{
				return;
			}
			// The file name joins the LAS folder, the planshet name and a date string.
			string fileName = RegPaths.LASPath + base.Planshet.Name + "-" + StringExtentions.GetDateString(true) + ".las";
			session.SaveCurvesToLAS(new DepthDiapason(session.MinIndex, session.MaxIndex), base.Planshet.LasCurves.ToArray(), fileName);
			session.Close();
		}

		public override void RegDataReceived(RegData raw)
		{
			base.RegDataReceived(raw);
			if (!raw.HasNewData)
			{
				return;
			}
			foreach (RegData data in Extract(raw))
			{
				// One packet yields 32 records, so index grows by 320 per packet.
				index += 10;
				data.DepthCM = index;
				RegistredData value = new RegistredData(data, base.PriborConfig, base.Planshet);
				OneStepRecord oneStepRecord = new OneStepRecord(index);
				oneStepRecord.AddData(value);
				oneStepRecord.CalculateChanels(base.PriborConfig, base.Planshet);
				if (lnow)
				{
					CalcTP(oneStepRecord.Chanels);
				}
				// Only the last record's channels are kept.
				Channels = oneStepRecord.Chanels;
				if (active && session != null)
				{
					oneStepRecord.CalculateCurves(base.Planshet);
					session.AddRecord(oneStepRecord);
				}
			}
		}

		protected virtual void CalcTP(Dictionary<string, double> ch)
		{
			if (ch.ContainsKey("ТПЛЖ_Расч") && ch.ContainsKey("ТПЛЖ"))
			{
				try
				{
					int fpControlBeforePValue = _controlfp(0, 0u);
					ch["ТПЛЖ_Расч"] = PValue(ch["ТПЛЖ"], ch["ТПЛЖ_Расч"]);
					_controlfp(fpControlBeforePValue, uint.MaxValue);
					int fpControlBeforeTxValue = _controlfp(0, 0u);
					ch["ТПЛЖ"] = TxValue(ch["ТПЛЖ"]);
					_controlfp(fpControlBeforeTxValue, uint.MaxValue);
				}
				catch (DivideByZeroException)
				{
				}
			}
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Copied so that later packets do not change the dictionary this record holds.
			data.Chanels = new Dictionary<string, double>(Channels);
			base.ChannelsCalculated(data, raw);
		}

		protected virtual List<RegData> Extract(RegData rd)
		{
			List<RegData> list = new List<RegData>();
			if (!rd.HasNewData)
			{
				return list;
			}
			ushort[] dataB = rd.DataB;
			// Positions of the eight per-block values inside each 12-word block.
			int[] wordOffsets = new int[8] { 1, 3, 4, 5, 6, 8, 9, 10 };
			// The buffer holds four blocks of 12 words. The top 4 bits of a block's first word
			// give its type. For example, dataB[12]=0x1ABC gives 0x1ABC>>12=1, so tm takes
			// dataB[19].
			for (int i = 0; i < 4; i++)
			{
				int blockStart = i * 12;
				switch (dataB[blockStart] >> 12)
				{
				case 0:
					pm = dataB[blockStart + 7];
					break;
				case 1:
					tm = dataB[blockStart + 7];
					break;
				case 2:
					p0 = dataB[blockStart + 7];
					break;
				case 3:
					pc = dataB[blockStart + 7];
					break;
				case 11:
					nsk = dataB[blockStart + 7];
					break;
				case 15:
					sk = dataB[blockStart + 7];
					break;
				}
			}
			// A second pass runs so that every block's shared values are set before any record is
			// built.
			for (int j = 0; j < 4; j++)
			{
				int blockStart = j * 12;
				for (int k = 0; k < 8; k++)
				{
					int wordOffset = wordOffsets[k];
					// Record layout: the value word, word 2 of the block, then nsk, tm, p0 and pc.
					ushort[] vals = new ushort[6]
					{
						dataB[blockStart + wordOffset],
						dataB[blockStart + 2],
						(ushort)nsk,
						(ushort)tm,
						(ushort)p0,
						(ushort)pc
					};
					// Cloning keeps every other field of the raw packet and replaces only the data
					// words.
					RegData regData = rd.Clone();
					regData.DataB = vals;
					list.Add(regData);
				}
			}
			return list;
		}
	}
}
