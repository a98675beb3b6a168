using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Brideno
{
	//ссылка на dll нужна
	//чтобы  загрузить dll
	//наследники от MarshalByRefObject
	//должны быть с новым доменом
	public class RemotingDllLoader : MarshalByRefObject
    {
        /// <summary>
        /// Static field, so every instance created in the same domain shares one loaded library
        /// rather than each holding its own.
        /// </summary>
        static private IKarotazhNewInterface KarotazhLoadedLib;

		/// <summary>
		/// NoInlining keeps each call a real call, which a proxy to an object in another domain
		/// needs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TEST(ref UInt16[] d)
        {

        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadDll(String dll)
        {

		}

		/// <summary>
		/// The ref arrays come back filled by the call, so the caller passes them in and reads them
		/// afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SendCommandToDll(int cmdTypeInt, int[] dataParamsBytes, int Depth_CM, string DeviceName, string StrParametr, int TypeLib, 
            ref int[] dataA, ref int[] dataB, ref int[] dataC, ref float[] dataCalc)
        {
    
        }

    }

	// Interface of the legacy algorithm libraries that LoadDll loads; no member of it is called here.
	public interface IKarotazhNewInterface
	{
	}
}
