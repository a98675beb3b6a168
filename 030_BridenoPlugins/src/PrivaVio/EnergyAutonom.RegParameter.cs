using Brideno;
using Brideno.Plugins;
using System;
using System.IO;
using System.Threading.Tasks;
using HgT4hZun7n6SeBUDgAu = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu;

namespace PrivaVio;

public abstract partial class EnergyAutonom
{
    /// <summary>
    /// Waits 300 ms, then zeroes the reply's Kvit and three flag states and replaces its data with
    /// simAnswerData, so this reply object reads as cleared.
    /// </summary>
    private async Task ResetAnsAsync(BUPAns ans)
    {
        await System.Threading.Tasks.Task.Delay(300);
        ans.Kvit = new Kvit(0);
        ans.Flag1 = new Flag1State(0);
        ans.Flag2 = new Flag2State(0);
        ans.Flag3 = new Flag3State(0);
        ans.Data = simAnswerData;
    }

    public async Task<REG_PARAMETER_ANS> RegParameter(DateTime start, DateTime? end, decimal step)
    {
        // Paired with SetDefaultReadTimeOut in the finally block, which runs even if sending or parsing
        // throws.
        SetReadTimeOut(10000);
        try
        {
            REG_PARAMETER rEG_PARAMETER = new REG_PARAMETER
            {
                StartTime = start,
                EndTime = end,
                Step = step
            };
            AddLog(string.Format(HgT4hZun7n6SeBUDgAu.jauOneo4u95(165316), rEG_PARAMETER), addAlarm: false);
            BUPAns bUPAns = await SendComandGetAns(BsiCommand.WRITE_REG_PARAMETER, ToolAdr, BUP_BsiAdr, rEG_PARAMETER.ToArr());
            REG_PARAMETER_ANS rEG_PARAMETER_ANS = new REG_PARAMETER_ANS();
            // The reply's data is parsed as a REG_PARAMETER_ANS; an empty or short buffer fails
            // here.
            rEG_PARAMETER_ANS.Read(new MemoryStream(bUPAns.Data));
            return rEG_PARAMETER_ANS;
        }
        finally
        {
            SetDefaultReadTimeOut();
        }
    }
}
