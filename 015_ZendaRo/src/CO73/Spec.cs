/*
 * Adapts a RawDataSource to ZedGraph's IPointList, plotting each value against its index. Clone
 * wraps src.Clone(), which yields a plain RawDataSource even when src is a subclass.
 */
using System;

using ZedGraph;
using Spectr.Collecting;

namespace ZendaRo.CO73
{
	public class Spec : IPointList, ICloneable
	{
		protected RawDataSource src;

		public Spec(RawDataSource ds)
		{
			src = ds;
		}

		public virtual PointPair this[int index]
		{
			get
			{
				return new PointPair( index, src[index] );
			}
		}

		public RawDataStat Stat
		{
			get { return src.Stat; }
		}

		public virtual int Count
		{
			get
			{
				return src.Count;
			}
		}

		public object Clone()
		{
			RawDataSource rd = (RawDataSource)src.Clone();
			return new Spec( rd );
		}
	}
}
