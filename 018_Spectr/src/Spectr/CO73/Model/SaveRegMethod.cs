/*
 * Writes the CO73RegData array stored under pars[1] to the file named by pars[0]. Each record
 * serialises itself in order into one memory buffer, which is written in a single call. Any other
 * value type returns NoData and leaves the file untouched.
 */
using System;
using System.IO;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class SaveRegMethod : BaseMethod
	{
		public override string Name => "CO73.SaveRegFile";

		public override MethodErrorCode Process(string[] pars, Action<int, int> callback)
		{
			var data = Data.GetData(pars[1]);
			if (!(data is CO73RegData[])) return MethodErrorCode.NoData;
			var cd=data as CO73RegData[];

			var ms = new MemoryStream();

			var n=cd.Length; 
			BinaryWriter bw=new BinaryWriter(ms);
			foreach (var d in cd)
			{								
				d.Save(bw);
			}

			ms.Position = 0;
			File.WriteAllBytes(pars[0], ms.ToArray());
			ms.Close();
			return MethodErrorCode.Ok;
		}
	}
}
