/*
 * Rebuilds a 300-word frame from packets that each carry one 100-word part, keeping earlier parts
 * in a cache so every call outputs the latest full frame.
 */
using Brideno;
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class Agat42_spec : BasePlugin
    {
        ushort[] barDataCache;
        public override void RegDataReceived(RegData raw)
        {
            var data = (ushort[])raw.DataB;
            var result = new ushort[300];
            if ((barDataCache != null) && (barDataCache.Length == result.Length))
            {
                barDataCache.CopyTo(result, 0);
            }
            // The top four bits of word 1 give the part, so 0x2005 means part 2, written at offset
            // 100.
            int partNo = data[1] >> 12;
            //Надо собрать
            if ((partNo > 0) && (partNo <= 3))
            {
                for (int i = 0; i < 100; i++)
                {
                    int index = (partNo - 1) * 100 + i;
                    if ((index < result.Length) && (i < data.Length))
                    {
                        result[index] = data[i];
                    }
                }
            }
            // A separate copy keeps later changes to raw.DataB out of the cache.
            barDataCache = new ushort[result.Length];
            result.CopyTo(barDataCache, 0);
            raw.DataB = result;
        }
    }
}
