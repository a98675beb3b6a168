/*
 * Feeds the first 16 raw bytes of each record to a processor configured from an ini file named
 * after the first serial number, and stores its fourteen results as channels. SetSN must load the
 * processor before ChannelsCalculated does anything. A failed load or a failed calculation
 * disables the instance permanently through its flags.
 */
using System;
using System.Collections.Generic;

namespace Brideno.HorizProcessors
{
    public class IK5 : HorizDataProcessor
    {
        _5IK45Lib.IK45Processor proc;
        bool Inited = false;
        bool ErrLoadLib = false;
        bool ErrorCalc = false;
        public override void SetSN(int sn1, int sn2)
        {
            string name = "";
            try
            {
                // A serial of 0 is skipped without setting ErrLoadLib, so a later call with a real
                // serial can still load; a missing file or a constructor that throws blocks any
                // retry.
                if (!ErrLoadLib && !Inited && sn1 != 0)
                {
                    name = System.IO.Path.Combine(Reg3Config.Instance.HorizIniPath, "ИК-" + sn1 + ".ini");
                    if (System.IO.File.Exists(name))
                    {
                        proc = new _5IK45Lib.IK45Processor(name);
                        Inited = true;
                    }
                    else
                    {
                        ErrLoadLib = true;
                    }
                }
            }
            catch (Exception)
            {
                ErrLoadLib = true;
            }
        }



        public override void ChannelsCalculated(Brideno.RegistredData data, Brideno.RegData raw)
        {
            try
            {
                // Records with fewer than 16 bytes are passed over.
                if (!ErrorCalc && Inited && proc != null && raw.DataB.Length >= 16)
                {
                    double[] rawData = new double[16];
                    for (int i = 0; i < 16; i++)
                    {
                        rawData[i] = raw.DataB[i];
                    }

                    List<double> baseKoeffs = proc.Calculate(rawData);

                    // Results map to channels by position, in pairs; fewer than 14 results leave
                    // the channels unchanged.
                    if (baseKoeffs.Count >= 14)
                    {
                        data.Chanels.Set("k_zi03", baseKoeffs[0]);
                        data.Chanels.Set("k_zi_03", baseKoeffs[1]);

                        data.Chanels.Set("k_zi05", baseKoeffs[2]);
                        data.Chanels.Set("k_zi_05", baseKoeffs[3]);

                        data.Chanels.Set("k_zi07", baseKoeffs[4]);
                        data.Chanels.Set("k_zi_07", baseKoeffs[5]);

                        data.Chanels.Set("k_zi10", baseKoeffs[6]);
                        data.Chanels.Set("k_zi_10", baseKoeffs[7]);

                        data.Chanels.Set("k_zi14", baseKoeffs[8]);
                        data.Chanels.Set("k_zi_14", baseKoeffs[9]);

                        data.Chanels.Set("k_res", baseKoeffs[10]);
                        data.Chanels.Set("k_res1", baseKoeffs[11]);

                        data.Chanels.Set("k_ps", baseKoeffs[12]);
                        data.Chanels.Set("k_t", baseKoeffs[13]);
                    }
                }
            }
            catch (Exception)
            {
                // After any exception, no later record is calculated.
                ErrorCalc = true;
            }
        }


        public override void ProcessData(Brideno.RegData rd, Brideno.HorizDeviceSettings s)
        {
        }
    }
}
