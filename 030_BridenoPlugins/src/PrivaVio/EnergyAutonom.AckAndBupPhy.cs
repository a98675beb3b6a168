/*
 * Both methods collect a reply that may arrive in several parts for one bus address, reading each
 * part from the simulator or the serial bus. After each part they append its data and, while its
 * Kvit flag says more follows, send SEND_NEXT before reading again. They return the last part
 * read, with its Data replaced by every part's bytes in arrival order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        public async Task<BsiAns> Ack(byte bsiAdr)
        {
            var plugin = this;
            var response = new BsiAns();
            var memoryList = new List<byte>();
            bool toBeContinue;
            do
            {
                // A new object each pass means the returned reply keeps the last part's Kvit and
                // other fields.
                response = new BsiAns();
                if (plugin.EnableSimulation)
                {
                    await plugin.SimulateBsiAnswer(response);
                }
                else
                {
                    // The serial read runs on the thread pool rather than on the caller's thread.
                    await Task.Run(() => plugin.SerialBusAnswer(response));
                }

                memoryList.AddRange(response.Data);
                toBeContinue = response.Kvit.ToBeContinue;
                if (toBeContinue)
                {
                    // The next part is only requested after this part's data is stored, so parts
                    // stay in order.
                    await plugin.SendComand(BsiCommand.SEND_NEXT, plugin.ToolAdr, bsiAdr);
                }
            }
            while (toBeContinue);
            // For example, parts of 3 and 2 bytes return 5 bytes, first part's bytes first.
            response.Data = memoryList.ToArray();
            return response;
        }

        public async Task<BUPAns> BupPhy(byte bsiAdr)
        {
            var plugin = this;
            var response = new BUPAns();
            var memoryList = new List<byte>();
            bool toBeContinue;
            do
            {
                response = new BUPAns();
                if (plugin.EnableSimulation)
                {
                    // The simulated reply goes through the same accumulation and continuation loop
                    // as a real one.
                    await plugin.SimulateBupAnswer(response);
                }
                else
                {
                    await Task.Run(() => plugin.SerialBusAnswer(response));
                }

                memoryList.AddRange(response.Data);
                toBeContinue = response.Kvit.ToBeContinue;
                if (toBeContinue)
                {
                    await plugin.SendComand(BsiCommand.SEND_NEXT, plugin.ToolAdr, bsiAdr);
                }
            }
            while (toBeContinue);
            response.Data = memoryList.ToArray();
            return response;
        }
    }
}
