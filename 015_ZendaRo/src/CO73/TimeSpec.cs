/*
 * Spec whose x coordinate is accumulated time. CalcTimeRatio adds one period per index step. Every
 * TimeTwice steps it doubles the period and halves the y scale.
 */
using ZedGraph;

namespace ZendaRo.CO73
{
	public class TimeSpec : Spec
	{
		CO73ToolProp tool;

		public TimeSpec(RawDataSource ds, CO73ToolProp tp) : base( ds )
		{
			tool = tp;
		}

		public override PointPair this[int index]
		{
			get
			{
				double ratio;
				double n = CalcTimeRatio( index, out ratio );
				return new PointPair( n, src[index] * ratio );
			}
		}

		private double CalcTimeRatio(int index, out double ratio)
		{
			double period = tool.TimeInit;
			int switchperiod = tool.TimeTwice;
			double n = 0;
			int rest = switchperiod;

			ratio = 1.0;
			// With TimeInit 1 and TimeTwice 2, index 5 gives n = 1+1+2+2+4 = 10 and ratio 0.25.
			while( index > 0 )
			{
				n += period;
				rest--;
				if( rest == 0 )
				{
					rest = switchperiod;
					period *= 2.0;
					ratio /= 2.0;
				}
				index--;
			}
			return n;
		}
	}
}
