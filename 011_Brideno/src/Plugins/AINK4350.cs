/*
 * Subclasses BasePlugin to receive the host's recording lifecycle calls (start of registering,
 * start of a record, writing an interval, stop) and its callbacks for raw, calculated and step
 * data. Its fields hold per-plugin state: a header object, a file name, flags, two double values,
 * two 60-entry ushort buffers with index markers, an encoding, a dictionary of byte arrays and a
 * counter. The protected members and the virtual FilePrefix are what a derived plugin can reach or
 * override.
 */
using Brideno.DevicePlugin;
using Brideno.G2Common.Ionosphere;
using Brideno.Registration;
using Brideno.Utils;
using GarteDex;
using ICSharpCode.SharpZipLib.Tar;
using IGN43Lib;
using TalleTro.Control.UControls;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using ThreeDPartFrm;

namespace Brideno.Plugins
{
	public class AINK4350 : BasePlugin
	{
		private AINK4350Header header;

		private string fileName;

		protected bool Recording;

		private bool first;

		private double timeOfIteration;

		private double startTime;

		/// <summary>
		/// Size matches the length of Z1 and Z2, but those arrays are allocated with the literal
		/// 60, so changing Size alone leaves both buffers at 60 entries.
		/// </summary>
		protected const int Size = 60;

		protected ushort[] Z1 = new ushort[60];

		protected ushort[] Z2 = new ushort[60];

		protected ushort GenNum;

		protected ushort Sync;

		private ushort z1;

		private ushort z2;

		private int nBegin;

		private int nEnd;

		private int nOld;

		private Encoding encoding;

		private Dictionary<int, byte[]> dic;

		private byte[] buff;

		private int printCouter;

		/// <summary>
		/// NoInlining, which every member here carries, makes each method its own call frame so the
		/// JIT never inlines it into callers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRecord()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRecord()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetControl(object param)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double getAt(ushort[] z, int n)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
		}

		/// <summary>
		/// Protected and virtual, so a derived plugin can supply its own prefix; this base getter
		/// returns null.
		/// </summary>
		protected virtual string FilePrefix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] getBytes(string str)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte get4Bits(int val)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] get2Bytes(string str, int n)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] getHeader()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SkDataReceived(OneStepRecord data)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AINK4350()
		{
		}
	}
}
