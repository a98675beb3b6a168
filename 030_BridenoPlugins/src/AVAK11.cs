/*
 * Turns each raw frame from the АВАК-11 probe into a fixed layout. RegDataReceived first hands the
 * untouched frame to Tau, then UnPack copies the leading telemetry words and de-interleaves the
 * acoustic blocks into ResData, which replaces the frame's DataB. When StartRegistring has loaded
 * calibration coefficients, CalcTelData reads five words from that new layout and the native
 * DefineDeviRota turns them into temperature, deviation and rotation, which ChannelsCalculated
 * publishes as channels. WritingInterval can add a LIS file for the interval. AvakBits repacks
 * 17-bit groups into words, and SfpConverter writes a hashed, XOR-masked copy of a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class AVAK11 : BasePlugin
	{
		/// <summary>
		/// Flags set in Activate when the matching argument parses to 1: noInk skips calibration
		/// loading, and NoLis skips the LIS export.
		/// </summary>
		private bool AsmMode = false;
		private bool noInk = false;
		private bool NoLis = false;
		private int DevNumber;
		/// <summary>
		/// Built from the frame before UnPack rewrites DataB and replaced only when a frame has new
		/// data, so ChannelsCalculated may copy the same channels for several frames.
		/// </summary>
		private RegistredData DataBeforeUnpack;
		/// <summary>
		/// Last results of CalcTelData; they stay 0 until calibration is loaded and persist between
		/// frames.
		/// </summary>
		private float Temp; float Devi; float Rota;
		private AvakWellInfo WellInfo = new AvakWellInfo();
		private TauProcessor Tau = new TauProcessor();
		/// <summary>
		/// Six calibration coefficients filled by CalcClbKoef, passed to DefineDeviRota and handed
		/// to the LIS writer.
		/// </summary>
		public float[] CLB = new float[6];
		private bool ConstLoaded = false;
		/// <summary>
		/// Index in ResData of the first of five telemetry words; Activate recomputes it as 14000 +
		/// shift - 1, so the default shift of 100 gives 14099, the first slot of wave 14.
		/// </summary>
		private int telDataStart = 14099;
		/// <summary>
		/// Slots reserved before the wave area; wave k starts at TeleDataSize + 1000 * k - 1.
		/// </summary>
		private int TeleDataSize = 0x64;
		/// <summary>
		/// AcCount is both the number of 1000-word wave slots and the header value that marks a
		/// block as fresh; each block is one header word plus BlockSize samples, and blocks start
		/// at word AcStart of the frame.
		/// </summary>
		private const int AcCount = 0xf;
		private const int AcSizeBuf = 1000;
		protected const int AcStart = 0x20;
		private const int BlockSize = 0x200;
		protected ushort[] ResData;
		/// <summary>
		/// Latest de-interleaved buffer per starting wave, replaced on every FillWaves call.
		/// </summary>
		private Dictionary<int, ushort[]> WavesCashe = new Dictionary<int, ushort[]>();

        /// <summary>
        /// Fills the six coefficients for the given probe number from the calibration file;
        /// StartRegistring treats a return of 0 as success.
        /// </summary>
        [DllImport("calkavak.dll", CallingConvention = CallingConvention.Cdecl, 
            EntryPoint = "CalcClbKoef")]
        public static extern unsafe int CalcClbKoef(string cPath, int ProbeNum, float* calicoef);

        /// <summary>
        /// Turns five raw telemetry words and the coefficients into temperature, deviation and
        /// rotation through output pointers.
        /// </summary>
        [DllImport("calkavak.dll", CallingConvention = CallingConvention.Cdecl,
            EntryPoint = "DefineDeviRota")]
        public static unsafe extern void DefineDeviRota(short* iRaw, float* calicoef, 
            float* T, float* Devi, float* Rota);

		#region Свойства

		/// <summary>
		/// Refers to the most recently activated instance.
		/// </summary>
		public static AVAK11 Current { get; set; }

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			Current = this;
			int shift = 100;
			int asm = 0;
			int ink = 0;
			int nolis = 0;
			// A missing shift leaves TeleDataSize at 100 and the local shift at 100, but a present
			// unparsable one sets the local shift to 0 through TryParse, so telDataStart becomes
			// 13999.
			if (ArgParams.ContainsKey("shift") && int.TryParse(ArgParams["shift"], out shift))
				TeleDataSize = shift;
			if (ArgParams.ContainsKey("asm") && int.TryParse(ArgParams["asm"], out asm))
				AsmMode = asm == 1;
			if (ArgParams.ContainsKey("nolis") && int.TryParse(ArgParams["nolis"], out nolis))
				NoLis = nolis == 1;

			if (ArgParams.ContainsKey("noink") && int.TryParse(ArgParams["noink"], out ink))
				noInk = ink == 1;
			
			// When shift was applied to TeleDataSize, this keeps the telemetry window on the first
			// slot of wave 14.
			telDataStart = 14000 + shift - 1;
		}

		private string WellInfoFile { get { return RegPaths.UserDeviceSettingsPath + "Avak11Config.xml"; } }

		#endregion

		#region Повопределенные свойства тут.

		public override void StartRegistring()
		{
			String StrDevNumber = Planshet.PriborNumber.GetNumber("АВАК-11");

            if (!noInk)
            {
                // A non-numeric device number leaves DevNumber at 0, which is then passed to
                // CalcClbKoef.
                Int32.TryParse(StrDevNumber, out DevNumber);

                if (File.Exists(constFile))
                {
                    unsafe
                    {
                        // CLB is pinned so the native code can write into it; any nonzero return
                        // leaves ConstLoaded false, and CalcTelData is then skipped for every
                        // frame.
                        fixed (float* CLBptr = CLB)
                        {
                            int iret = CalcClbKoef(constFile, DevNumber, CLBptr);
                            ConstLoaded = (iret == 0);
                            if (!ConstLoaded)
                                SentTextMessage("АВАК-11",
                                   "Не удалось загрузить калибровки\r\nдля прибора № " +
                                     DevNumber.ToString() + "\r\nОшибка " + iret.ToString(),
                                     Brideno.NotifyIconType.Error);

                        }
                    }
                }
                else
                    System.Windows.Forms.MessageBox.Show("Файл калибровок:\r\n" +
                        constFile + "\r\nНе найден", "АВАК-11",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
            }
            // The well data dialog appears on every start, prefilled from the saved XML when it
            // exists; only OK saves the edited values.
            if (File.Exists(WellInfoFile))
                WellInfo = PluginConfig.FromFile(WellInfoFile, typeof(AvakWellInfo)) as AvakWellInfo;
            ConfigForm form = new ConfigForm(WellInfo, false, System.Windows.Forms.PropertySort.NoSort);
            form.Text = "Введите данные по исследованию";
            form.ShowInTaskbar = true;
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                WellInfo = form.SelectedObject as AvakWellInfo;
                WellInfo.Save(WellInfoFile);
            }
		}

		// Приняты данные от прибора
		public override void RegDataReceived(RegData raw)
		{
			// Tau processes data built before UnPack replaces DataB, so it sees the original frame
			// layout.
			if (raw.HasNewData)
			{
				DataBeforeUnpack = new RegistredData(raw, this.PriborConfig, this.Planshet);
				Tau.Process(DataBeforeUnpack, this.PriborConfig);
			}

			// A fresh buffer for each frame: with size 100 it holds 100 + 15 * 1000 = 15100 words,
			// and any slot UnPack does not fill stays 0.
			int resSize = TeleDataSize + (AcCount * AcSizeBuf);
			ResData = new ushort[resSize];
			UnPack(raw);
			// From here on DataB holds the unpacked layout; CalcTelData must run after this
			// because it reads from it.
			raw.DataB = ResData;
            if (ConstLoaded)
                CalcTelData(raw);
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			// Values from the last CalcTelData, or 0 if it never ran.
			data.Chanels.Set("k_t", (double)Temp);
			data.Chanels.Set("k_rota", (double)Rota);
			data.Chanels.Set("k_devi", (double)Devi);
			if (DataBeforeUnpack != null)
			{
				// Channels computed on the pre-unpack frame overwrite any channel with the same
				// name.
				foreach (var c in DataBeforeUnpack.Chanels)
					data.Chanels.Set(c.Key, c.Value);
			}
		}

		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{
			base.WritingInterval(fileName, info, session);

			// The LIS file is written only when more than two acoustic entries exist and nolis was
			// not 1; its path is then recorded with the interval.
			if (!NoLis && this.Planshet.Acoustics.Count > 2)
			{
				string f = Path.Combine(RegPaths.RecordedDataPath, "АВАК-11");
				if (!Directory.Exists(f))
					Directory.CreateDirectory(f);
				string fn = Path.Combine(f, "[" + StringExtentions.GetDateString(true) + "] " +  this.Planshet.Name + " " + info.Well.Description.NormalizeFileName() + ".lis");
				KaskadLISWriter writer = new KaskadLISWriter() { AVAK_CLB = this.CLB };
				writer.WriteLIS(fn, session, info, this.PriborConfig);
				info.OtherFormatFiles.Add(fn);
			}
		}

		#endregion

		private float AX_C1 { get { return CLB[0]; } }
        private float AX_C2 { get { return CLB[3]; } }
        private float AY_C1 { get { return CLB[1]; } }
        private float AY_C2 { get { return CLB[4]; } }
        private float AZ_C1 { get { return (1 - CLB[5]) / CLB[2]; } }
        private float AZ_C2 { get { return (- 1 - CLB[5]) / CLB[2]; } }

        private string constFile { get { return RegPaths.ConstPath + @"AVKE\AVKE.CLS"; } }

        private unsafe void CalcTelData(RegData rd)
        {
			// временные данные передаются в прыгающих ячейках 
			// 5, 6, 7, 8, 9, 33, 34...
			// Выделяем их в отдельный массив
			Int16[] RD2 = new Int16[5];
			for (int i = 0; i < RD2.Length; i++)
			{
				RD2[i] = (Int16)rd.DataB[i + telDataStart];
			}

            float T;
            float Devia;
            float Rot;
            T = 0F; Devia = 0F; Rot = 0F;
            fixed (float* CLBptr = CLB)
            {
                fixed (short* iRaw = RD2)
                {
                    AVAK11.DefineDeviRota(iRaw, CLBptr, &T, &Devia, &Rot);
                }
            }
			// The native temperature is kept unless the fifth word equals the marker tested below,
			// in which case the first word is decoded by CalcTemp175 instead.
			Temp = T;
			// ушла температура ниже -50
			if (RD2[4] == -21931) 		// 0xaa55
				Temp = (float)CalcTemp175(RD2[0]);
			Devi = Devia;
			Rota = Rot;
		}

		/// <summary>
		/// Decodes a signed word in units of 1/128: negative words are two's-complemented, Tprefix
		/// holds bits 8 to 14 divided by 128, and the loop adds bits 0 to 7 weighted from 1/128 up
		/// to 1, so the result equals (magnitude &amp; 0x7FFF) / 128. For example, 0x1980 gives
		/// Tprefix 50 plus 1.0 from bit 7, which is 51; a val1 of 0xFF00 becomes 0x0100 and gives
		/// -2.
		/// </summary>
		private static double CalcTemp175(double val)
		{
			UInt16 val1 = (UInt16)val;
			Single[] T = new Single[] { 0.0078125f, 0.015625f, 0.03125f, 0.0625f, 0.125f, 0.25f, 0.5f, 1.0f };

			Single Temp1 = 0;
			Single Temp2 = 0;
			int Tprefix = 0;
			int Tbase = 0;

			int TempSign = 1;
			int p = 1;

			// Отделяем всякое полезное.
			if ((val1 & 0x8000) != 0) { TempSign = -1; val1 = (UInt16)(0x10000 - val1); }
			Tprefix = (val1 & 0x7F00) >> 7;
			Tbase = val1 & 0xFF;
			for (int y = 0; y < 8; y++)
			{
				if ((UInt16)(Tbase & p) != 0) Temp1 = T[y]; else Temp1 = 0;
				Temp2 = Temp2 + Temp1;
				p <<= 1;
			}
			return (Temp2 + Tprefix) * TempSign;
		}

		#region Номера каналов

		/// <summary>
		/// Consumes the frame from word AcStart in order. Waves 0 and 1 come from 2 blocks. Only in
		/// frames longer than 0x440 words do the rest follow: waves 2 and 3 from 2 blocks, 4 and 5
		/// from 3 blocks at 768 samples each, 6 to 9 and 10 to 13 from 4 blocks each, and wave 14
		/// from 1 block with no offset removed.
		/// </summary>
		protected virtual void UnPack(RegData rd)
		{
			ushort[] arr = rd.DataB;

			int cur = AcStart;
			cur = FillWaves(arr, 0, cur, 0x2, 2, 0x200);

			if (rd.DataB.Length > 0x440)
			{
				cur = FillWaves(arr, 2, cur, 0x2, 2, 512);
				cur = FillWaves(arr, 4, cur, 0x3, 2, 0x300);
				cur = FillWaves(arr, 6, cur, 0x4, 4, 512);
				cur = FillWaves(arr, 10, cur, 0x4, 4, 512);
				cur = FillWaves(arr, 14, cur, 0x1, 1, 512, false);
			}

			// Copies the first TeleDataSize - 1 frame words unchanged, because slot TeleDataSize -
			// 1 already belongs to wave 0.
			for (int i = 0; i < TeleDataSize - 1; i++)
			{
				if (i < ResData.Length && i < rd.DataB.Length)
					ResData[i] = rd.DataB[i];
			}
		}

		protected int FillWaves(ushort[] data, int startWave, int startCH, int blockCount, int waveCount, int waveSize)
		{
			return FillWaves(data, startWave, startCH, blockCount, waveCount, waveSize, true);
		}

		/// <summary>
		/// Reads blockCount blocks into one buffer and de-interleaves it: sample j of wave i is
		/// buffer[j * waveCount + i], so with two waves the even positions go to the first wave and
		/// the odd ones to the second. Returns the index after the last block, for example 32 + 2 *
		/// 513 = 1058 for the first call.
		/// </summary>
		private int FillWaves(ushort[] data, int startWave, int startCH, int blockCount, int waveCount, int waveSize, bool isAc)
		{
			// If the frame cannot hold every block, nothing is written and the same start position
			// is returned for the next call.
			if (data.Length < startCH + (blockCount * (BlockSize + 1)))
				return startCH;
			ushort[] wait = new ushort[blockCount * BlockSize];
			int cur = startCH;
			for (int i = 0; i < blockCount; i++)
			{
				// A block counts as fresh only when its header equals AcCount; otherwise all its
				// samples are stored as 0.
				var next = data[cur] == AcCount;
				cur++;
				for (int j = 0; j < BlockSize; j++)
				{
					ushort piece = 0x2000;
					if (cur < data.Length)
						piece = data[cur];

					int curIndex = j + (BlockSize * i);

					if (!next && WavesCashe.ContainsKey(startWave) && curIndex < WavesCashe[startWave].Length)
						piece = WavesCashe[startWave][curIndex];

					if (!next)
						piece = 0;
					wait[curIndex] = piece;
					cur++;
				}
			}

			if (WavesCashe.ContainsKey(startWave))
				WavesCashe[startWave] = wait;
			else
				WavesCashe.Add(startWave, wait);

			for (int i = 0; i < waveCount; i++)
			{
				for (int j = 0; j < waveSize; j++)
				{
					// The -1 matches UnPack's copy of TeleDataSize - 1 words, so with size 100
					// wave 0 starts at slot 99 and wave 14 at 14099.
					int resIndex = TeleDataSize + (AcSizeBuf * (startWave + i)) + j - 1;

					int index = (j * waveCount) + i;
					if (resIndex < ResData.Length && index < data.Length)
					{
						ushort v = wait[index];
						// Acoustic samples carry an offset of 0x2000; the subtraction is done in
						// ushort, so values below the offset wrap around.
						if (isAc)
							v -= 0x2000;
						ResData[resIndex] = v;
					}
				}
			}
			return cur;
		}

		#endregion
	}

	/// <summary>
	/// Per-property LIS metadata: a unit text, empty by default, and a field size.
	/// </summary>
	public class AvakLisAttr : Attribute
	{
		public AvakLisAttr()
		{
			Unit = "";
		}

		public string Unit { get; set; }
		public int Size { get; set; }
	}

	/// <summary>
	/// Well data edited in the start dialog and saved as XML; the DisplayName captions label the
	/// fields in that dialog.
	/// </summary>
	public class AvakWellInfo : PluginConfig
	{
		[DisplayName("Компания")]
		[AvakLisAttr(Unit = "", Size = 36)]
		public string CN { get; set; }

		[DisplayName("Месторождение")]
		[AvakLisAttr(Unit = "", Size = 36)]
		public string FN { get; set; }

		[DisplayName("Номер скважины")]
		[AvakLisAttr(Unit = "", Size = 36)]
		public string WN { get; set; }

		[DisplayName("Номинальный диаметр скважины")]
		[AvakLisAttr(Unit = "MM", Size = 36)]
		public float BS1 { get; set; }

		[DisplayName("Тип промывочной жидкости")]
		[AvakLisAttr(Unit = "", Size = 36)]
		public string DFT { get; set; }

		[DisplayName("Плотность промывочной жидкости")]
		[AvakLisAttr(Unit = "G/C3", Size = 36)]
		public float DFD { get; set; }

		[DisplayName("Вязкость промывочной жидкости")]
		[AvakLisAttr(Unit = "S", Size = 36)]
		public float DFV { get; set; }
	}

	/// <summary>
	/// Keeps the first 32 words and reads the rest as one MSB-first bit stream cut into 17-bit
	/// groups, keeping the first 16 bits of each as a word and dropping the 17th. For example, 100
	/// words after the header give 1600 bits and 94 words, and the last 2 bits are discarded. An
	/// argument of "0" turns this off.
	/// </summary>
	public class AvakBits : BasePlugin
	{
		public override void RegDataReceived(RegData raw)
		{
			if (Argument.Trim() == "0")
				return;

			int start = 32;
			ushort[] all = raw.DataB;

			Queue<int> bits = new Queue<int>(all.Length * 16);
			for (int i = start; i < all.Length; i++)
			{
				for (int j = 0; j < 16; j++)
					bits.Enqueue((all[i] >> (15 - j)) & 0x1);
			}

			List<ushort> waves = new List<ushort>();
			for (int i = 0; i < start; i++)
				waves.Add(all[i]);

			while (bits.Count >= 16)
			{
				int word = 0;
				for (int k = 0; k < 16; k++)
				{
					int bit = bits.Dequeue();
					word |= bit << (15 - k);
				}
				waves.Add((ushort)word);

				if (bits.Count > 0)
					bits.Dequeue();
			}
			raw.DataB = waves.ToArray();
		}
	}

	public static class SfpConverter
	{
		/// <summary>
		/// Writes a file with the same name and the .sfp extension, replacing any existing one: the
		/// 16-byte MD5 of the original bytes, five header bytes, then every input byte XORed with
		/// 0x09, so the output is 21 bytes longer than the input. Throws for a blank path or a
		/// missing file.
		/// </summary>
		public static string CreateSfp(string datFilePath)
		{
			if (string.IsNullOrWhiteSpace(datFilePath)) throw new ArgumentNullException("datFilePath");
			if (!File.Exists(datFilePath)) throw new FileNotFoundException("Файл не найден.", datFilePath);

			byte[] fileData = File.ReadAllBytes(datFilePath);

			// 2. Получаем MD5 хеша исходного файла
			byte[] hash;
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				hash = md5.ComputeHash(fileData);
			}

			// 3. Формируем путь к sfp и создаём файл
			string sfpFilePath = Path.ChangeExtension(datFilePath, ".sfp");

			using (FileStream sfpStream = new FileStream(sfpFilePath, FileMode.Create, FileAccess.Write))
			{
				// 4. Записываем MD5 (16 байт)
				sfpStream.Write(hash, 0, hash.Length);

				// 5. Записываем MP-заголовок (".dat" для проекта)
				sfpStream.WriteByte(4);
				sfpStream.WriteByte(0x2E); // "."
				sfpStream.WriteByte(0x64); // "d"
				sfpStream.WriteByte(0x61); // "a"
				sfpStream.WriteByte(0x74); // "t"

				// 6. Записываем xor-прошитые данные
				for (int i = 0; i < fileData.Length; i++)
				{
					byte xoredByte = (byte)(fileData[i] ^ 0x09);
					sfpStream.WriteByte(xoredByte);
				}
			}

			return sfpFilePath;
		}
	}
}
