using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class MarkaGains
	{
		private decimal _GKSGain;

		private decimal _INGKSGain;

		private decimal _INGKS2Gain1;

		private decimal _INGKS2Gain2;

		[Browsable(false)]
		public decimal GKSGain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _GKSGain;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_GKSGain = value;
			}
		}

		[Browsable(false)]
		public decimal INGKSGain
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _INGKSGain;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_INGKSGain = value;
			}
		}

		[Browsable(false)]
		public decimal INGKS2Gain1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _INGKS2Gain1;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_INGKS2Gain1 = value;
			}
		}

		[Browsable(false)]
		public decimal INGKS2Gain2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _INGKS2Gain2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_INGKS2Gain2 = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MarkaGains()
		{
			_GKSGain = decimal.One;
			_INGKSGain = decimal.One;
			_INGKS2Gain1 = decimal.One;
			_INGKS2Gain2 = decimal.One;
		}
	}
}
