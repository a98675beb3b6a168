/*
 * Reads launch parameters that tune a logging-tool plugin and, before serial numbers are read,
 * synchronises with a Vulcan registrator to capture a service value. Activate must run first: it
 * fills the speeds, offset range, sync switch, data file name and mode flags that later calls
 * read. BeforeGetSerialNumbers polls lastData in calibration mode and stores a stable word in
 * serviceData. ChannelsCalculated then copies that value and every hidden_unit_step entry into
 * each calculated record. SkDataReceived clears the raw block and stamps the time between
 * consecutive records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno;
using Brideno.Registration;


namespace Brideno.Plugins
{
	public class GGK_LP_Full : BasePlugin
	{
		private int bBlindZone;
		private bool isLogging = false;
		private bool isUniversal = false;
		private int descentSpeedCode = 4;

		private float[] calcBuffer = new float[512];
		private float[] resultBuffer = new float[512];
		private float[] auxBuffer = new float[512];
		private float[] calibrationCoefs = new float[14];
		private short[] gainCodes = new short[8];
		private short[] outputCodes = new short[512];

		private float coef1, coef2, coef3, coef4, coef5, coef6, coef7, coef8, coef9, coef10, coef11, coef12, coef13;

		private static GGK_LP_Full_Control control;

		private bool isReseted;
		private int serviceData;
		private string dataFileName = "wfile.dat";
		private bool skipSync;
		private int liftSpeed = 3000;
		private int descentSpeed = 4000;
		private int rangeStart;
		private int rangeEnd;
		private string logFileName;
		private float stepInterval = 60f;

		DateTime writeStart = DateTime.Now;
		Dictionary<string, double> hidden_unit_step = new Dictionary<string, double>();
		DateTime timeRef1 = DateTime.Now;
		ushort[] _block_raw = new ushort[512];

		private int liftSpeedCode;
		private int lastCounter;
		private Brideno.RegData lastData;
		private float deviceCycle = 600f;

		#region RegistratorCommands

		private enum LdtChannel : int
		{
			SLDT = 0,
			CLDT = 1,
			STLD = 2,
			RLDL = 3,
			RSDL = 4,
			ITDL = 5,
			RLIT = 6,
			TLIT = 7,
			RDEN = 8,
			TDEN = 9,
			PEF = 10,
			RHOB = 11,
			ESLD = 12,
			DCAL = 13,
		}

		/// <summary>
		/// Pointer arguments require callers to pin their arrays in an unsafe fixed block, and the
		/// file name is marshalled as an ANSI string by default.
		/// </summary>
		[DllImport("CalcLdt_2013.dll", EntryPoint = "CalcClbKoefLdt", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe int CalcClbKoefLdt(int key, string fileName, int count, float* k1, float* k2, float* k3, float* k4, float* k5, float* k6, float* k7, float* k8, float* k9, float* k10, float* k11, float* k12, float* k13, float* k14, float* k15);

		/// <summary>
		/// The thirteen by-value floats match the thirteen coef fields declared above.
		/// </summary>
		[DllImport("CalcLdt_2013.dll", EntryPoint = "CalcFrameLdt", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe void CalcFrameLdt(int key, ushort* frame, ushort* prevFrame, float c1, float c2, float c3, float c4, float c5, float c6, float c7, float c8, float c9, float c10, float c11, float c12, float c13, float* values, short* codes, float* results, short* resultCodes);

		[DllImport("CalcLdt_2013.dll", EntryPoint = "ReturnCommandToTool", CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe void ReturnCommandToTool(int key, float marker, float mushroom, float* teeth, ushort* command);

		#endregion

		#region Plugin

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			// The base call comes before any ArgParams lookup below.
			base.Activate(argument, plt, cfg);

			// Скорость подъема
			if (ArgParams.ContainsKey("argrrdt2j2u6kp") && int.TryParse(ArgParams["argrrdt2j2u6kp"], out int APPVETERMOVE))
				liftSpeed = APPVETERMOVE;

			// Скорость спуска
			if (ArgParams.ContainsKey("argfj3gm23zj9tf") && int.TryParse(ArgParams["argfj3gm23zj9tf"], out int APPVETEROVERLAP))
				descentSpeed = APPVETEROVERLAP;

			// Each numeric option replaces its default only when the key exists and parses as an
			// int, so rangeStart and rangeEnd stay 0 otherwise.
			if (ArgParams.ContainsKey("StartOffset") && int.TryParse(ArgParams["StartOffset"], out int startValue))
				rangeStart = startValue;

			if (ArgParams.ContainsKey("EndOffset") && int.TryParse(ArgParams["EndOffset"], out int endValue))
				rangeEnd = endValue;

			// Only the value 1 enables skipping; any other integer turns it off.
			if (ArgParams.ContainsKey("SkipSync") && int.TryParse(ArgParams["SkipSync"], out int skipValue))
				skipSync = skipValue == 1;

			// The suffix test runs on the untrimmed value, so a trailing space rejects it;
			// "run.wfile" is accepted, while "run.dat" keeps "wfile.dat".
			if (ArgParams.ContainsKey("wfile") && ArgParams["wfile"].ToLower().EndsWith("wfile"))
				dataFileName = ArgParams["wfile"].Trim();

			// Режим стенки
			if (ArgParams.ContainsKey("WallMode") && ArgParams["WallMode"].ToLower().Trim() == "true")
				isLogging = true;

			// Управление
			if (ArgParams.ContainsKey("Control") && ArgParams["Control"].ToLower().Trim() == "true")
				isUniversal = true;

			// This must be parsed before the Control branch below, which reads it.
			if (ArgParams.ContainsKey("argqco4xsyq3hpo") && int.TryParse(ArgParams["argqco4xsyq3hpo"], out int APPDIST))
				bBlindZone = APPDIST;

			if (isUniversal)
			{
				// Control mode overrides StartOffset and EndOffset: a zone of 100 gives 68 to 613,
				// and a missing zone gives -32 to 513.
				rangeStart = bBlindZone - 32;
				rangeEnd = bBlindZone + 512 + 1;
			}

			deviceCycle = PriborConfig.DeviceCicle;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void BeforeGetSerialNumbers()
		{
			// With sync skipped, serviceData stays 0, so ChannelsCalculated never writes
			// ServiceData.
			if (skipSync)
				return;

			bool synchronized = false;
			bool progressShown = Brideno.Progress.Show("Выполняется синхронизация параметров регистратора...", false);
			try
			{
				// Any other registrator type skips polling, leaves synchronized false and ends in
				// the reboot warning.
				if (Registrator.Current is VulcanRegistrator)
				{
					VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
					reg.PerformComand(new RegCommand("OnCalibrationMode"), null);
					Thread.Sleep(1000);
					serviceData = 0;

					// At most 20 polls 300 ms apart; the calibration command is sent again
					// halfway, at i = 10.
					int count = 20;
					int prevCounter = 0;
					int prevValue = -1;
					for (int i = 0; i < count; i++)
					{
						if (i == count / 2)
							reg.PerformComand(new RegCommand("OnCalibrationMode"), null);

						Brideno.Progress.SetValue(i, count);
						Thread.Sleep(300);
						System.Windows.Forms.Application.DoEvents();

						if (lastData != null)
						{
							ushort[] buf = lastData.DataB;
							// A frame counts only when word 599 equals 11522 and word 30 is
							// unchanged since the previous poll. prevCounter starts at 0, so the
							// first poll passes only with counter 0.
							if (buf[599] == 11522 && buf[30] == prevCounter)
							{
								int value = buf[626];
								// Word 626 must repeat across two accepted polls and be nonzero,
								// e.g. 5 then 5 stores 5, while 5 then 6 keeps waiting.
								if (value == prevValue && value != 0)
								{
									serviceData = value;
									synchronized = true;
									break;
								}
								prevValue = value;
							}
							// The counter is updated on every poll, accepted or not.
							prevCounter = buf[30];
						}
					}

					reg.PerformComand(new RegCommand("OffCalibrationMode"), null);
					Thread.Sleep(1000);
					System.Windows.Forms.Application.DoEvents();
				}
			}
			finally
			{
				// The progress window is closed only when Show reported it opened, even if polling
				// throws.
				if (progressShown)
					Brideno.Progress.Close();
			}

			if (!synchronized)
				MessageBox.Show("Требуется перезагрузка прибора!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetControl(object param)
		{
			// Each call replaces the shared static instance; the Control flag shows exactly one of
			// the two panels.
			control = new GGK_LP_Full_Control();
			control.DeviceControl_panel.Visible = !isUniversal;
			control.GainUniversal_panel.Visible = isUniversal;
			return control;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			foreach (string chName in hidden_unit_step.Keys)
			{
				Brideno.Utils.Set(data.Chanels, chName, hidden_unit_step[chName]);
			}

			// Zero means no value was synchronised, so the channel is omitted rather than written
			// as 0.
			if (serviceData != 0)
				Brideno.Utils.Set(data.Chanels, "ServiceData", (double)serviceData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteDebugLog(float marker, float mushroom, float[] teeth, ushort checksum)
		{
			// Пишем доп. информацию в лог файл, если он существует
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("time = " + DateTime.Now.ToLongTimeString());
			sb.AppendLine("Скор. подъема РК = " + liftSpeedCode.ToString());
			sb.AppendLine("Скор. спуска = " + descentSpeedCode.ToString());
			sb.AppendLine("Грибок = " + mushroom.ToString("0.0"));
			sb.AppendLine("Маркер = " + marker.ToString());
			sb.Append("Значения зубьев юстировки: ");
			for (int i = 0; i < teeth.Length; i++)
				sb.Append(((int)teeth[i]).ToString() + " ");
			sb.AppendLine();
			// Printed as uppercase hex, e.g. 43981 becomes ABCD.
			sb.AppendLine("Значение контрольной суммы: " + Convert.ToString(checksum, 16).ToUpper());
			sb.AppendLine();
			// The log is appended only when the file already exists; nothing here creates it, and
			// a null name fails the check.
			if (File.Exists(logFileName))
				File.AppendAllText(logFileName, sb.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SkDataReceived(OneStepRecord data)
		{
			// The raw block is zeroed on every received record.
			for (int i = 0; i < _block_raw.Length; i++)
				_block_raw[i] = 0;
			// Seconds since the previous record; the first record is measured from when the plugin
			// object was constructed.
			Brideno.Utils.Set(data.Chanels, "t_diff", (data.Time - timeRef1).TotalSeconds);
			timeRef1 = data.Time;
		}

		#region Universal

		/// <summary>
		/// When no universal plugin is active, the command is silently dropped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SendCmdUniversal(ushort cmd)
		{
			// Отправка комманды в аппарат из усл. режима
			if (KaskadAsmUniversal.ActivePlugin != null)
				KaskadAsmUniversal.ActivePlugin.SendAsmToVulcan(cmd);
		}

		#endregion

		#endregion
	}
}
