/*
 * Exposes one window of a received ushort register frame as plottable values. Refresh stores the
 * frame, picks the start/count pair for the TransmissPack size, and recomputes statistics. Large
 * uses the first pair, Medium the second, and any other size the third. Values are read at start +
 * index + kbBase, and reads past the frame's end give 0.
 */
using System;
using System.Linq;

using ZedGraph;
using Spectr.Collecting;

namespace ZendaRo.CO73
{
	public class RawDataSource : IPointList, ICloneable
	{
		private ushort[] regB = null;
		private ushort start, count;
		private ushort[] starts = new ushort[3], counts = new ushort[3];
		public ushort kbBase { get; set; } = 33;
		private TransmissPack mode;

		private RawDataStat _stat;

		public RawDataSource( ushort startL, ushort startM, ushort startS, ushort cntL, ushort cntM, ushort cntS)
		{
			starts[0] = startL;
			counts[0] = cntL;
			starts[1] = startM;
			counts[1] = cntM;
			starts[2] = startS;
			counts[2] = cntS;

			regB = null;

			// Until the first Refresh the Large window is selected and there is no frame, so every
			// read returns 0.
			SetMode( 0 );
		}

		private void SetMode(int idx)
		{
			start = starts[idx];
			count = counts[idx];
		}


		public virtual void Refresh( ushort[] data, TransmissPack tp )
		{
			regB = data;
			mode = tp;
			if( tp == TransmissPack.Large )
				SetMode( 0 );
			else if( tp == TransmissPack.Medium )
				SetMode( 1 );
			else
				SetMode( 2 );

			// Statistics go through the virtual indexer, so a subclass's values are the ones
			// summed.
			CollectStat();
		}


		protected virtual void CollectStat()
		{
			_stat.Sum = 0.0;
			_stat.Avg = 0.0;
			_stat.Min = Double.MaxValue;
			// With no frame, Min stays Double.MaxValue and Max stays Double.MinValue.
			_stat.Max = Double.MinValue;

			if( regB == null )
				return;

			for( int i = 0; i < count; i++ )
			{
				double d = this[i];
				_stat.Sum += d;
				if( d < _stat.Min )
					_stat.Min = d;
				if( d > _stat.Max )
					_stat.Max = d;
			}

			// A zero count makes Avg NaN (0/0).
			_stat.Avg = _stat.Sum / count;
		}

		public RawDataStat Stat
		{
			get { return _stat; }
		}


		public virtual double this[int index]
		{
			get
			{
				// The bound check includes kbBase, so an index that passes stays within the
				// array once kbBase is added.
				if( regB == null || !( regB.Length > start + index + kbBase ) )
					return 0.0;
				else
					return regB[start + index + kbBase];
			}
		}

		public int Count
		{
			get { return count; }
		}

		PointPair IPointList.this[int index]
		{
			get
			{
				// x is the index, y the value from the indexer above.
				return new PointPair( index, this[index] );
			}
		}

		public object Clone()
		{
			RawDataSource ds = new RawDataSource( starts[0], starts[1], starts[2], counts[0], counts[1], counts[2] );
			// The clone takes the same frame array and mode, then computes its own statistics.
			ds.Refresh( regB, mode );
			return ds;
		}
	}
}
