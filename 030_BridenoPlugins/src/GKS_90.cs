/*
 * Squeezes DataB arrays of 1024 or more points down to 256 by summing groups of four before
 * passing them to BaseGKS. It also sets up a shared gain control and writes frames holding the
 * first 256 values after a short header. Records shorter than 1024 points reach GetFrame
 * unchanged.
 */
using Brideno.Plugins.GKS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    public class GKS_90 : BaseGKS
    {
        private const ushort BadValue = 0;
        public override void RegDataReceived(RegData raw)
        {
            ushort[] tmp = new ushort[raw.DataB.Length];
            raw.DataB.CopyTo(tmp, 0);
            var resampledBuffer = new ushort[256];
            if (tmp.Length >= 1024)
            {
                for (var i = 0; i < 256; i++)
                {
                    // Each output is the plain sum of four neighbours, with no division: 10, 20,
                    // 30 and 40 give 100.
                    var avg = tmp[i * 4] + tmp[i * 4 + 1] + tmp[i * 4 + 2] + tmp[i * 4 + 3];
                    resampledBuffer[i] = (ushort)avg;
                }
                // Clears all of the first 1024 entries before the sums are copied back, so indices
                // 256 to 1023 read as BadValue (0). Entries past 1024 keep their received values.
                for (var i = 0; i < 1024; i++)
                {
                    tmp[i] = BadValue;
                }
                int j = 0;
                for (var i = 0; i < 256; i++)
                {
                    tmp[j++] = resampledBuffer[i];
                }
            }
            raw.DataB = tmp;
            base.RegDataReceived(raw);
         }
        public override object GetControl(object param)
        {
            // It is stored in the static BaseGKS.GainControl, so it replaces any control created
            // earlier.
            BaseGKS.GainControl = new GKSGainControl(PriborConfig, this, true);
            BaseGKS.GainControl.AddStandardGain();
            return BaseGKS.GainControl;
        }
        public override byte[] GetFrame(RegData rd)
        {
            ushort reserved = 0;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(rd.DepthCM);
            bw.Write(rd.DepthCM);
            bw.Write(reserved);
            ushort mark = (ushort)(rd.Mark.MMPresent ? 1 : 0);
            bw.Write(mark);
            bw.Write(reserved);
            ushort[] data = rd.DataB;
            for (int i = 0; i < 256; i++)
            {
                bw.Write(data[i]);
            }
            return ms.ToArray();
        }
    }
}
