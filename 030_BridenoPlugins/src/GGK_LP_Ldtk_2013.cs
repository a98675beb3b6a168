/*
 * Provides a plugin that binds to native calculation libraries and turns argument parameters into
 * settings, plus a small plugin that supplies a side-panel control. Activate reads the argument
 * dictionary, setting the mnemonic and integer settings; each keeps its default when its key is
 * missing or its value is not an integer. Each received step record gets an LT channel holding the
 * seconds since the previous record. Each calculation pass copies every entry of the result
 * dictionary into the record's channels. The control made by GetControl is kept in a static field,
 * so all instances share the latest one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using System.Runtime.InteropServices;
using Brideno.Plugins.KaskadAsmUviversal;
using static System.String;
using static Brideno.Utils;

namespace Brideno.Plugins
{
	public class GGK_LP_Ldtk : KaskadDllBase
	{
		/// <summary>
		/// Defaults that Activate replaces when TDAY and TSTOP parse as integers.
		/// </summary>
		int K487 = 16000;
		int S487 = 15000;

		float[] Fs532 = new float[21];
		float[] SE532 = new float[512];
		float[] LE532 = new float[512];
		float[] dg532 = new float[17];
		float[] DD532 = new float[512];
		ushort[] dA532 = new ushort[5];

		bool flag;
		DateTime createTime = DateTime.Now;
		int counter;

		/// <summary>
		/// Native Cdecl entry points take raw pointers, so callers must pin their arrays, for
		/// example with fixed, for the whole call.
		/// </summary>
		[DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
		unsafe static extern int PreparationCalibrationDataLdtFromClbFile(int numberPlt, string cfgFile, int numberRZK,
			float* cableParam, float* baseLine, float* borderLine2);

		[DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
		unsafe static extern int CalculationFrameLdt(int numberPlt, ushort* simple, float celer, float* resultCable,
			float* resultDelCalcCable, float* cableParam, float* baseLine, ushort* command);

		[DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
		unsafe static extern void ReturnCommandToTool(int numberPlt, float azimut, float azimutNoMagnetizm,
			float* builtIn, ushort* config);

		/// <summary>
		/// Binds the same ReturnCommandToTool entry point from a second library under a different
		/// managed name.
		/// </summary>
		[DllImport("CalcLdt_2013.dll", EntryPoint = "ReturnCommandToTool", CallingConvention = CallingConvention.Cdecl)]
		unsafe static extern void ReturnCommandToTool2013(int numberPlt, float azimut, float azimutNoMagnetizm,
			float* builtIn, ushort* config);

		public override int ToolAdress => 10240;

		enum DataIsLdt
		{
			SLDT, CLDT, STLD, RLDL, RSDL, ITDL, RLIT, TLIT, RDEN,
			TDEN, PEF, RHOB, ESLD, RDLI, RDLC, DCAL, TEML
		}

		enum FloatTypeData
		{
			ALDD, LLDD, SLDD, MTRS, DVCS
		}

		Dictionary<string, double> dicLDT = new Dictionary<string, double>();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		ushort[] lddWrData = new ushort[512];
		int numMSRS = 0;
		bool tkm2000 = false;

		DateTime beginTime = DateTime.Now;

		/// <summary>
		/// Writes every key and value of dicLDT into the record's channels, so a key already
		/// present in the dictionary sets a channel of that name on each pass.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			foreach (var key in dicLDT.Keys)
				Utils.Set(data.Chanels, key, dicLDT[key]);
		}

		/// <summary>
		/// Static, so it is shared by every plugin instance and replaced on each GetControl call.
		/// </summary>
		static KaskadAsmUviversal.Kaskad_GGK_LP_Control ctrl;
		float FirstFs532() => Fs532[0];

		/// <summary>
		/// Returns the trimmed SZ argument, or an empty string when the key is absent.
		/// </summary>
		public string ModuleName => base.ArgParams.ContainsKey("SZ") ? Convert.ToString(base.ArgParams["SZ"]).Trim() : "";

		/// <summary>
		/// Does nothing when no active plugin is set.
		/// </summary>
		public static void SendCmd(ushort cmd)
		{
			if (KaskadAsmUniversal.ActivePlugin != null)
				KaskadAsmUniversal.ActivePlugin.SendAsmToVulcan(cmd);
		}

		public override object GetControl(object param)
		{
			ctrl = new KaskadAsmUviversal.Kaskad_GGK_LP_Control();

			return ctrl;
		}

		int daystep = 0;
		int toolParam = 0;
		/// <summary>
		/// Clears the write buffer, then sets LT to the time since the previous record; records at
		/// 10.0 s and 12.5 s give LT = 2.5. The first record measures from object creation.
		/// </summary>
		public override void SkDataReceived(OneStepRecord data)
		{
			for (int i = 0; i < lddWrData.Length; i++)
				lddWrData[i] = 0;

			Utils.Set(data.Chanels, "LT", (data.Time - beginTime).TotalSeconds);

			// Must come after LT is set, or every record after the first would get zero.
			beginTime = data.Time;
		}

		int DetCmd(string com)
		{
			// Trims and upper-cases the command before matching; any input that matches no case
			// returns 0.
			string cmd = Convert.ToString(com.Trim()).Trim().ToUpper();
			if (cmd == null)
				return 0;

			switch (cmd.Length)
			{
				case 4:
					char d4 = cmd[3];

					if (d4 == 'D')
					{
						if (cmd == "@10112;ID;1078")
							return 1;
					}
					else if (d4 == 'E')
					{
						if (cmd == "@10112;IE;107A")
							return 2;
					}
					else if (d4 == 'F')
					{
						if (cmd == "@10112;IF;1086")
							return 3;
					}
					else if (d4 == 'G')
					{
						if (cmd == "@10112;IG;1084")
							return 4;
					}
					else if (d4 == 'H')
					{
						if (cmd == "@10112;IH;1086")
							return 5;
					}
					else if (d4 == 'I')
					{
						if (cmd == "@10112;II;1084")
							return 6;
					}
					else if (d4 == 'K')
					{
						if (cmd == "@10112;IJ;1086")
							return 7;
					}
					else if (d4 == 'L')
					{
						if (cmd == "@10112;IL;107C")
							return 8;
					}
					else if (d4 == 'M')
					{
						if (cmd == "@10112;IM;1080")
							return 9;
					}
					else if (d4 == 'N')
					{
						if (cmd == "@10112;IN;1082")
							return 10;
					}
					break;
			}

			return 0;
		}

		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			// Set before base.Activate so the default mnemonic applies unless a MNEM argument
			// overrides it below.
			Mnem = @"LDT";

			base.Activate(argument, plt, cfg);

			int po = 0;
			// TryParse writes 0 to po on failure, but numMSRS changes only when parsing succeeds.
			if (base.ArgParams.ContainsKey("PO") && int.TryParse(base.ArgParams["PO"], out po))
				numMSRS = po;

			int ds = 0;
			if (base.ArgParams.ContainsKey("DST") && int.TryParse(base.ArgParams["DST"], out ds))
				daystep = ds;

			int prm = 0;
			if (base.ArgParams.ContainsKey("PRM") && int.TryParse(base.ArgParams["PRM"], out prm))
				toolParam = prm;

			if (base.ArgParams.ContainsKey("MNEM"))
				Mnem = base.ArgParams["MNEM"].Trim();

			int d = 0;
			if (base.ArgParams.ContainsKey("TDAY") && int.TryParse(base.ArgParams["TDAY"], out d))
				K487 = d;

			int sc = 15000;
			if (base.ArgParams.ContainsKey("TSTOP") && int.TryParse(base.ArgParams["TSTOP"], out sc))
				S487 = sc;

			int param = 0;
			// tkm2000 becomes true only for ARGPARAM exactly 1; any other integer sets it false.
			if (base.ArgParams.ContainsKey("ARGPARAM") && int.TryParse(base.ArgParams["ARGPARAM"], out param))
				tkm2000 = param == 1;
		}
	}
	public class IonAsmUniversal : IonPlugin
	{
		/// <summary>
		/// Returns a new control instance on each call.
		/// </summary>
		public override object GetSidePanelControl()
		{
			return new IonAsmUniversalControl();
		}
	}
}
