/*
 * Splits an array of CO73RegData records into parallel per-quantity arrays under keys built from
 * the prefix pars[2], then frees the source under pars[1]. It stores the same quantities as the
 * binary variant, plus Far.Time_norm: the far time spectrum divided bin by bin by the near one.
 * Before dividing, both spectra have their background removed, and the ratio is normalised to bin
 * 11. Any value other than a CO73RegData array returns NoData.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class ToInternalRegMethod : BaseMethod
	{
		public override string Name => "CO73.TransformRegData";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{
			var data = Data.GetData(pars[1]);
			if (!(data is CO73RegData[])) return MethodErrorCode.NoData;
			var cd=data as CO73RegData[];
			Data.SetData(pars[2] + ".Depth", GetDepth(cd));
			Data.SetData(pars[2] + ".Counter", GetCounter(cd));
			Data.SetData(pars[2] + ".Registers", GetRegisters(cd));
			Data.SetData(pars[2] + ".Near.Time", GetTime(cd,0));
			Data.SetData(pars[2] + ".Near.Energy0", GetE(cd, 0, 0));
			Data.SetData(pars[2] + ".Near.Energy1", GetE(cd, 0, 1));
			Data.SetData(pars[2] + ".Near.Energy2", GetE(cd, 0, 2));
			Data.SetData(pars[2] + ".Near.Energy3", GetE(cd, 0, 3));
			Data.SetData(pars[2] + ".Far.Time", GetTime(cd, 1));
			Data.SetData(pars[2] + ".Far.Time_norm", GetTimeN(cd, 0,1));
			Data.SetData(pars[2] + ".Far.Energy0", GetE(cd, 1, 0));
			Data.SetData(pars[2] + ".Far.Energy1", GetE(cd, 1, 1));
			Data.SetData(pars[2] + ".Far.Energy2", GetE(cd, 1, 2));
			Data.SetData(pars[2] + ".Far.Energy3", GetE(cd, 1, 3));
			Data.SetData(pars[2] + ".Gk", GetGk(cd));

			Data.FreeData(pars[1]);
			return MethodErrorCode.Ok;
		}

		private object GetTime(CO73RegData[] co73RegData, int spec)
		{
			int n = co73RegData.Length;
			var res = new TimeData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73RegData[i].GetTime(spec);
			return res;
		}

		private object GetTimeN(CO73RegData[] co73RegData, int spec0, int spec1)
		{
			int n = co73RegData.Length;
			var res = new TimeData[n];
			for (int i = 0; i < n; i++)
			{
				var tmp = co73RegData[i].GetTime(spec0);
				var tmp2 = co73RegData[i].GetTime(spec1);
				double w = 0;
				double w2 = 0;
				// The background for each spectrum is the mean of its last ten bins. It is
				// subtracted from every bin, with negatives clamped to 0. Spectra need at least 12
				// bins, since bin 11 is read below.
				for (int t=1; t < 11; t++)
				{
					w += tmp.Data[tmp.Length - t];
					w2 += tmp2.Data[tmp2.Length - t];
				}
				w/= 10;
				w2/= 10;
				for (int t = 0; t < tmp.Length; t++)
				{
					tmp.Data[t]-=w;
					tmp2.Data[t]-=w2;
					if(tmp.Data[t]<0)tmp.Data[t] = 0;
					if(tmp2.Data[t]<0)tmp2.Data[t] = 0;
				}
				// Bins 0 to 10 are zeroed, so they fail the >100 test below and come out as 10000.
				for(int t=0;t<11;t++)
				{
					tmp.Data[t] = 0;
					tmp2.Data[t] = 0;
				}

				// If bin 11 of spec1 is zero after background removal, k is unusable and every bin is set to 1.
				var k = tmp.Data[11] / tmp2.Data[11];
				var td = co73RegData[i].GetTime(spec0);
				for (int t = 0; t < tmp.Length; t++)
				{
					// Where both background-free values exceed 100, the bin gets the far/near
					// ratio times k, which makes bin 11 itself come out as 1 when it passes. That
					// value is then scaled by 10000. For example, bin-11 values of 500 near and
					// 250 far give k = 2, so a bin with 400 near and 150 far gives 150·2/400 =
					// 0.75, stored as 7500.
					if (tmp2.Data[11] > 0 && tmp.Data[t] > 100 && tmp2.Data[t] > 100) td.Data[t] = tmp2.Data[t]*k / tmp.Data[t];
					else td.Data[t] = 1;
					td.Data[t] *= 10000;
				}			
				res[i] = td;
			}
			return res;
		}

		private object GetE(CO73RegData[] co73RegData, int spec, int specidx)
		{
			int n = co73RegData.Length;
			var res = new SpecData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73RegData[i].GetE(spec, specidx);
			return res;
		}
		private object GetGk(CO73RegData[] co73RegData)
		{
			int n = co73RegData.Length;
			var res = new SpecData[n];
			for (int i = 0; i < n; i++)
				res[i] = co73RegData[i].GetGk();
			return res;
		}


		private object GetRegisters(CO73RegData[] co73RegData)
		{
			int n=co73RegData.Length;
			var res=new RegistersCO73[n];
			for (int i = 0; i < n; i++) res[i]=co73RegData[i].regs;
			return res;
		}
		private object GetDepth(CO73RegData[] co73RegData)
		{
			int n=co73RegData.Length;
			var res=new double[n];
			// Depth is divided by 100, so a register value of 12345 becomes 123.45.
			for (int i = 0; i < n; i++) res[i]=co73RegData[i].regs.Depth/100.0;
			return res;
		}
		private object GetCounter(CO73RegData[] co73RegData)
		{
			int n=co73RegData.Length;
			var res=new uint[n];
			for (int i = 0; i < n; i++) res[i]=co73RegData[i].regs.Counter;
			return res;
		}
	}
}
