/*
 * Flags packets as new from the counter sequence and adds a TIME channel holding milliseconds
 * since midnight of the packet time.
 */
using Brideno;
using System;


namespace Brideno.Plugins
{
    [Plugin("ГГК-ЛП-76", "ГГК-ЛП-76", "1.0.0.1", 2025, 1)]
    public class GGK_LP_76 : BasePlugin
    {
        int lastCnt = 0;

        public override void RegDataReceived(RegData raw)
        {
            // A packet is new only when the counter falls below the previous value or equals -1; a
            // rise from 5 to 6 is not new, a drop to 0 is.
            raw.HasNewData = raw.Counter < lastCnt || raw.Counter == -1;

            lastCnt = raw.Counter;

            base.RegDataReceived(raw);

            Console.WriteLine(raw.HasNewData);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            DateTime sourceTime = raw.Time;
            DateTime currentDayOnlyTime = new DateTime(sourceTime.Year, sourceTime.Month, sourceTime.Day);
            var dt = sourceTime - currentDayOnlyTime;
            var ms = dt.TotalMilliseconds;
            Utils.Set(data.Chanels, "TIME", ms);
        }
    }
}
