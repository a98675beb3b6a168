/*
 * Works like ModifyMethod, but passes two iterators to the modifier: the data under pars[1] and
 * the data under pars[4], with the second wrapped as the same type as the first. Fir2D filters
 * only the first of the two.
 */
using System;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class Modify2Method : ModifyMethod
	{
		public override string Name => "Modify2";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{
			var data = Data.GetData(pars[1]);
			var data2= Data.GetData(pars[4]);
			if (data is double[][])
			{
				return ProcessFilter(new IProcessIterator[]{new DoubleIterator(data as double[][]),new DoubleIterator(data2 as double[][])}, pars, callback);
			}

			if (data is SpecData[])
			{
				return ProcessFilter(new IProcessIterator[]{new SpecPointIterator(data as SpecData[]),new SpecPointIterator(data2 as SpecData[])}, pars, callback);
			}
					
			return MethodErrorCode.NoData;
		}
	}
}
