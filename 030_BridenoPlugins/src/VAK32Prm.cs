/*
 * Holds the settings shared by all VAK32 modes plus one VAK32ModePrm per mode, and builds the
 * packet for a chosen mode. ToArray copies the shared values and the caller's mode and VK numbers
 * into that mode's object, then has that object serialize itself.
 */
using Brideno;
using System.ComponentModel;

namespace Brideno.Plugins
{
	public class VAK32Prm
	{
		/// <summary>
		/// This array has no default value and must be assigned before ToArray is called; it is
		/// indexed by mode number minus one.
		/// </summary>
		private VAK32ModePrm[] modes;
		private int depthStep;
		private bool modeByTime;
		private int modeCount;

		public VAK32ModePrm[] Modes
		{
			get { return this.modes; }
			set { this.modes = value; }
		}

		[TypeConverter(typeof(LimitedInt32Converter))]
		[Limiter(Max = 100.0, Min = 1.0)]
		[DisplayName("Шаг записи глубины, см")]
		public int DepthStep
		{
			get
			{
				return this.depthStep;
			}
			set
			{
				this.depthStep = value;
			}
		}

		[DisplayName("Режим 'По времени'")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool ModeByTime
		{
			get
			{
				return this.modeByTime;
			}
			set
			{
				this.modeByTime = value;
			}
		}

		[Limiter(Max = 16.0, Min = 1.0)]
		[DisplayName("Число режимов")]
		[TypeConverter(typeof(LimitedInt32Converter))]
		public int ModeCount
		{
			get { return this.modeCount; }
			set { this.modeCount = value; }
		}

		public byte[] ToArray(int depth, bool mm, byte headCode, int modeNum, int vkNum)
		{
			// modeNum is 1-based, so mode 1 is Modes[0], and modeNum must lie within the array's
			// length. The assignments below change the stored object itself, so the new values
			// remain after the call returns.
			VAK32ModePrm prm = Modes[modeNum - 1];
			prm.DepthStep = DepthStep;
			prm.ModeByTime = ModeByTime;
			prm.ModeNumber = modeNum;
			prm.ModeCount = ModeCount;
			prm.VKNum = vkNum;
			return prm.ToArray(depth, mm, headCode);
		}
	}
}
