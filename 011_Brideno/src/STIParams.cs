/*
 * Four integer settings, the switch-on and switch-off voltage and current, shown in a property
 * grid. The PropertySorter converter orders them by PropertyOrder from 10 to 40. Each getter
 * returns zero and does not read the private field behind it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno
{
	[TypeConverter(typeof(PropertySorter))]
	public class STIParams
	{
		private int onU;
		private int onI;
		private int offU;
		private int offI;

		[GDisplayName("Напряжение включения")]
		[PropertyOrder(10)]
		public int OnU
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[GDisplayName("Ток включения")]
		[PropertyOrder(20)]
		public int OnI
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[GDisplayName("Напряжение выключения")]
		[PropertyOrder(30)]
		public int OffU
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[PropertyOrder(40)]
		[GDisplayName("Ток выключения")]
		public int OffI
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
	}
}
