/*
 * Reads one flash block as a series of 512-byte answers while holding the shared semaphore, so no
 * other exchange interleaves with it. It sends one read request, then receives BlockSize/512
 * answers in order. Each answer is parsed by MemReadHeader32, and their data is joined into one
 * array. The result also flags checksum failures and all-0xFF chunks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using static PrivaVio.SelsaFen;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        /// <summary>
        /// Чтение блока флэш-памяти кусочками по 512 байт
        /// </summary>
        /// <param name="blockNum">Номер блока памяти</param>
        /// <returns>Результат чтения с признаками контрольной суммы и заполненности</returns>
        public virtual async Task<ReadBlockResult> ReadFlashBlockAsync(int blockNum)
        {
            AddLog($"Чтение блока flash #{blockNum}", false);
            int lastBlocknum = 0;
            // For example, a BlockSize of 4096 means 8 answers; a BlockSize below 512 means none,
            // giving empty data with both flags true.
            int blocknums = MEMORY_PARAMETER.BlockSize / 512;
            await semaphoreSlim.WaitAsync();
            try
            {
                // Формат для блока: 2 байта номер блока, 2 байта содержания
                using (var ms = new MemoryStream())
                using (var bw = new BinaryWriter(ms))
                {
                    bw.Write((UInt16)blockNum);
                    bw.Write((UInt16)1);
                    byte[] payload = ms.ToArray();
                    await SendComand(BsiCommand.ReadFlashBlock, ToolAdr, BUP_BsiAdr, payload);
                }

                var flashBlockBuffer = new List<byte>();
                bool sumOK = true;
                bool notFF = true;
                for (int i = 0; i < blocknums; i++)
                {
                    // Kept outside the loop so the error log can show which chunk failed.
                    lastBlocknum = i;
                    BUPAns ans = new BUPAns();
                    // ReceiveAnswer blocks, so it runs on the thread pool.
                    await Task.Run(() => { ans = ReceiveAnswer(); });

                    // A single bad chunk makes SumOK false for the whole block.
                    if (!ans.SumOK)
                        sumOK = false;
                    MemReadHeader32 hdr = new MemReadHeader32(new MemoryStream(ans.Data));
                    // Any one chunk that is all 0xFF sets NotFF false, even if other chunks hold
                    // data.
                    if (hdr.Data.All(x => x == 0xFF))
                        notFF = false;
                    flashBlockBuffer.AddRange(hdr.Data);
                }
                var res = new ReadBlockResult
                {
                    Data = flashBlockBuffer.ToArray(),
                    SumOK = sumOK,
                    NotFF = notFF
                };
                return res;
            }
            catch (Exception)
            {
                AddLog($"Ошибка чтения блока flash #{blockNum}: {lastBlocknum}/{blocknums}", true);
                throw;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
    }
}
