/*
 * Returns telemetry words after AKC_NPF_AK.ShiftData, and keeps the latest AcData array per key
 * across calls to refill keys a later call lacks.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins;

public class aks_ak_proc : AksDataProc
{
    private Dictionary<string, UInt16[]> ack;

    public aks_ak_proc()
    {
        ack = new Dictionary<string, ushort[]>();
    }

    public override ushort[] ProcData(ushort[] dataB, int teleDataCount, Brideno.Registration.Planshet plt)
    {
        AKC_NPF_AK.ShiftData(dataB, plt);
        return dataB;
    }

    public override void ProcData(RegistredData data)
    {
        base.ProcData(data);
        var kk = data.AcData.Keys;
        foreach (var k in kk)
        {
            if (ack.ContainsKey(k))
            {
                ack[k] = data.AcData[k];
            }
            else
            {
                ack.Add(k, data.AcData[k]);
            }
        }

        kk = ack.Keys;
        // If one call brings keys A and B and the next only A, B is added back with the array from
        // the first call.
        foreach (var k in kk)
        {
            if (!data.AcData.ContainsKey(k))
            {
                data.AcData.Add(k, ack[k]);
            }
        }
    }
}
