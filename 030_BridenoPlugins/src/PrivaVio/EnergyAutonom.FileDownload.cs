/*
 * Copies a range of device blocks into a new file: each block is read with up to ten retries,
 * blocks listed in the error table are skipped, and a marker from the tool is appended at the end.
 * Polling is suspended for the download, and boot mode is entered afterwards even if it fails or
 * is cancelled.
 */
using Brideno;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        public async Task DownloadFile(int firstBlock, int lastBlock, string fileName, string marker)
        {
            var bc = this;
            SuspendPolling(500);
            try
            {
                AddLog($"file {firstBlock}-{lastBlock}", false);

                using (FileStream fs = File.Create(fileName))
                {
                    for (int block = firstBlock; block <= lastBlock; block++)
                    {
                        // For blocks 5..9, block 5 reports 0 of 5 and block 9 reports 4 of 5.
                        Progress.SetValue(block - firstBlock, lastBlock - firstBlock + 1);

                        // A skipped block writes no bytes, so the blocks after it move up in the
                        // file.
                        if (bc.ErrBlockTable.Data.ToList().Contains((ushort)block))
                            continue;

                        int maxRetry = 10;
                        // This allows eleven attempts (counter 0 to 10). On the last one the data
                        // is written even if the checksum fails.
                        for (int counter = 0; counter <= maxRetry; counter++)
                        {
                            if (Progress.Canceling)
                                throw new Exception("Отменено пользователем");

                            try
                            {
                                // Between attempts, pending input is cleared before and after the
                                // reset so stale bytes are not parsed as the next reply.
                                if (counter > 0)
                                {
                                    AddLog($"block {block}, retry", false);
                                    ClearReceiveBuffer();
                                    await Task.Delay(300);
                                    await SendReset();
                                    await Task.Delay(300);
                                    ClearReceiveBuffer();
                                    await Task.Delay(300);
                                }

                                var task = ReadBlock(block);
                                ReadBlockResult ans = await task;
                                // An all-FF block counts as downloaded only when it is the last
                                // block.
                                bool wasDownloaded = ans.NotFF || block == lastBlock;

                                if (ans.SumOK && wasDownloaded || counter == maxRetry)
                                {
                                    fs.Write(ans.Data, 0, ans.Data.Length);
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                AddLog($"block {block}, error: {ex.Message}", true);

                                // An exception on the final attempt aborts the download and leaves
                                // a partial file.
                                if (counter == maxRetry)
                                    throw;
                            }
                        }
                    }
                    byte[] data = bc.ToolID.MakeFileMarker(marker);
                    fs.Write(data, 0, data.Length);
                }
            }
            finally
            {
                bc.RunBootMode();
            }
        }
    }
}
