/*
 * Sends a read command to the device at the given address, waits for its reply and returns the
 * reply data's first two bytes as an unsigned 16-bit number.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brideno;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        public async Task<ushort> SendReadCommand(BsiCommand cmd, byte adr)
        {
            // Holding the semaphore keeps this send and its reply together, apart from other
            // exchanges that use the same semaphore.
            await semaphoreSlim.WaitAsync();
            try
            {
                await SendComand(cmd, ToolAdr, adr, Array.Empty<byte>());
                var answer = await ReadBsiAns(adr);
                // A nonzero acknowledgement code means the device refused.
                if (answer.Kvit.Value != 0)
                    throw new Exception(String.Format("Прибор не разрешил произвести операцию {0} с прибором {1}: {2}", cmd, adr, answer.Kvit));
                BinaryReader reader = new BinaryReader(new MemoryStream(answer.Data));
                // Reads little-endian and throws EndOfStreamException if the reply data is shorter
                // than two bytes.
                return reader.ReadUInt16();
            }
            finally
            {
                // Released even on failure, so later commands are not blocked.
                semaphoreSlim.Release();
            }
        }
    }
}
