/*
 * Sets up a module that uses the native CalcRB library. Activate takes the module name,
 * calibration name and a modifier from the argument parameters. StartRegistring then loads
 * calibration coefficients for the module's serial number from a file under the registration
 * constants path. The two coefficients come back through pointers and are kept as tr40 and tr15,
 * along with a loaded flag.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class KaskadRB : KaskadDllBase
	{
		/// <summary>
		/// Takes the calibration file path and serial number, writes two coefficients into the
		/// floats it is given, and returns a code; zero counts as success.
		/// </summary>
		[DllImport("CalcRB.dll", CallingConvention = CallingConvention.Cdecl)]
		private unsafe static extern int CalcClbKoef(string filename, int sertnum, float* pTr40, float* pTr15);

		[DllImport("CalcRB.dll", CallingConvention = CallingConvention.Cdecl)]
		private unsafe static extern void CalcFrame(ushort* DataIn, float T40, float T15, float* OutFloat);

		public override int ToolAdress
		{
			get
			{
				return 32768;
			}
		}

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			this.ModuleName = "RB";
			this.ClsName = "Элемент 3РВ";
			base.Activate(argument, plt, cfg);
			if (base.ArgParams.ContainsKey("clsname"))
			{
				// The parameter replaces the default only when its lowercased value ends with
				// "clsname".
				if (base.ArgParams["clsname"].ToLower().EndsWith("clsname"))
				{
					this.ClsName = base.ArgParams["clsname"].Trim();
				}
			}
			if (base.ArgParams.ContainsKey("mod_h"))
			{
				int modH = 0;
				if (int.TryParse(base.ArgParams["mod_h"], out modH))
				{
					this.modValue = modH;
				}
			}
			// mod_h sets the modifier and mod_m adds to it, so mod_h=3 with mod_m=5 gives 8; a
			// value that does not parse leaves modValue unchanged.
			if (base.ArgParams.ContainsKey("mod_m"))
			{
				int modM = 0;
				if (int.TryParse(base.ArgParams["mod_m"], out modM))
				{
					this.modValue += modM;
				}
			}
			if (base.ArgParams.ContainsKey("idname"))
			{
				this.ModuleName = base.ArgParams["idname"].Trim();
			}
		}

		public override unsafe void StartRegistring()
		{
			base.StartRegistring();
			string number = this.Planshet.PriborNumber.GetNumber(base.ModuleName);
			int serialNumber = 0;
			this.koefLoaded = false;
			string text = RegPaths.ConstPath + this.ClsName;
			// A serial number that is not an integer ends the method silently, and koefLoaded
			// stays false.
			if (!int.TryParse(number, out serialNumber))
			{
				return;
			}
			if (File.Exists(text))
			{
				float koefTr40 = 0f;
				float koefTr15 = 0f;
				int resultCode = KaskadRB.CalcClbKoef(text, serialNumber, &koefTr40, &koefTr15);
				// The coefficients are copied even when the result code is nonzero; only
				// koefLoaded records success.
				this.tr40 = koefTr40;
				this.tr15 = koefTr15;
				this.koefLoaded = (resultCode == 0);
			}
			else
			{
				this.SentTextMessage(base.ModuleName, "Ошибка, файл koef.dff не найден! Путь" + text, NotifyIconType.Error);
				return;
			}
			if (!this.koefLoaded)
			{
				this.SentTextMessage(base.ModuleName, "Ошибка, файл koef.dff (" + text + "" + serialNumber.ToString(), NotifyIconType.Error);
			}
		}

		private float[] frameValues = new float[10];

		private float tr40 = 0f;

		private float tr15 = 0f;

		private int modValue = 0;

		private bool koefLoaded = false;
	}
}
