/*
 * Reads and writes the probe calibration of the КМ-АК2/К-2 device. WriteConsts parses the
 * calibration flash into temperature and αк constants and keeps the four probe coefficients found
 * at offset 11 in ProbeCaliber. WriteProbeCaliber patches those same four words into the flash
 * array, then sends the device a fixed command sequence (16, 6, 21 carrying the data, 23), pausing
 * two seconds after each command. Every command text is logged, shown in the progress window and
 * sent as a cmd_prm registrator command.
 */
using Brideno;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins.Drameno76
{

	/// <summary>
	/// КМ-АК2 или К-2
	/// </summary>
	public class DramenoM_AKT73 : DramenoM_AKC
	{
		/// <summary>
		/// Калибровка ВК. Записывается отдельными командами с кодом 16, 6, 21, 23
		/// </summary>
		/// <param name="probeCoef">Массив из 4 двухбайтных калибровочных коэффициентов</param>
		public async Task WriteProbeCaliber(UInt16[] probeCoef)
		{
			// probeCoef needs at least four elements; fewer throws on the index.
			bool showpr = Progress.Show("Запись калибровки", false);
			try
			{
				CmdLog = new StringBuilder();

				Logger.LogInfo($"Запись калибровки ВК для DramenoM_AKT73 ProbeCaliber = {probeCoef}");

				// 1. Меняем калибровку
				var prg = this.HardFlash.ClbrFlash;
				// A MemoryStream over an existing array writes into that array, so the
				// BinaryWriter patches prg itself at offsets 11..18, in little-endian order.
				var mem = new MemoryStream(prg);
				var bw = new BinaryWriter(mem);
				var br = new BinaryReader(mem);
				var clbrL = br.ReadUInt16();
				var crc = DramenoM76CRC.crc16(prg, clbrL - 2);
				mem.Position = 11;
				for (int i = 0; i < 4; i++)
				{
					bw.Write(probeCoef[i]);
				}
				crc = DramenoM76CRC.crc16(prg, clbrL - 2);

				// 2. Команды записи калибровки
				int probeCaliberAdr = 0xb;
				// Address 0xb equals the offset 11 used above and in WriteConsts, and 8 is the
				// byte count of the four 16-bit coefficients.
				int cmdBeginClb = 16;
				int cmdSetWriteClbMode = 6;
				int cmdWriteClbBytes = 21;
				int delayTime = 2000;

				Progress.SetValue(0, 4);
				SendCmd(false, cmdBeginClb, 0);
				await Task.Delay(delayTime);
				Progress.SetValue(1, 4);

				SendCmd(false, cmdSetWriteClbMode, 0);
				await Task.Delay(delayTime);
				Progress.SetValue(2, 4);
				await Progress.SetValueAsync(3, 4);

				// 3. Запись по команде 0x15, addr, N, DATA
				SendCmd(true, cmdWriteClbBytes, probeCaliberAdr, 8, probeCoef[0], probeCoef[1], probeCoef[2], probeCoef[3]);
				await Task.Delay(delayTime);

				SendCmd(true, 23);
				await Task.Delay(delayTime);
				await Progress.SetValueAsync(4, 4);

				Logger.LogInfo("Команды для записи ProbeCaliber " + CmdLog.ToString());
				// The finally block also closes the progress window when any step throws.
				if (showpr) Progress.Close();
				await GlobalUI.UI.ShowMessageBoxAsync("Калибровка записана, отключите питание прибора", "DramenoM_AKT73");
			}
			finally
			{
				if (showpr) Progress.Close();
			}

		}

		/// <summary>
		/// A long command is padded with zeros to nine values, so SendCmd(true, 23) sends "cmd_prm
		/// 23 0 0 0 0 0 0 0 0"; a short command is sent as given, e.g. "16 0".
		/// </summary>
		private void SendCmd(bool longCmd, params int[] vals)
		{
			var l = new List<int>(vals);
			if (longCmd)
			{
				while (l.Count < 9)
					l.Add(0);
			}
			var str = string.Join(" ", l);
			Progress.SetInfoText(str);
			CmdLog.AppendLine(str);
			Registrator.SendRegComand(new RegCommand("cmd_prm " + str), this);
		}
		/// <summary>
		/// 4 калиб. коэффициента, начиная с адреса 0x0B. Нужно для для калибровки 2-х байтных значений по каналу ВК.
		/// </summary>
		public ushort[] ProbeCaliber { get; set; }
		StringBuilder CmdLog = new StringBuilder();
		protected override void WriteConsts(ConstantsCollection col)
		{
			byte[] data = this.HardFlash.ClbrFlash;
			BinaryReader br = new BinaryReader(new MemoryStream(data));
			// The leading 16-bit value is the blob length; the CRC sits in its last two bytes.
			UInt16 len = br.ReadUInt16();

			var T1Date = ReadDate(br);
			// Date bytes 2–5 plus a 13-byte skip put the reader at offset 19 for the
			// external-temperature date and the two floats.
			br.BaseStream.Seek(13, SeekOrigin.Current);

			var ТвнешDate = ReadDate(br);
			float T = br.ReadSingle();
			float T_1 = br.ReadSingle();

			// Заводские константы
			SetCnt(col, "T1", new string[] { }, new double[] { }, T1Date);
			SetCnt(col, "Т Внеш", new string[] {
				"A",
				"B"
			}, new double[] { T_1, T }, ТвнешDate);

			// калибровочные коэффициенты
			br.BaseStream.Seek(10, SeekOrigin.Begin);
			Byte Tmode1 = br.ReadByte();
			var Pr = new UInt16[4];
			for (int n = 0; n < 4; n++)
				Pr[n] = br.ReadUInt16();
	
			ProbeCaliber = Pr;//хочу видеть зашитую калибровку (Pr) в константах прибора
			var εLDate = ReadDate(br);
			br.BaseStream.Position = len - 2;
			SetCnt(col, "αк", new string[] {
				"С1",
				"C2",
				"C3",
				"C4"
			}, Pr.Select(v => (double)v).ToArray(), εLDate);

			var CRC = br.ReadUInt16();
			DramenoM76CRC.crc16(data, len - 2);//проверка crc16
		}

	}
}
