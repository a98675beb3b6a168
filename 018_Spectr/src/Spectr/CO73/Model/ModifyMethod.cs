/*
 * Runs a stored modifier over a stored data set. Process wraps the value under pars[1] in the
 * iterator matching its type. ProcessFilter then fetches the modifier under pars[3], runs it, and
 * stores the raw result under pars[2]. An unknown data type or a missing modifier gives NoData.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class ModifyMethod : BaseMethod
	{
		/// <summary>
		/// ProcessFilter overwrites this from the data store on every call, so a modifier passed to
		/// the constructor is not the one that runs.
		/// </summary>
		public IModifier Modifier { get; set; }

		public ModifyMethod()
		{
		}

		public ModifyMethod(IModifier mod) : this()
		{
			Modifier = mod;
		}

		public override string Name => "Modify";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{
			var data = Data.GetData(pars[1]);
			if (data is double[][])
			{
				return ProcessFilter(new IProcessIterator[]{new DoubleIterator(data as double[][])}, pars, callback);
			}

			if (data is SpecData[])
			{
				return ProcessFilter(new IProcessIterator[]{new SpecPointIterator(data as SpecData[])}, pars, callback);
			}
			if (data is VCurveData)
			{
				return ProcessFilter(new IProcessIterator[]{new CurveIterator(data as VCurveData)}, pars, callback);
			}
			if (data is CurveData)
			{
				return ProcessFilter(new IProcessIterator[]{new CurveIterator(data as CurveData)}, pars, callback);
			}
					
			return MethodErrorCode.NoData;
		}
		protected virtual MethodErrorCode ProcessFilter(IProcessIterator[] data, string[] pars, Action<int, int> callback)
		{
			Modifier = Data.GetData(pars[3]) as IModifier;
			if (Modifier != null)
			{
				// The previous result is freed before the run, so a null result leaves pars[2]
				// empty.
				Data.FreeData(pars[2]);
				var res = Modifier.Modify(data, callback);
				if (res == null)
				{
					return MethodErrorCode.NoData;
				}
				// With Fir2D, the stored array is still being filled by thread-pool work items
				// when this returns.
				Data.SetData(pars[2], res.GetRawData);
				return MethodErrorCode.Ok;
			}
			return MethodErrorCode.NoData;
		}
	}
}
