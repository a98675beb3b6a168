/*
 * Averages frames over a sliding window. Each Refresh copies the current raw window into a ring of
 * AvgCnt rows and re-sums every row into outBuf. The indexer divides that sum by the number of
 * frames stored so far.
 */
namespace ZendaRo.CO73
{
	public class AvgDataSource : RawDataSource
	{
		double[,] dataBuf = new double[10, 512];
		double[] outBuf = new double[512];
		uint AvgCnt = 10;
		uint WriteIdx = 0;
		uint ActualCnt = 0;

		public AvgDataSource(ushort startL, ushort startM, ushort startS, ushort cntL, ushort cntM, ushort cntS, uint avgCnt = 10) :
			base( startL, startM, startS, cntL, cntM, cntS )
		{
			ReallocData( avgCnt );
		}

		private void ReallocData(uint avgCnt)
		{
			//Необходим ли реалок
			if( AvgCnt != avgCnt )
			{
				// A new depth discards all history: the buffer is reallocated zeroed, and the
				// stored-frame count and write position restart at zero.
				AvgCnt = avgCnt;
				ActualCnt = 0;
				dataBuf = new double[AvgCnt, 512];
				WriteIdx = 0;
			}
		}
		public override void Refresh( ushort[] data, TransmissPack tp )
		{
			base.Refresh( data, tp );

			int count = Count;

			// Count must not exceed 512, the row width of both buffers.
			for( int i = 0; i < count; i++ )
			{
				dataBuf[WriteIdx, i] = base[i];
				outBuf[i] = 0;
			}

			// Rows not yet written are still zero, so summing all AvgCnt rows yields the sum of
			// the stored frames only. AvgCnt must be nonzero, because WriteIdx is taken modulo it
			// below.
			for( int j = 0; j < AvgCnt; j++ )
			{
				for( int i = 0; i < count; i++ )
				{
					outBuf[i] += dataBuf[j, i];
				}
			}

			ActualCnt++;
			if( ActualCnt > AvgCnt )
				ActualCnt = AvgCnt;
			WriteIdx++;
			WriteIdx %= AvgCnt;
		}

		public override double this[int index]
		{
			get
			{
				// With AvgCnt 10 and three refreshes, ActualCnt is 3, so the result is the
				// three-frame sum divided by 3, then times 1.2. Before any refresh the divisor
				// falls back to 1.
				return outBuf[index] * 1.2 / ( ActualCnt == 0 ? 1 : ActualCnt );
			}
		}

		public void SetAvgCnt(uint cnt)
		{
			ReallocData( cnt );
		}
	}
}
