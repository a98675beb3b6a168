/*
 * Loads a calibration table through a native library and converts each incoming data packet into
 * angles. StartRegistring reads the template number and options from its arguments, finds the
 * table file from a stored instrument number or a file dialog, and loads it. RegDataReceived
 * copies twelve raw values and calls Inclin, which fills angles. Template 3 selects IonDll30.dll
 * in both places, and any other value selects IonDll.dll.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno
{
	public class IonPlugin : BasePlugin
	{
		[DllImport("IonDll30.dll", EntryPoint = "LoadTarTable", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern bool LoadTarTable([MarshalAs(UnmanagedType.AnsiBStr)] string filename, int nOpor);
		[DllImport("IonDll30.dll", EntryPoint = "Inclin", CallingConvention = CallingConvention.Cdecl)]
		extern static unsafe bool Inclin(ushort* x, double* ret);

		[DllImport("IonDll.dll", EntryPoint = "LoadTarTable", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern bool LoadTarTable2([MarshalAs(UnmanagedType.AnsiBStr)] string filename, int nOpor);
		[DllImport("IonDll.dll", EntryPoint = "Inclin", CallingConvention = CallingConvention.Cdecl)]
		extern static unsafe bool Inclin2(ushort* x, double* ret);


		[System.Runtime.InteropServices.DllImport("msvcr70.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int _controlfp(int value, uint mask);
		/// <summary>
		/// This is static, so the last value parsed by any instance picks the library for all
		/// instances.
		/// </summary>
		static int idShablon=0;
		public override void StartRegistring()
		{
			if (Argument != null && Argument.Length > 0)
				int.TryParse(Argument, out idShablon);
			if (ArgParams.ContainsKey("arg"))
			{
				int value;
				if (int.TryParse(ArgParams["arg"], out value))
					paramValue = value;
			}
			int s = 0;
			if (ArgParams.ContainsKey("s"))
			{
				if (int.TryParse(ArgParams["s"], out s))
					idShablon = s;
			}
			int dz = 0;
			if (ArgParams.ContainsKey("dz"))
			{
				if (int.TryParse(ArgParams["dz"], out dz))
					useDz = dz == 1;
			}
			string method = idShablon.ToString();
			string sub = method;
			// Template 1 keeps the folder and number key tarir1 but names the file plain tarir,
			// while template 2 uses tarir2 throughout.
			if (idShablon == 1)
			{
				method = "";
				sub = idShablon.ToString();
			}
			string prPath = RegPaths.ConstPath + "tarir" + sub + @"\";
			string nom = Planshet.PriborNumber.GetNumber("tarir" + sub);
			string fn = "";
			// Without a stored number the user picks the file, and cancelling leaves fn empty, so
			// the existence check returns.
			if (nom.Length > 0 && nom.Trim() != "")
			{
				fn = prPath + nom + @"\tarir" + method;
			}
			else
			{
				OpenFileDialog fd = new OpenFileDialog();
				fd.InitialDirectory = prPath;
				fd.Filter = "таринг" + method + " |tarir" + method;
				if (fd.ShowDialog() == DialogResult.OK)
					fn = fd.FileName;
			}
			if (!File.Exists(fn))
				return;
			string fileName = fn;
			// Reads the floating-point control word so it can be restored after the native call.
			int op = _controlfp(0,0);
			if (idShablon==3)
				tableLoaded = LoadTarTable(fileName, idShablon);
			else
				tableLoaded = LoadTarTable2(fileName, idShablon);
			_controlfp(op, uint.MaxValue);
			if (tableLoaded)
				return;
			MessageBox.Show("Ошибка загрузки таринга. Определение углов невозможно","Ошибка");

		}

		int paramValue = 0;
		ushort[] rawData = new ushort[12];
		static bool tableLoaded = false;
		double[] angles=new double[5];
		bool useDz = false;



		public override unsafe void RegDataReceived(RegData rd)
		{
			base.RegDataReceived(rd);
			// Copies DataB elements 0, 2, ..., 22, so DataB needs at least 23 entries.
			for (int i=0; i<12;++i)
				rawData[i]=rd.DataB[i*2];
			// The arrays are pinned so Inclin can read the raw values and write into angles.
			fixed (ushort* u = rawData)
			fixed (double* n = angles)
			{
				int op = _controlfp(0, 0);
				if (idShablon==3)
				Inclin(u, n);
				else
					Inclin2(u, n);
				_controlfp(op, uint.MaxValue);
			}
		}
		public override void ChannelsCalculated(RegistredData rd, RegData rdata)
		{
			base.ChannelsCalculated(rd, rdata);
		}

	}
}
