/*
 * Rewrites each incoming register data block in place. It copies the block into a fresh 30000-word
 * buffer, then splits the 512 words starting at index 33 by alternating position after subtracting
 * 8192. The two 256-word groups are stored at indices 20000 and 20500, and the buffer becomes the
 * block's new data.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class Kaskad3AKT : BasePlugin
	{
		private ushort[] regDataArray;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
		{
			// Shorter blocks pass through unchanged; the split below reads up to index 544.
			if (raw.DataB.Length < 2080)
			{
				return;
			}
			regDataArray = new ushort[30000];
			int count = Math.Min(regDataArray.Length, raw.DataB.Length);
			for (int i = 0; i < count; i++)
			{
				regDataArray[i] = raw.DataB[i];
			}
			List<ushort> evenValues = new List<ushort>();
			List<ushort> oddValues = new List<ushort>();
			for (int j = 0; j < 512; j++)
			{
				ushort value = (ushort)(regDataArray[j + 33] - 8192);
				if (j % 2 != 0)
				{
					oddValues.Add(value);
				}
				else
				{
					evenValues.Add(value);
				}
			}
			for (int g = 0; g < 256; g++)
			{
				// For example, word 33 (j = 0) lands at 20000 and word 34 (j = 1) at 20500.
				regDataArray[g + 20000] = evenValues[g];
				regDataArray[g + 20500] = oddValues[g];
			}
			raw.DataB = regDataArray;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Kaskad3AKT()
		{
			jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
		}
	}
}
