/*
 * Sends commands to the energy-autonomous element and reads its answers, holding semaphoreSlim
 * across each send-and-read pair so concurrent callers cannot interleave requests and replies.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PrivaVio
{
    /// <summary>
    /// Базовый класс Энергоавтономного элемента
    /// </summary>
    public abstract partial class EnergyAutonom
    {
        public async Task<BsiAns> SendBspCommandGetBsiAns(BsiCommand cmd, ushort val, byte adr)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                MemoryStream memoryStream = new();
                BinaryWriter writer = new(memoryStream);
                // BinaryWriter writes the ushort as two little-endian bytes, so 0x1234 becomes 34
                // 12.
                writer.Write(val);

                await SendComand(cmd, ToolAdr, adr, memoryStream.ToArray());

                BsiAns ans = await ReadBsiAns(BUP_BsiAdr);
                // A nonzero acknowledgement code is a device error and is reported with the
                // command.
                if (ans.Kvit.Value != 0)
                    throw new Exception(string.Format(Res.BsiError, cmd, ans.Kvit));

                return ans;
            }
            finally
            {
                // Released in finally so that a failed send or a rejected answer does not block
                // later commands.
                semaphoreSlim.Release();
            }
        }

        public async Task SendRTC()
        {
            BUPTime bUPTime = new BUPTime();
            bUPTime.Time = DateTime.Now;

            await SendComandGetAns(BsiCommand.WRITE_RTC, ToolAdr, BUP_BsiAdr, BUPTime.ToArr(DateTime.Now));
        }

        private async Task CompleteBsiAns(BsiAns ans)
        {
            await Task.Delay(300);

            // A zero code is the success case that SendBspCommandGetBsiAns accepts.
            ans.Kvit = new Kvit(0);
            ans.Data = bsiData;
        }
    }
}
