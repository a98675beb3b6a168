/*
 * Turns two cumulative counters into a rate from their change since the previous call, keeping the
 * previous readings per instance.
 */
using System;

namespace Brideno.Plugins
{
    public class DramenoGKCalc
    {
        private int PrevGKTime = 0;

        private int PrevGK = 0;

        /// <summary>
        /// For counts going from 100 to 160 while the time counter goes from 1000 to 4000, it
        /// returns 60/3000*60000 = 1200. Zero elapsed time returns 0 but still stores the new
        /// readings.
        /// </summary>
        public double Calc(int gkCount, int gk_timeCount)
        {
            Console.WriteLine($"{gkCount} {PrevGK} = {PrevGK - gkCount} {gk_timeCount} {PrevGKTime} = {PrevGKTime - gk_timeCount}");
            uint gk_cnt = (uint)(gkCount - PrevGK);
            uint gk_time = (uint)(gk_timeCount - PrevGKTime);
            double gk = 0;
            if (gk_time > 0)
            {
                gk = (gk_cnt / (double)gk_time) * 1000 * 60;
            }
            PrevGKTime = gk_timeCount;
            PrevGK = gkCount;
            Console.WriteLine(gk);
            return gk;
        }
    }
}
