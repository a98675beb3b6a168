/*
 * A BasePlugin subclass with five per-index channel calculators, a static float helper taking an
 * offset and a buffer, and overrides that receive register data, calculated channels and frames;
 * it keeps a double m_time and thirteen float values as instance state.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Tverca : BasePlugin
	{
		/// <summary>
		/// Each of the five channel calculators returns 0.0 for any index, as written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CalcChannel1(int index)
		{
			return 0.0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CalcChannel2(int index)
		{
			return 0.0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CalcChannel3(int index)
		{
			return 0.0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CalcChannel4(int index)
		{
			return 0.0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double CalcChannel5(int index)
		{
			return 0.0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadFirstConstants(byte[] m_pchAnswerFromCommServer)
		{
		}

		/// <summary>
		/// Returns 0.0f whatever the offset or buffer, so no bounds are checked here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static float ReadFloat(int offset, object buffer)
		{
			return 0.0f;
		}

		/// <summary>
		/// Returns null, so anything showing this help text has to accept a null string.
		/// </summary>
		public override string HelpString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessWords(ushort[] words)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OLD_OnFrameReceived(PluginParams prm)
		{
		}

		/// <summary>
		/// Held as a double, while the thirteen values below are floats.
		/// </summary>
		private double m_time;

		private float m_value1;

		private float m_value2;

		private float m_value3;

		private float m_value4;

		private float m_value5;

		private float m_value6;

		private float m_value7;

		private float m_value8;

		private float m_value9;

		private float m_value10;

		private float m_value11;

		private float m_value12;

		private float m_value13;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Tverca()
		{
		}
	}
}
