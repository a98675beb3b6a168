/*
 * Plugin whose registration and ChannelsCalculated hooks do nothing; DataShift and Div are virtual
 * and return 0, so subclasses such as PRK4203_2015 can override them.
 */
#pragma warning disable 0169
using System.Runtime.InteropServices;
using Brideno.Common;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class MI3803 : BasePlugin
	{
        public override void StartRegistring()
        {
		}

        /// <summary>
        /// ConstLoad marshals its string argument as ANSI, using the stdcall convention.
        /// </summary>
        [DllImport("mi3803_std.dll", EntryPoint = "ConstLoad_mi3803", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		private static extern bool ConstLoad(string p0);

		public virtual int DataShift
		{
			get
			{
				return 0;
			}
		}

		public virtual int Div
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Native stdcall entry in mi3803_std.dll that takes two int pointers, so any caller needs
		/// an unsafe context and pinned or stack memory.
		/// </summary>
		[DllImport("mi3803_std.dll", EntryPoint = "FullCalc_mi3803", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe void FullCalc(int* p0, int* p1);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MI3803()
		{
		}
	}
}
