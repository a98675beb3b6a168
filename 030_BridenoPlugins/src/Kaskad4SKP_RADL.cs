/*
 * Prepares native calibration through CalcRADL.dll before registration starts. Activate reads a
 * calibration file name, a number-name key and an integer argument from the plugin parameters.
 * StartRegistring uses that name to get the device serial number and builds the calibration path
 * under the constants directory. It then calls CalcClbKoef and records whether loading succeeded,
 * reporting a missing file or a failed load as an error message.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class Kaskad4SKP_RADL : BasePlugin
    {
        private bool calibrationLoaded;
        private string calibrationFileName;
        private string numberName;
        private int argNumber;
        private float[] frameBuffer;

        [DllImport("CalcRADL.dll", EntryPoint = "CalcClbKoef", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CalcClbKoef(string fileName, int number);

        [DllImport("CalcRADL.dll", EntryPoint = "CalcFrame", CallingConvention = CallingConvention.Cdecl)]
		private unsafe static extern void CalcFrame(int length, ushort* input, float* output);

        [MethodImpl(MethodImplOptions.NoInlining)]
		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			string fileKey = GetString(7532);
			if (base.ArgParams.ContainsKey(fileKey) && base.ArgParams[fileKey].ToLower().EndsWith(GetString(7532)))
			{
				calibrationFileName = base.ArgParams[fileKey].Trim();
			}
			string numberKey = GetString(14214);
			if (base.ArgParams.ContainsKey(numberKey))
			{
				numberName = base.ArgParams[numberKey].Trim();
			}
			if (!base.ArgParams.ContainsKey(GetString(6450)))
			{
				return;
			}
			int parsedArgNumber;
			// A non-numeric value leaves argNumber unchanged (0 unless set earlier).
			if (int.TryParse(base.ArgParams[GetString(6450)], out parsedArgNumber))
			{
				argNumber = parsedArgNumber;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
			string number = (string)base.Planshet.PriborNumber.GetNumber(numberName);
			int serialNumber = 0;
			// Reset first, so any early return leaves calibration marked as not loaded.
			calibrationLoaded = false;
			string mnem = (string)KaskadDllBase.GetMnem(4096);
			// When a mnemonic is available, it replaces the configured file name, with a fixed
			// string appended.
			if (mnem != null)
			{
				calibrationFileName = mnem + GetString(64164);
			}
			string text = RegPaths.ConstPath + calibrationFileName;
			// A non-numeric serial number stops here without any message.
			if (!int.TryParse(number, out serialNumber))
			{
				return;
			}
			if (!File.Exists(text))
			{
				SentTextMessage(GetString(74462), GetString(74094) + text, NotifyIconType.Error);
				return;
			}
			int result = CalcClbKoef(text, serialNumber);
			// The native call returns 0 on success; any other value is reported below together
			// with the path and serial number.
			calibrationLoaded = result == 0;
			if (calibrationLoaded)
			{
				return;
			}
			SentTextMessage(GetString(74462), GetString(74008) + text + GetString(5510) + serialNumber.ToString(), NotifyIconType.Error);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public Kaskad4SKP_RADL()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
			// These defaults stay in effect when Activate finds no matching parameters.
			calibrationFileName = GetString(74578);
			numberName = GetString(74598);
			frameBuffer = new float[1024];
		}

        /// <summary>
        /// Resolves a string by integer id; the keys, messages and defaults used in this class all
        /// come through it.
        /// </summary>
        private static string GetString(int id)
		{
			return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}
    }
}
