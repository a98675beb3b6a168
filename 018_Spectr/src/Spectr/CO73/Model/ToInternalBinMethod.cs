/*
 * Splits an array of CO73BinData records into parallel per-quantity arrays, one entry per record.
 * These are stored under keys built from the prefix pars[2]: depth, counter, registers, near and
 * far time, four near and four far energy spectra, and Gk. The source under pars[1] is freed after
 * everything is stored. Any value other than a CO73BinData array returns NoData and leaves the
 * store unchanged.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class ToInternalBinMethod : BaseMethod
	{
		public override string Name => "CO73.TransformBinData";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{
			var data = Data.GetData(pars[1]);
			if (!(data is CO73BinData[])) return MethodErrorCode.NoData;
			var cd=data as CO73BinData[];
			Data.SetData(pars[2] + ".Depth", GetDepth(cd));
			Data.SetData(pars[2] + ".Counter", GetCounter(cd));
			Data.SetData(pars[2] + ".Registers", GetRegisters(cd));
			// Spectrum index 0 is stored under Near and 1 under Far; the energy index 0 to 3
			// selects Energy0 to Energy3.
			Data.SetData(pars[2] + ".Near.Time", GetTime(cd,0));
			Data.SetData(pars[2] + ".Near.Energy0", GetE(cd, 0, 0));
			Data.SetData(pars[2] + ".Near.Energy1", GetE(cd, 0, 1));
			Data.SetData(pars[2] + ".Near.Energy2", GetE(cd, 0, 2));
			Data.SetData(pars[2] + ".Near.Energy3", GetE(cd, 0, 3));
			Data.SetData(pars[2] + ".Far.Time", GetTime(cd, 1));
			Data.SetData(pars[2] + ".Far.Energy0", GetE(cd, 1, 0));
			Data.SetData(pars[2] + ".Far.Energy1", GetE(cd, 1, 1));
			Data.SetData(pars[2] + ".Far.Energy2", GetE(cd, 1, 2));
			Data.SetData(pars[2] + ".Far.Energy3", GetE(cd, 1, 3));
			Data.SetData(pars[2] + ".Gk", GetGk(cd));

			Data.FreeData(pars[1]);
			return MethodErrorCode.Ok;
		}

		private object GetTime(CO73BinData[] co73BinData, int spec)
		{
			int n = co73BinData.Length;
			var res = new TimeData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73BinData[i].GetTime(spec);
			return res;
		}

		private object GetE(CO73BinData[] co73BinData, int spec, int specidx)
		{
			int n = co73BinData.Length;
			var res = new SpecData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73BinData[i].GetE(spec, specidx);
			return res;
		}
		private object GetGk(CO73BinData[] co73BinData)
		{
			int n = co73BinData.Length;
			var res = new SpecData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73BinData[i].GetGk();
			return res;
		}


		private object GetRegisters(CO73BinData[] co73BinData)
		{
			int n=co73BinData.Length;
			var res=new BinRegistersCO73[n];
			for (int i = 0; i < n; i++) res[i]=co73BinData[i].regs;
			return res;
		}
		private object GetDepth(CO73BinData[] co73BinData)
		{
			int n=co73BinData.Length;
			var res=new double[n];
			// Depth is divided by 100, so a register value of 12345 becomes 123.45.
			for (int i = 0; i < n; i++) res[i]=co73BinData[i].regs.Depth/100.0;
			return res;
		}
		private object GetCounter(CO73BinData[] co73BinData)
		{
			int n=co73BinData.Length;
			var res=new uint[n];
			for (int i = 0; i < n; i++) res[i]=co73BinData[i].regs.Counter;
			return res;
		}
	}
}
