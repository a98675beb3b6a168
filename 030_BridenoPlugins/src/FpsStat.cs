using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    /// <summary>
    /// Позволяет статистику по кол-ву кадров в секунду
    /// </summary>
    public class FpsStat
    {
        List<FpsStatItem> Stat = new List<FpsStatItem>();

        /// <summary>
        /// Добавляет данные о количестве кадров
        /// </summary>
        public void Add(double time, int count)
        {
            Stat.Add(new FpsStatItem { TimeS = time, FramesCount = count });
            // Keeps at most twenty samples, dropping the oldest first.
            while (Stat.Count > 20)
            {
                Stat.RemoveAt(0);
            }
        }
        /// <summary>
        /// Возвращает количество фпс
        /// </summary>
        public double GetFps()
        {
            if (Stat.Count > 0)
            {
                // Ratio of total frames to total time, so longer samples weigh more: 30 frames in
                // 0.5 and 10 in 0.5 give 40.
                return Stat.Sum(i => i.FramesCount) / Stat.Sum(i => i.TimeS);
            }
            // With no samples the rate is reported as zero.
            return 0;
        }
    }
}
