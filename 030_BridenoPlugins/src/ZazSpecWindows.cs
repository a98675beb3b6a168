/*
 * Holds a window given by start and end values. It parses a comma-separated list such as
 * "10-20,30-40" into such windows, and averages the spectrum bins a window covers, given the value
 * width delta of each bin.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class ZazSpecWindows
    {
        public int Start { get; set; }
        public int End { get; set; }

        public static ZazSpecWindows[] GetSpecWindows(string arg)
        {
            List<ZazSpecWindows> spec = new List<ZazSpecWindows>();
            var c1 = arg.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < c1.Length; i++)
            {
                var c2 = c1[i].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                // An entry that does not split into exactly two parts, or whose parts are not
                // integers, is dropped silently, so a bad entry yields no window rather than an
                // error.
                if (c2.Length != 2)
                    continue;
                int c3 = 0;
                if (!int.TryParse(c2[0], out c3))
                    continue;
                int c4 = 0;
                if (!int.TryParse(c2[1], out c4))
                    continue;
                spec.Add(new ZazSpecWindows() { Start = c3, End = c4 });
            }

            return spec.ToArray();
        }

        public ZazSpecWindows()
        {
            Start = 0;
            End = 0;
        }

        public double GetSum(double[] spec,double delta)
        {
            // Start and End are in value units, and dividing by delta turns them into bin indices:
            // Start 100, End 200 and delta 2.5 give bins 40 to 79.
            int start = (int)Math.Round(Start / delta);
            int end = (int)Math.Round(End / delta);
            double sum = 0;
            for (int i = start; i < end; i++) 
                if (i >= 0 && i < spec.Length)
                    sum += spec[i];
            // Averages over end - start bins, which is 40 in the example; equal rounded bounds
            // give 0/0.
            return sum/(end-start);
        }
    }
}
