using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class AKS_SpecClbInfo
	{
string str;
		int _size;
		/// <summary>
		/// NoInlining keeps the JIT from inlining these members, so each call stays a real call in
		/// stack traces and profiling.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AKS_SpecClbInfo(string name, int size)
		{
		}
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(string);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}
		public int Size
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return default(int);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}
	}
}
