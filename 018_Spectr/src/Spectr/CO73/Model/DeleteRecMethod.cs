/*
 * Deletes one record, chosen by zero-based index, from every per-record array the data store holds
 * under a Co73Names group and field key, once the user confirms in a dialog. Each array type goes
 * to its own Del overload, and the shortened result replaces the stored value.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Spectr.Model;

namespace Spectr.CO73.Model
{
	public class DeleteRecMethod: ModifyMethod
	{
		public override string Name => "DelRec";

		public override MethodErrorCode Process(string[] pars, Action<int,int> callback)
		{
			int idx=int.Parse(pars[0]);
			// The dialog shows idx+1, so pars[0] = "0" asks about set 1. Cancel returns UserAbort
			// and changes nothing.
			if (MessageBox.Show($"Удалить набор данных {idx+1}?", "Внимание!", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) 
				return MethodErrorCode.UserAbort;
			foreach (var g in Co73Names.Groups)
				foreach (var p in Co73Names.Fields)
				{
					object tmp=null;
					var dt=Data.GetData(g+p);
					if (dt == null) continue;
					if(dt is double[])tmp=Del(dt as double[],idx);
					if(dt is double[][])tmp=Del(dt as double[][],idx);
					if(dt is SpecData[])tmp=Del(dt as SpecData[],idx);
					if(dt is RegistersCO73[])tmp=Del(dt as RegistersCO73[],idx);
					// A value of any other type leaves tmp null and stays as stored.
					if (tmp != null) Data.SetData(g+p,tmp);
				}
			return MethodErrorCode.Ok;
		}

		public RegistersCO73[] Del(RegistersCO73[] v, int idx)
		{
			var n = v.Length;
			// An index at or past the end returns the array unchanged. For example, [a,b,c,d] with
			// idx 1 is shifted in place to [a,c,d,d], and Take(3) then returns the new array
			// [a,c,d]. The input array itself is altered.
			if (n <= idx) return v;
			n--;
			for (int i = idx; i < n; i++) v[i] = v[i + 1];
			return v.Take(n).ToArray();
		}
		public double[] Del(double[] v, int idx)
		{
			var n = v.Length;
			if (n <= idx) return v;
			n--;
			for (int i = idx; i < n; i++) v[i] = v[i+1];
			return v.Take(n).ToArray();
		}
		public double[][] Del(double[][] v, int idx)
		{
			var n = v.Length;
			if (n <= idx) return v;
			n--;
			for (int i = idx; i < n; i++) v[i] = v[i+1];
			return v.Take(n).ToArray();
		}
		public SpecData[] Del(SpecData[] v, int idx)
		{
			var n = v.Length;
			if (n <= idx) return v;
			n--;
			for (int i = idx; i < n; i++) v[i] = v[i+1];
			return v.Take(n).ToArray();
		}
	}
}
