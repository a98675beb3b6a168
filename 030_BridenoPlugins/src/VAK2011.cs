/*
 * Turns each raw device record into a fixed 5000-element layout: it keeps the first 32 values,
 * cuts two sound waves from fixed offsets, removes each wave's mean, and places them at 1000 and
 * 3000 plus a configured shift. One lazily loaded static config supplies the wave length and the
 * shift. WritingInterval also stores three config values with each written interval.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class VAK2011 : BasePlugin
	{
		static VAK2011 currentInstance;

		public static VAK2011 CurrentInstance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return currentInstance; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { currentInstance = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Registration.Planshet plt, Brideno.PriborConfig cfg)
		{
			// Set before base activation, so the static property points at the last activated
			// instance.
			CurrentInstance = this;
			base.Activate(argument, plt, cfg);
		}

		static VAK2011_Config config;

		public static string ConfigFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return RegPaths.UserDeviceSettingsPath + @"VAK2011.config"; }
		}

		public static VAK2011_Config VAK2011_Config
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Loaded once and cached for all callers. Without a file, defaults are used, and
				// FileName still points at the config path.
				if (config == null)
				{
					if (System.IO.File.Exists(ConfigFile))
						config = PluginConfig.FromFile(ConfigFile, typeof(VAK2011_Config)) as VAK2011_Config;
					else
						config = new VAK2011_Config();

					config.FileName = ConfigFile;
				}
				return config;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetAcControl(object param)
		{
			var result = new VAK2011Control();
			result.Tag = "КАРАТ ВАК-2011";
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetSidePanelControl()
		{
			return new VAK2011Control() { Tag = "КАРАТ ВАК-2011" };
		}

		short[] ARCh1 = new short[1024]; //первая звуковая волна
		short[] ARCh2 = new short[1024]; //вторая звуковая волна

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
		{
			// Replaces any list already on info with exactly these three entries, before the base
			// class writes the interval.
			info.AdditionalGDTInfo = new List<Brideno.LasInfo>();

			info.AdditionalGDTInfo.Add(new LasInfo("Длина волны", VAK2011_Config.ShiftPts.ToString()));
			info.AdditionalGDTInfo.Add(new LasInfo("Осталось волны", VAK2011_Config.Length.ToString()));
			info.AdditionalGDTInfo.Add(new LasInfo("Усиление", VAK2011_Config.Gain.ToString()));

			base.WritingInterval(fileName, info, session);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
			int wavePts; //длины обоих волн

			// With a full wave of 1024 points, the last second-wave read is 1056 + 1024 = 2080, so
			// 2081 values are needed. Shorter records are left unchanged.
			if (raw.DataB.Length < 2081)
				return;

			//создаём массив, в который мы запишем данные
			ushort[] newdata = new ushort[5000];

			for (int i = 0; i < 32; i++)
			{
				newdata[i] = raw.DataB[i]; //данные прибора
			}

			// читаем количество точек в интервале регистратограммы
			wavePts = VAK2011_Config.LengthOneWavePts;

			for (int i = 0; i < wavePts; i++)
			{
				// The two waves start at 33 and 1057, so value 32 is skipped. The buffers are
				// fields reused across calls, and only the first wavePts entries are read below.
				ARCh1[i] = (short)raw.DataB[i + 33];
				ARCh2[i] = (short)raw.DataB[i + 1057];
			}

			// вычисляем среднее по первой волне
			short av1 = (short)ARCh1.Where((a, b) => b < wavePts).Average(v => v);

			//вычисляем чистые данные для первой волны
			for (int i = 0; i < wavePts; i++)
				ARCh1[i] -= av1; // убираем постоянку

			// вычисляем среднее по второй волне
			short av2 = (short)ARCh2.Where((a, b) => b < wavePts).Average(v => v);

			//вычисляем чистые данные для второй волны
			for (int i = 0; i < wavePts; i++)
				ARCh2[i] -= av2; // убираем постоянку

			//записываем данные в результат для печати
			// 2-й регистратограммы
			for (int i = 0; i < wavePts; i++)
				newdata[i + 1000 + VAK2011_Config.ShiftPts] = (ushort)ARCh1[i];

			for (int i = 0; i < wavePts; i++)
				newdata[i + 3000 + VAK2011_Config.ShiftPts] = (ushort)ARCh2[i];

			// The caller's record now holds the new 5000-element layout.
			raw.DataB = newdata;
		}
	}
}
