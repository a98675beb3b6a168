/*
 * Reads the tool's clock and fetches its latest measurement data through command-and-answer
 * exchanges. The data fetch holds semaphoreSlim across its send and answer read, so other code
 * awaiting that semaphore cannot interleave, and caches the answer in CurentToolData.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading.Tasks;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        private async Task<DateTime> ReadCurentTime()
        {
            var ans = await SendComandGetAns(BsiCommand.READ_RTC, ToolAdr, BUP_BsiAdr);
            var bupTime = new BUPTime();
            // BUPTime parses its value from the answer payload, wrapped in a stream.
            bupTime.Read(new MemoryStream(ans.Data));
            return bupTime.Time;
        }

        private async Task<byte[]> GetCurentToolData(byte adr)
        {
            var data = Array.Empty<byte>();
            BsiCommand fistCommand = BsiCommand.SEND_LAST_MEASURE_DATA_START_MEASURE;
            await semaphoreSlim.WaitAsync();
            try
            {
                AddLog(string.Format(Resources.EnergyAutonom_CommandGetCurentToolData, fistCommand, adr) , false);
                await SendComand(fistCommand, ToolAdr, adr);
                var bsiAns = await ReadBsiAns(adr);
                CurentToolData = bsiAns.Data;
                data = bsiAns.Data;
            }
            finally
            {
                // Released in finally, so a failed send or read does not leave the semaphore held.
                semaphoreSlim.Release();
            }
            return data;
        }
    }
}
