/*
 * Reassembles CO73RegData records from per-quantity arrays stored under the prefix pars[0]. It
 * pairs near (index 0) and far (index 1) energy and time spectra with the registers for each
 * record, then stores the record array under pars[1].
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class FromInternalRegMethod : BaseMethod
	{
		public override string Name => "CO73.TransformToRegData";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{					
			// pars[2] is the record count, and every source array must hold at least that many
			// entries. A missing key, or a value of another type, gives a null array and an
			// exception inside the loop.
			var n= uint.Parse(pars[2]);
			CO73RegData[] co73RegData=new CO73RegData[n];

			// Registers are read from a fixed key, not from the pars[0] prefix.
			var regs=Data.GetData("CO73.RegistrationSrc.Registers") as RegistersCO73[];
			var e00 = Data.GetData(pars[0]+".Near.Energy0") as SpecData[];
			var e01 = Data.GetData(pars[0]+".Near.Energy1") as SpecData[];
			var e02 = Data.GetData(pars[0]+".Near.Energy2") as SpecData[];
			var e03 = Data.GetData(pars[0]+".Near.Energy3") as SpecData[];
			var e10 = Data.GetData(pars[0]+".Far.Energy0") as SpecData[];
			var e11 = Data.GetData(pars[0]+".Far.Energy1") as SpecData[];
			var e12 = Data.GetData(pars[0]+".Far.Energy2") as SpecData[];
			var e13 = Data.GetData(pars[0]+".Far.Energy3") as SpecData[];
			var t0 = Data.GetData(pars[0]+".Near.Time") as SpecData[];
			var t1 = Data.GetData(pars[0]+".Far.Time") as SpecData[];

			for (int i = 0; i <n ; i++)
			{
				CO73RegData tmp=new CO73RegData();
				tmp.regs=regs[i];
				tmp.SetE(0, 0,e00[i]);
				tmp.SetE(0, 1,e01[i]);
				tmp.SetE(0, 2,e02[i]);
				tmp.SetE(0, 3,e03[i]);
				tmp.SetE(1, 0,e10[i]);
				tmp.SetE(1, 1,e11[i]);
				tmp.SetE(1, 2,e12[i]);
				tmp.SetE(1, 3,e13[i]);
				tmp.SetTime(0,t0[i]);
				tmp.SetTime(1,t1[i]);

				co73RegData[i]=tmp;
			}
				
			Data.SetData(pars[1],co73RegData);
				
			return MethodErrorCode.Ok;
		}
	}
}
