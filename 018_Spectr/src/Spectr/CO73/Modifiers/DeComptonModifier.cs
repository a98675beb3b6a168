/*
 * Removes a modelled Compton continuum from each row of a spectrum iterator. Modify builds and
 * normalises one reference ElementarySpecList shared by all rows and creates an empty result
 * iterator of the source's kind. It then queues one thread-pool work item per row and returns the
 * result at once. Each work item fills its own row and then calls the callback with the row index
 * and the row count, so the callback, not the return, signals that rows are done.
 */
using System;
using System.Linq;
using System.Threading;
using Spectr.Model;
using System.Windows.Forms;
using Spectr.CO73.Model;

namespace Spectr.CO73.Modifiers
{
    public class DeComptonModifier : IModifier
    {
        public class threadId
        {
            public int Id0;
            public int Id1;
            public IProcessIterator Src;
            public IProcessIterator Dst;
            public ElementarySpecList ComptonData;
            public Action<int, int> Finish = null;
        }
        public IProcessIterator Modify(IProcessIterator[] src, Action<int, int> callback)
        {
            int rows = src[0].RowCount;
            int cols = src[0].ColCount;
            double ZgkByChannel = 1.54;
            double Egamma = 0.0;
            double De = 0.0;
            ElementarySpecList ComptonData =
                new ElementarySpecList(100, 9990, 1, cols < 1000 ? 20 : 10, false, ZgkByChannel, Egamma, De);
            ComptonData.Norm(true);
            IProcessIterator resI;
            // Only DoubleIterator and SpecPointIterator sources are accepted; any other type
            // throws before any work is queued.
            if (src[0] is DoubleIterator) resI = new DoubleIterator(rows, cols);
            else if (src[0] is SpecPointIterator) resI = new SpecPointIterator(rows, cols);
            else throw new ArgumentException("Unsupported iterator type.", "src");
            for (int i = 0; i < rows; i++)
            {
                ThreadPool.QueueUserWorkItem(DoRow, new threadId
                {
                    Id0 = i,
                    Id1 = 0,
                    Src = src[0],
                    Dst = resI,
                    ComptonData = ComptonData,
                    Finish = callback
                });
            }
            return resI;
        }
        private void DoRow(object id) {
            var tids = id as threadId;
            DoDecompton(tids.Src, tids.Dst, tids.Id0, tids.ComptonData);
            tids.Finish(tids.Id0, tids.Src.RowCount);
        }
        
        private void DoDecompton(IProcessIterator src, IProcessIterator res, int row, ElementarySpecList data) {
            int tPt = src.ColCount;
            int tSp = data.Count(k => true);
            // Key spacing of the reference list: channel i of the row is matched to entry tKP*i.
            int tKP = data.Keys[1] - data.Keys[0];
            double[] tSn = new double[tPt];
            for (int i = 0; i < tPt; i++) {
                tSn[i] = src[row, i];
                res[row, i] = 0;
            }
            // Peels from the highest channel down. The counts left at channel i are final for that
            // channel. Those counts times the reference shape are subtracted from each channel j
            // below i minus MinimumE/tKP, clamped at 0. For i 15 and MinimumE/tKP 10, j runs 0 to
            // 4.
            for (int i = data.MaximumE / tKP; i >= data.MinimumE / tKP; i--) {
                res[row, i] += tSn[i];
                for (int j = 0; j < i-data.MinimumE / tKP; j++) {
                    tSn[j] -= tSn[i] * data[tKP * i]._CPS[j];
                    if (tSn[j] < 0) tSn[j] = 0;
                }
            }
            // Copies the source row's energy scale so the result row converts channels the same
            // way.
            if (res is SpecPointIterator) {
                ((res.GetRawData as SpecData[])[row]).Scale0 = ((src.GetRawData as SpecData[])[row]).Scale0;
                ((res.GetRawData as SpecData[])[row]).ScaleStep = ((src.GetRawData as SpecData[])[row]).ScaleStep;
            }
        }

        public Control GetControl()
        {
            return null;
        }
    }
}
