/*
 * Holds the four decimal gains that Marka stores in the device register. Browsable(false) hides
 * them from property browsers, and a new instance starts with every gain at zero.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
	public class MarkaGains
	{
		private decimal gksGain;
		private decimal ingksGain;
		private decimal ingks2Gain1;
		private decimal ingks2Gain2;

		[Browsable(false)]
		public decimal GKSGain
		{
			get
			{
				return gksGain;
			}
			set
			{
				gksGain = value;
			}
		}

		[Browsable(false)]
		public decimal INGKSGain
		{
			get
			{
				return ingksGain;
			}
			set
			{
				ingksGain = value;
			}
		}

		[Browsable(false)]
		public decimal INGKS2Gain1
		{
			get
			{
				return ingks2Gain1;
			}
			set
			{
				ingks2Gain1 = value;
			}
		}

		[Browsable(false)]
		public decimal INGKS2Gain2
		{
			get
			{
				return ingks2Gain2;
			}
			set
			{
				ingks2Gain2 = value;
			}
		}
	}
}
