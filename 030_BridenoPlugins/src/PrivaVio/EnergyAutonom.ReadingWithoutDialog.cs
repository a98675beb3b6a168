/*
 * Three methods read one memory zone of the autonomous recorder into a file, without dialogs. Each
 * logs the file name, sets the progress text, derives the first block and the block count from the
 * zone parameters and the recorded last address, then hands off to ReadBlocksToFile.
 * ClearFlashBlocksAsync packs a block range into a payload and sends the CLEAR_FLASH command.
 */
using System;
using System.Xml.Serialization;
using Brideno;
using System.Windows;
using IGN43Lib;
using System.IO;
using Brideno.WinForms;
using Brideno.Standard;
using LorneLioDlt;
using ValsaRel;
using BeldeDor;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        #region Методы интерфейса чтения данных без диалоговых окон
        /// <summary>
        /// Чтение данных с автономного регистратора
        /// </summary>
        /// <param name="fileName">Имя файла для сохранения считанных данных</param>
        private async System.Threading.Tasks.Task ReadEnergyFromAutonomAsyncWithoutDialog(string fileName)
        {
            AddLog(BridenoMessageFildName + fileName, false);
            Brideno.Progress.SetInfoText(EnergyAutonomReadingMessage);
            int firstBlockNum = MEMORY_PARAMETER.Zone1FirstBlockNum;
            // The block count is the zone's last address over the block size, with any fraction
            // dropped, so a partial tail block is not read. For example, a last address of 1000
            // with 256-byte blocks gives 3 blocks.
            int blockCount = (int)(TechBlock.RecAdr.LastAdr1 / MEMORY_PARAMETER.BlockSize);
            await ReadBlocksToFile(firstBlockNum, blockCount, fileName, EnergyAutonomReadingCompliteMessage);
        }

        /// <summary>
        /// Верификация данных автономного регистратора
        /// </summary>
        /// <param name="fileName">Имя файла для сохранения считанных данных</param>
        private async System.Threading.Tasks.Task VerifyAutonomAsyncWithoutDialog(string fileName)
        {
            AddLog(EnergyAutonomVerifyLogMessage + fileName, false);
            Brideno.Progress.SetInfoText(EnergyAutonomVerifyingMessage);
            // Verification reads zone 2 up to LastAdr2, not zone 1, but writes to a file the same
            // way as the reading methods.
            int firstBlockAdr = MEMORY_PARAMETER.Zone2FirstBlockNum;
            int blockCount = (int)(TechBlock.RecAdr.LastAdr2 / MEMORY_PARAMETER.BlockSize);
            await ReadBlocksToFile(firstBlockAdr, blockCount, fileName, EnergyAutonomVerifyCompliteMessage);
        }

        /// <summary>
        /// Чтение всей памяти с автономного регистратора
        /// </summary>
        /// <param name="fileName">Имя файла для сохранения считанных данных</param>
        private async System.Threading.Tasks.Task ReadWholetMemoryFromAutonomAsyncWithoutDialog(string fileName)
        {
            AddLog(BridenoMessageFildName + fileName, false);
            Brideno.Progress.SetInfoText(EnergyAutonomFullReadingMessage);
            // The full-memory read uses zone 3 and LastAdr3, with the same arithmetic as the zone
            // 1 read.
            int firstBlockNum = MEMORY_PARAMETER.Zone3FirstBlockNum;
            int blockCount = (int)(TechBlock.RecAdr.LastAdr3 / MEMORY_PARAMETER.BlockSize);
            await ReadBlocksToFile(firstBlockNum, blockCount, fileName, EnergyAutonomReadingCompliteMessage);
        }
        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Очистка заданной области флэш-памяти регистратора
        /// </summary>
        /// <param name="firstBlockAdr">Начальный блок</param>
        /// <param name="blockCount">Количество блоков</param>
        /// <returns>Ответ регистратора</returns>
        private async System.Threading.Tasks.Task<BUPAns> ClearFlashBlocksAsync(ushort firstBlockAdr, ushort blockCount)
        {
            MemoryStream memorystream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memorystream);
            // BinaryWriter writes each ushort as 2 little-endian bytes, so the payload is 4 bytes:
            // start block, then count. For example, start 1 and count 16 give 01 00 10 00.
            binaryWriter.Write(firstBlockAdr);
            binaryWriter.Write(blockCount);
            byte[] data = memorystream.ToArray();
            // The command goes to ToolAdr with MemType as a byte, and the recorder's answer is
            // returned unchanged.
            return await SendComandGetAns(BsiCommand.CLEAR_FLASH, ToolAdr, (byte)MemType, data);
        }
        #endregion
    }
}
