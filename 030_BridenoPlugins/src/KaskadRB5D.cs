/*
 * Sets up the module for the CalcRB5D library, following the same Activate and StartRegistring
 * steps as the RB module. Its calibration call takes only the file path and serial number, so no
 * coefficients are stored here, only a loaded flag. The constructor sets six channel suffixes and
 * a default modifier.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class KaskadRB5D : KaskadDllBase
	{
		[DllImport("CalcRB5D.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CalcClbKoef(string filename, int sertnum);

		[DllImport("CalcRB5D.dll", CallingConvention = CallingConvention.Cdecl)]
		private unsafe static extern void CalcFrame(ushort* DataIn, float* OutFloat);

		public override int ToolAdress
		{
			get
			{
				return 32768;
			}
		}

		public KaskadRB5D()
		{
			this.channelSuffixes = new string[]
			{
				"_dts",
				"_7C09",
				"_7C10",
				"_7C11",
				"_op",
				"_clb"
			};
			// The constructor runs after the field initializers, so the default is 9549 rather
			// than 0; in Activate, only a mod_h value that parses replaces it.
			this.modValue = 9549;
		}

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			// ClsName is set after base.Activate here, so the default applies whatever the base
			// class does with it.
			this.ClsName = "Элемент 3РВ";
			if (base.ArgParams.ContainsKey("clsname"))
			{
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
			if (base.ArgParams.ContainsKey("idname"))
			{
				this.ModuleName = base.ArgParams["idname"].Trim();
			}
		}

		public override void StartRegistring()
		{
			base.StartRegistring();
			string number = this.Planshet.PriborNumber.GetNumber(this.ModuleName);
			int serialNumber = 0;
			this.koefLoaded = false;
			string text = RegPaths.ConstPath + this.ClsName;
			if (!int.TryParse(number, out serialNumber))
			{
				return;
			}
			if (File.Exists(text))
			{
				// A zero result marks the calibration as loaded; any other code leads to the error
				// message below.
				int resultCode = KaskadRB5D.CalcClbKoef(text, serialNumber);
				this.koefLoaded = (resultCode == 0);
			}
			else
			{
				this.SentTextMessage(this.ModuleName, "Ошибка, файл koef.dff не найден! Путь" + text, NotifyIconType.Error);
				return;
			}
			if (!this.koefLoaded)
			{
				this.SentTextMessage(base.ModuleName, "Ошибка, файл koef.dff (" + text + "" + serialNumber.ToString(), NotifyIconType.Error);
			}
		}

		private int modValue = 0;

		private bool koefLoaded = false;

		private string[] channelSuffixes;
	}
}
