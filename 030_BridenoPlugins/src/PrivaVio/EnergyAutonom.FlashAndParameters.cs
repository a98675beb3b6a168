/*
 * Drives a measuring tool over either a connected TCP client or a serial port, with a connected
 * TCP client taking precedence. SendUInt16Value writes an address byte, a command byte and a
 * 16-bit value, then polls for a status reply; GetUInt16Value writes only the address and command
 * and parses the first valid packet as a ushort. Flash block reads and erases,
 * registration-parameter reads and writes, and the COM-port scan are built from these two calls,
 * and many of them repeat a request until its reply reports BSI_RES_OK. One single-slot
 * SemaphoreSlim serializes both exchange methods and most later timeout changes. It is not
 * reentrant, so code holding it must release it before calling either exchange method.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using Brideno;
using Brideno.Registration;
using PrivaVio;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        /// <summary>
        /// The semaphore starts with one free slot and a maximum of one, so only one holder at a
        /// time can write a frame or change a link timeout.
        /// </summary>
        protected EnergyAutonom()
        {
            simAnswerData = new byte[1024];
            semaphoreSlim = new SemaphoreSlim(1, 1);
        }

        public async Task ReadZone1(string fileName)
        {
            // EventCount and RegTypeByte are narrowed with Convert.ToByte, which throws if a value
            // lies outside 0–255.
            REG_PARAMETER_ANS REG_PARAMETER_ANS = await this.ReadRegParameters();
            byte RegEventNum = Convert.ToByte(REG_PARAMETER_ANS.EventCount),
                  regType = Convert.ToByte(REG_PARAMETER_ANS.RegTypeByte);
            // A second register-parameter exchange runs synchronously here by blocking on Result
            // instead of awaiting.
            REG_PARAMETER_ANS REG_PARAMETER_ANS2 = this.ReadRegParameters().Result;
            ReadBlockResult re;
            PDI PDI;
            // Only reg type 200 with exactly 12 events prints block 0 decoded as PDI. Type 201
            // reads block 0 without printing it, and any other type reads no block at all.
            if (regType == 200 && RegEventNum == 12)
            {
                re = await this.ReadBlock(0);
                PDI = new PDI(re.BlockData);
                Console.WriteLine($"PDI.TeletypeVersion: {PDI.TeletypeVersion}");
                Console.WriteLine($"PDI.TeletypeVersionString: {PDI.TeletypeVersionString}");
                Console.WriteLine($"PDI.TeletypeType: {PDI.TeletypeType}");
                Console.WriteLine($"PDI.TeletypeTypeString: {PDI.TeletypeTypeString}");
                Console.WriteLine($"PDI.TeletypeSubtype: {PDI.TeletypeSubtype}");
                Console.WriteLine($"PDI.TeletypeSubtypeString: {PDI.TeletypeSubtypeString}");
                Console.WriteLine($"PDI.NumberError: {PDI.NumberError}");
                Console.WriteLine($"PDI.VerSoft: {PDI.VerSoft}");
                Console.WriteLine($"PDI.BitStart: {PDI.BitStart}");
                Console.WriteLine($"PDI.FreeMemDflt: {PDI.FreeMemDflt}");
                Console.WriteLine($"PDI.LoggerRegEvents: {PDI.LoggerRegEvents}");
                Console.WriteLine($"PDI.TempLowWarning: {PDI.TempLowWarning}");
                Console.WriteLine($"PDI.TempHighWarning: {PDI.TempHighWarning}");
                // The fields inside this test, and inside the matching test below, are printed
                // only when VerSoft is 1300 or more.
                if (PDI.VerSoft >= 1300)
                {
                    Console.WriteLine($"PDI.VoltLowWarning: {PDI.VoltLowWarning}");
                    Console.WriteLine($"PDI.VoltHighWarning: {PDI.VoltHighWarning}");

                    Console.WriteLine($"PDI.GravityMax: {PDI.GravityMax}");
                    Console.WriteLine($"PDI.GravityZero: {PDI.GravityZero}");
                    Console.WriteLine($"PDI.SelectedCurveType: {PDI.SelectedCurveType}");
                    Console.WriteLine($"PDI.SelectedCurveNum: {PDI.SelectedCurveNum}");
                }
                Console.WriteLine($"PDI.SummaryMemory: {PDI.SummaryMemory}");
                Console.WriteLine($"PDI.Status: {PDI.Status}");
                Console.WriteLine($"PDI.ErrorBlocks: {PDI.ErrorBlocks}");
                Console.WriteLine($"PDI.LightOn: {PDI.LightOn}");
                Console.WriteLine($"PDI.Countdown: {PDI.Countdown}");
                Console.WriteLine($"PDI.Joystick: {PDI.Joystick}");
                Console.WriteLine($"PDI.Oz: {PDI.Oz}");
                Console.WriteLine($"PDI.cs: {PDI.cs}");
                Console.WriteLine($"PDI.k: {PDI.k}");
                Console.WriteLine($"PDI.Strain: {PDI.Strain}");
                Console.WriteLine($"PDI.Temperature: {PDI.Temperature}");
                Console.WriteLine($"PDI.Voltage: {PDI.Voltage}");
                Console.WriteLine($"PDI.TurboMode: {PDI.TurboMode}");
                if (PDI.VerSoft >= 1300)
                {
                    Console.WriteLine($"PDI.ReglamentReadingsMemoryFull: {PDI.ReglamentReadingsMemoryFull}");
                    Console.WriteLine($"PDI.ServiceReadingsMemoryFull: {PDI.ServiceReadingsMemoryFull}");
                    Console.WriteLine($"PDI.EventReadingsMemoryFull: {PDI.EventReadingsMemoryFull}");
                    Console.WriteLine($"PDI.SunTempKoef: {PDI.SunTempKoef}");
                    Console.WriteLine($"PDI.SunNoPres_Umin: {PDI.SunNoPres_Umin}");
                    Console.WriteLine($"PDI.SunNoPres_Umax: {PDI.SunNoPres_Umax}");
                    Console.WriteLine($"PDI.SunWithPres_Umin: {PDI.SunWithPres_Umin}");
                    Console.WriteLine($"PDI.SunWithPres_Umax: {PDI.SunWithPres_Umax}");
                    Console.WriteLine($"PDI.Tekull: {PDI.Tekull}");
                }
                Console.WriteLine();
            }
            else if (regType == 201)
            {
                re = await this.ReadBlock(0);
            }
            // Taking the semaphore means the TCP receive timeout is reset to 1000 ms only between
            // exchanges, never while SendUInt16Value or GetUInt16Value holds the link.
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Performs the same register-parameter read as ReadZone1 without reading any block, then
        /// restores the 1000 ms TCP receive timeout.
        /// </summary>
        public async Task ReadZone2(string fileName)
        {
            REG_PARAMETER_ANS REG_PARAMETER_ANS3 = await this.ReadRegParameters();
            byte RegEventNum2 = Convert.ToByte(REG_PARAMETER_ANS3.EventCount),
                  regType2 = Convert.ToByte(REG_PARAMETER_ANS3.RegTypeByte);
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Same sequence as ReadZone2: one register-parameter read followed by the TCP timeout
        /// reset.
        /// </summary>
        public async Task ReadZone3(string fileName)
        {
            // прочитать параметры события
            REG_PARAMETER_ANS REG_PARAMETER_ANS = await this.ReadRegParameters();
            byte RegEventNum = Convert.ToByte(REG_PARAMETER_ANS.EventCount),
                  regType = Convert.ToByte(REG_PARAMETER_ANS.RegTypeByte);
            // если подключен то...
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// The read timeout is applied to both the serial _port and the network client, whichever is
        /// open. This happens outside the semaphore.
        /// </summary>
        private void SetReadTimeOut(int timeOut)
        {
            if (_getPort() != null && _getPort().IsOpen)
            {
                _getPort().ReadTimeout = timeOut;
            }
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                this._tcpClient.ReceiveTimeout = timeOut;
            }
        }
        /// <summary>
        /// Sets a 2000 ms read timeout on every open link, serial and TCP alike, the same way
        /// SetReadTimeOut applies its argument.
        /// </summary>
        private void SetDefaultReadTimeOut()
        {
            if (_getPort() != null && _getPort().IsOpen)
            {
                _getPort().ReadTimeout = 2000;
            }
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                this._tcpClient.ReceiveTimeout = 2000;
            }
        }
        /// <summary>
        /// The write timeout goes to the serial _port when one exists and to the network client only
        /// otherwise.
        /// </summary>
        private void SetWriteTimeOut(int timeOut)
        {
            if (this._port != null)
            {
                this._port.WriteTimeout = timeOut;
            }
            else if (this._tcpClient != null && this._tcpClient.Connected)
            {
                this._tcpClient.SendTimeout = timeOut;
            }
        }
        public async Task ReadBlocksToFile(int firstBlock, int lastBlock, string fileName, string marker)
        {
            // On a serial link ReadBlock raises the port read timeout to 5000 ms for each block,
            // so this 3000 ms value lasts past the first block only on TCP.
            this.SetReadTimeOut(3000);
            // Reads the blocks from firstBlock up to lastBlock, excluding lastBlock. For example,
            // 0 and 4 read blocks 0 to 3, and when firstBlock is not below lastBlock no block is
            // read.
            for (int i = firstBlock; i < lastBlock; i++)
            {
                ReadBlockResult readBlockResult = await this.ReadBlock(i);
                Console.WriteLine($"readBlockResult.BlockNumber {readBlockResult.BlockNumber}");
            }
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }
        public async Task ReadErrBlocks()
        {
            // Reads block 8191 and then block 8190, in that order. A failed request surfaces as
            // the exception thrown by ReadBlock.
            ReadBlockResult readBlockResult1 = await this.ReadBlock(8191),
                readBlockResult2 = await this.ReadBlock(8190);
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }

        public async Task ReadMemoryParameters()
        {
            // ReadFlashAnalysis supplies the flash geometry, and each field is widened to long
            // before being printed.
            MemoryAnalysis_ANS MemoryAnalysis_ANS = await this.ReadFlashAnalysis();
            long BlockSize = MemoryAnalysis_ANS.BlockSize,
                SectorSize = MemoryAnalysis_ANS.SectorSize,
                SectorCount = MemoryAnalysis_ANS.SectorCount,
                BlockSectorCount = MemoryAnalysis_ANS.BlockSectorCount,
                BlockBlockframCount = MemoryAnalysis_ANS.BlockBlockframCount,
                SectorBlockframCount = MemoryAnalysis_ANS.SectorBlockframCount,
                Size = MemoryAnalysis_ANS.MemorySize;
            Console.WriteLine($"MemoryAnalysis_ANS.BlockSize {BlockSize}");
            Console.WriteLine($"MemoryAnalysis_ANS.SectorSize {SectorSize}");
            Console.WriteLine($"MemoryAnalysis_ANS.SectorCount {SectorCount}");
            Console.WriteLine($"MemoryAnalysis_ANS.BlockSectorCount {BlockSectorCount}");
            Console.WriteLine($"MemoryAnalysis_ANS.BlockBlockframCount {BlockBlockframCount}");
            Console.WriteLine($"MemoryAnalysis_ANS.SectorBlockframCount {SectorBlockframCount}");
            Console.WriteLine($"MemoryAnalysis_ANS.Size {Size}");
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
        }

        public async Task ClearFlash()
        {
            // Repeats the whole erase request, with no attempt limit, until a reply reports
            // Accepted. Between attempts the TCP receive timeout is put back to 1000 ms.
            while (true)
            {
                BUPAns BUPAns = await this.SendClearFlash(0, 0);
                if (BUPAns.Accepted)
                    break;
                if (this._tcpClient != null && this._tcpClient.Connected)
                {
                    semaphoreSlim.Wait();
                    _tcpClient.ReceiveTimeout = 1000;
                    semaphoreSlim.Release();
                }
            }
        }
        /// <summary>
        /// Выполняет запрос стирания секторов (блоков)
        /// </summary>
        /// <param name="firstBlockAdr">Номер первого блока</param>
        /// <param name="blockCount">Количество блоков</param>
        /// <returns>Результат выполнения задачи</returns>
        public async Task<BUPAns> SendClearFlash(ushort firstBlockAdr, ushort blockCount)
        {
            // An erase answers slowly, so the read timeout is raised to 10 s for this exchange and
            // lowered to 1 s afterwards.
            this.SetReadTimeOut(10000);
            // Only the low 8 bits of firstBlockAdr are sent as the address byte; for example, 300
            // is sent as 44. blockCount goes out unchanged as the 16-bit value.
            BsiAns bsiAns = await this.SendUInt16Value(BsiCommand.ClearSectorCmd, (byte)firstBlockAdr, blockCount);
            // The reply is built from Data alone unless Receiving is set, in which case ExtraData
            // is passed along as well.
            BUPAns bUPAns = !bsiAns.Receiving ? new BUPAns(bsiAns.Data) : new BUPAns(bsiAns.Data, bsiAns.ExtraData);
            this.SetReadTimeOut(1000);
            return bUPAns;
        }

        public async Task<byte[]> ReadFlash(uint adrress, ushort size)
        {
            // The first request sets the address. Bits 16–19 become the address byte and the low
            // 16 bits become the value; for example, 0x12345 is sent as address 1 and value
            // 0x2345.
            BsiAns ansAdr = await this.SendUInt16Value(BsiCommand.FlashMemberRdWrCmd, (byte)(adrress >> 16 & 15U), (ushort)adrress);
            if (ansAdr.Result != BsiResult.BSI_RES_OK)
            {
                // When the address request fails, the device's error register is read repeatedly,
                // with a clear-errors command sent after each non-OK read, until it reports OK.
                ansAdr.Result = BsiResult.BSI_RES_OK;
                while ((BsiResult)await this.GetUInt16Value(BsiCommand.ErrorMassageCmd, (byte)0) != BsiResult.BSI_RES_OK)
                    await this.SendCommandToToolBsi(BsiCommand.ClearErrorMassagesCmd);
            }
            // The second request asks for the data. Its address byte is 160 plus half the byte
            // count; for example, 120 bytes give 160 + 60 = 220. The bytes come back in ExtraData.
            BsiAns ans = await this.SendUInt16Value(BsiCommand.FlashMemberRdWrCmd, (byte)(160U + size / 2U), (ushort)adrress);
            return ans.ExtraData;
        }
        /// <summary>
        /// Выполняет запрос на чтение блока данных
        /// </summary>
        /// <param name="blockNum">Номер блока</param>
        /// <returns>Результат выполнения задачи</returns>
        public async Task<ReadBlockResult> ReadBlock(int blockNum)
        {
            // Without a connected TCP client the serial port must exist here, because its read
            // timeout is set to 5000 ms with no null check.
            if (!(this._tcpClient != null && this._tcpClient.Connected))
            {
                _port.ReadTimeout = 5000;
            }
            // The low 8 bits of blockNum become the address byte, and the bits above them are
            // shifted left by 7 to form the value. For example, 8191 (0x1FFF) is sent as address
            // 255 and value 31 × 128 = 3968.
            BsiAns bsiAns1 = await this.SendUInt16Value(BsiCommand.BlockFlashCmd, (byte)blockNum, (ushort)((uint)blockNum >> 8 << 7));
            if (bsiAns1.Result == BsiResult.BSI_RES_OK)
            {
                BsiAns bsiAns2 = default(BsiAns);
                // After the block request is accepted, the process command is sent until it
                // reports OK, and the block data arrives in ExtraData of that final reply.
                do
                {
                    bsiAns2 = await this.SendUInt16Value(BsiCommand.ProcessBlockFlashCmd, (byte)0, (ushort)0);
                }
                while (bsiAns2.Result != BsiResult.BSI_RES_OK);
                return new ReadBlockResult(bsiAns2.ExtraData);
            }
            else
            {
                // Any non-OK reply to the block request is raised as a general Exception rather
                // than returned.
                throw new Exception("Ошибка чтения блока памяти!!!");
            }
        }
        /// <summary>
        /// Выполняет запрос записи параметров регистрации
        /// </summary>
        /// <param name="start">Начало регистрации</param>
        /// <param name="step">Шаг регистрации</param>
        /// <param name="end">Окончание регистрации</param>
        /// <returns>Результат выполнения задачи</returns>
        public async Task<REG_PARAMETER_ANS> WriteRegParameter(DateTime start, DateTime? end, decimal step)
        {
            // Seven 16-bit words are prepared: the encoded step in 0–1, the span flags in 2, the
            // start time in 3–4 and the end time in 5–6.
            ushort[] buff = new ushort[7];
            // The step is encoded with IGN43's EncodeFloat, and its 4 bytes are split into two
            // words, with bytes 0–1 going to buff[0] and bytes 2–3 to buff[1].
            byte[] bytes = BitConverter.GetBytes(new IGN43().EncodeFloat((float)step));
            buff[0] = BitConverter.ToUInt16(bytes, 0);
            buff[1] = BitConverter.ToUInt16(bytes, 2);
            if (end.HasValue)
            {
                byte spanFlags = 0;
                TimeSpan timeSpan = new TimeSpan(end.Value.Ticks - start.Ticks);
                // Flag 16 marks a span of at least 365 days and flag 32 a span of at least 65535
                // seconds. For example, a 2-day span of 172800 s sets only flag 32, so buff[2]
                // becomes 32.
                if (timeSpan.TotalDays >= 365.0)
                    spanFlags |= (byte)16;
                if (timeSpan.TotalSeconds >= 65535.0)
                    spanFlags |= (byte)32;
                buff[2] = (ushort)spanFlags;
                bsi_data_convertor convertor;
                // custom_time with convert_type.ann supplies the reference moment, and start and
                // end are both stored as whole seconds elapsed since it.
                DateTime dateTime = convertor.custom_time<DateTime>(bsi_data_convertor.convert_type.ann);
                ushort[] numArray = buff;
                timeSpan = new TimeSpan(start.Ticks - dateTime.Ticks);
                int Data = (int)(ulong)timeSpan.TotalSeconds;
                Span<ushort> first = ((Span<ushort>)numArray).Slice(3);
                // The start-time seconds are written into buff[3] and buff[4] without byte
                // swapping, and the same is done below for the end time in buff[5] and buff[6].
                convertor.convert_value_to_bivalve_without_swaping(Data, first);
                ushort[] numArray3 = buff;
                timeSpan = new TimeSpan(end.Value.Ticks - dateTime.Ticks);
                int Data3 = (int)(ulong)timeSpan.TotalSeconds;
                Span<ushort> first3 = ((Span<ushort>)numArray3).Slice(5);
                convertor.convert_value_to_bivalve_without_swaping(Data3, first3);
            }
            else
                buff[2] = (ushort)0;
            // On TCP only the receive timeout is raised to 3 s; otherwise both serial timeouts are
            // raised through the helpers.
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                this._tcpClient.ReceiveTimeout = 3000;
            }
            else
            {
                this.SetWriteTimeOut(3000);
                this.SetReadTimeOut(3000);
            }
            BsiAns bsiAns1 = default(BsiAns);
            // Each round first sends the write command and then sends buff[0], buff[1] and buff[2]
            // under commands numbered 48, 49 and 50. A failed word ends the round early, and the
            // whole round is repeated until the last reply received is OK.
            do
            {
                await this.SendCommandToToolBsi(BsiCommand.WriteRegParametersCmd);
                for (int i = 0; i < 3; i++)
                {
                    BsiCommand cmd = (BsiCommand)((uint)i + 48U);
                    bsiAns1 = await this.SendUInt16Value(cmd, (byte)0, buff[i]);
                    if (bsiAns1.Result != BsiResult.BSI_RES_OK)
                        break;
                }
            }
            while (bsiAns1.Result != BsiResult.BSI_RES_OK);
            // The parameters are read back after writing, and that read also sets the read timeout
            // to 1 s on every open link.
            REG_PARAMETER_ANS REG_PARAMETER_ANS = await this.ReadRegParameters();
            // The 1000 ms read and write timeouts are restored only when a serial _port object
            // exists.
            if (this._port != null)
            {
                this.SetWriteTimeOut(1000);
                this.SetReadTimeOut(1000);
            }
            return REG_PARAMETER_ANS;
        }
        /// <summary>
        /// Выполняет запрос чтения параметров регистрации
        /// </summary>
        /// <returns>Результат выполнения задачи</returns>
        public async Task<REG_PARAMETER_ANS> ReadRegParameters()
        {
            // The parameters are parsed from ExtraData of a single exchange with address 0 and
            // value 0. No check of the result code is made here.
            BsiAns bsiAns = await this.SendUInt16Value(BsiCommand.RegParametersCmd, (byte)0, (ushort)0);
            REG_PARAMETER_ANS REG_PARAMETER_ANS = new REG_PARAMETER_ANS(bsiAns.ExtraData);
            if (this._tcpClient != null && this._tcpClient.Connected)
            {
                semaphoreSlim.Wait();
                _tcpClient.ReceiveTimeout = 1000;
                semaphoreSlim.Release();
            }
            // After the TCP reset above, the 1 s read timeout is applied to every open link, the
            // serial port included.
            this.SetReadTimeOut(1000);
            return REG_PARAMETER_ANS;
        }

        /// <summary>
        /// Sends the command with address 0 and value 0, repeating it without limit until the reply
        /// reports BSI_RES_OK.
        /// </summary>
        public async Task SendCommandToToolBsi(BsiCommand cmd)
        {
            BsiAns bsiAns;
            do
            {
                bsiAns = await this.SendUInt16Value(cmd, (byte)0, (ushort)0);
            }
            while (bsiAns.Result != BsiResult.BSI_RES_OK);
        }
        public async Task<BsiAns> SendUInt16Value(BsiCommand cmd, byte adr, ushort val)
        {
            try
            {
                BsiAns ans = default(BsiAns);
                // The semaphore is held until the reply has been read, because the finally block
                // runs only after the awaited Task.Run finishes. This keeps other callers from
                // interleaving frames on the link.
                this.semaphoreSlim.Wait();
                
                // The request frame is the address byte, then the command byte, then the int 1 as
                // 4 little-endian bytes, then the 16-bit value as 2 bytes, which makes 8 bytes in
                // all. The same layout is written to the network stream and to the serial _port.
                byte[] buff = new byte[2]
                {
            adr,
            (byte) cmd
                };
                // The constant 1 is sent as the 4-byte field, in the byte order of BitConverter,
                // between the command byte and the value.
                byte[] bytes = BitConverter.GetBytes(1);
                if (this._tcpClient != null && this._tcpClient.Connected)
                {
                    this._tcpClient.GetStream().Write(buff, 0, buff.Length);
                    _tcpClient.GetStream().Write(bytes, 0, bytes.Length);
                    byte[] bytes1 = BitConverter.GetBytes(val);
                    this._tcpClient.GetStream().Write(bytes1, 0, bytes1.Length);
                }
                else
                {
                    this._port.Write(buff, 0, 2);
                    this._port.Write(bytes, 0, 4);
                    byte[] bytes2 = BitConverter.GetBytes(val);
                    this._port.Write(bytes2, 0, 2);
                }
                // The same answer object is refilled by every GetOkStatus call, so it always holds
                // the latest reply.
                ampG39tf.ValueAnswer B = new ampG39tf.ValueAnswer();
                return await Task.Run(() =>
                {
                    if (this._tcpClient != null && this._tcpClient.Connected)
                    {
                        GetOkStatus(_tcpClient.GetStream(), adr, cmd, B);
                        int retryCount = 0;
                        // After the first status read, GetOkStatus is called again every 10 ms for
                        // as long as Status.Item2 is nonzero.
                        for (int i = 0; (i > 5) || B.Status.Item2 != 0;)
                        {
                            GetOkStatus(_tcpClient.GetStream(), adr, cmd, B);
                            Thread.Sleep(10);
                            retryCount++;
                        }
                        ans = B.Answer;
                        // A pause of 50 ms follows each completed exchange before the reply is
                        // returned and the semaphore released.
                        Thread.Sleep(50);
                        return ans;
                    }
                    else if (_port.IsOpen)
                    {
                        GetOkStatus(_port.BaseStream, adr, cmd, B);
                        int retryCount = 0;
                        // The serial branch repeats the status read every 10 ms while the first
                        // byte of Status.ByteArray is nonzero.
                        for (int i = 0; (i > 5) || B.Status.ByteArray[0] != 0;)
                        {
                            GetOkStatus(_port.BaseStream, adr, cmd, B);
                            Thread.Sleep(10);
                            retryCount++;
                        }
                        ans = B.Answer;
                        Thread.Sleep(50);
                        return ans;
                    }
                    // When no link is open, the default BsiAns is returned without any read.
                    return ans;
                });
            }
            catch (Exception ex)
            {
                Exception exception1 = ex;
                // The original exception's type, message, source, stack trace and target site are
                // folded into a new exception text, which is thrown after a 500 ms pause.
                Exception exception = new Exception("Type: " + exception1.GetType().ToString() + "\rMessage: " + exception1.Message + "\rSource: " + exception1.Source + "\rStackTrace: " + exception1.StackTrace + "\rTargetSite: " + exception1.TargetSite);
                Thread.Sleep(500);
                throw new Exception("Ошибка записи!!!\r" + (exception.TargetSite != null ? exception.TargetSite.Name : "") + "\r" + exception.ToString());
            }
            finally
            {
                this.semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Выполняет запрос чтения параметра
        /// </summary>
        /// <param name="cmd">Команда</param>
        /// <param name="adr">Адрес</param>
        /// <returns>Результат выполнения задачи</returns>
        public async Task<ushort> GetUInt16Value(BsiCommand cmd, byte adr)
        {
            try
            {
                this.semaphoreSlim.Wait();
                // A read request is only the address byte followed by the command byte, with no
                // length or value field.
                byte[] buff = new byte[2] { adr, (byte)cmd };
                if (this._tcpClient != null && this._tcpClient.Connected)
                {
                    this._tcpClient.GetStream().Write(buff, 0, buff.Length);
                }
                else
                {
                    this._port.Write(buff, 0, 2);
                }
                Queue<ampG39tf.ReadPacket> BuffQueue = new Queue<ampG39tf.ReadPacket>();
                return await Task.Run(() =>
                {
                    if (_tcpClient != null && this._tcpClient.Connected)
                    {
                        BuffQueue.Clear();
                        // StreamResolveBus fills the queue with parsed packets, and the first one
                        // with status OK and Result set is converted to a ushort.
                        StreamResolveBus(_tcpClient.GetStream(), adr, cmd, BuffQueue);
                        foreach (ampG39tf.ReadPacket packet in BuffQueue)
                        {
                            ampG39tf.ReadPacket B = packet;
                            if (B != null && B.packetType == DXSTATUS.OK && B.Result)
                                return B.ParseValue<ushort>();
                        }
                        // Zero is also returned when no packet qualifies, so a caller cannot tell
                        // a real zero value from a missing answer.
                        return (ushort)0;
                    }
                    else if (this._port != null && this._port.IsOpen)
                    {
                        BuffQueue.Clear();
                        StreamResolveBus(this._port.BaseStream, adr, cmd, BuffQueue);
                        foreach (ampG39tf.ReadPacket packet in BuffQueue)
                        {
                            ampG39tf.ReadPacket B = packet;
                            if (B != null && B.packetType == DXSTATUS.OK && B.Result)
                                return B.ParseValue<ushort>();
                        }
                        return (ushort)0;
                    }
                    else
                        return (ushort)0;
                });
            }
            catch (Exception ex)
            {
                Thread.Sleep(500);
                // A failure is wrapped in a new exception carrying the target-site name and the
                // full original text, after a 500 ms pause.
                throw new Exception("Ошибка чтения!!!\r" + (ex.TargetSite != null ? ex.TargetSite.Name : "") + "\r" + ex.ToString());
            }
            finally
            {
                this.semaphoreSlim.Release();
            }
        }

        public async Task ReadToolID()
        {
            try
            {
                // This command is sent before the _port scan. It goes over whatever link is open at
                // that moment.
                await this.SendCommandToToolBsi(BsiCommand.SetOldImportResultCmd);
                // The existing link is then closed, so the scan below always starts from a fresh
                // serial _port.
                if (_port != null && _port.IsOpen)
                {
                    // The semaphore is awaited before the link is closed so that no exchange is
                    // still using it.
                    await semaphoreSlim.WaitAsync();
                    _port.ReadTimeout = 200;
                    _port.Close();
                    _port.Dispose();
                    _port = null;
                    semaphoreSlim.Release();
                }
                else if (_tcpClient != null && _tcpClient.Connected)
                {
                    await semaphoreSlim.WaitAsync();
                    _tcpClient.ReceiveTimeout = 200;
                    _tcpClient.Close();
                    _tcpClient.Dispose();
                    _tcpClient = null;
                    semaphoreSlim.Release();
                }
                int recCount = 0,
                  countRecTryCount = 0,
                  freeMemPart = 0,
                  occupiedMemPart = 0,
                  eventMin;
                ushort[] eventOldNewBuff;
                // Each listed COM _port is tried at 38400 baud with a 200 ms timeout. The first
                // _port that answers every query is closed and ends the scan. A _port that throws is
                // counted and skipped.
                foreach (int portNumber in this.GetPortsArray())
                {
                    try
                    {
                        // The scan tries the names COM1, COM2 and so on, taken from the port
                        // numbers in the list.
                        string portName = $"COM{portNumber}";
                        // An existing port object is renamed and reused, while a missing one is
                        // created at 38400 baud. Because the earlier close sets _port to null, the
                        // first port tried is always newly created.
                        if (this._port != null)
                        {
                            await this.semaphoreSlim.WaitAsync();
                            if (this._port.IsOpen)
                                this._port.Close();
                            this._port.PortName = portName;

                            semaphoreSlim.Release();
                        }
                        else
                            _port = new SerialPort(portName, 38400);
                        await semaphoreSlim.WaitAsync();
                        try
                        {
                            _port.ReadTimeout = 200;
                            _port.Open();
                        }
                        finally
                        {
                            // The semaphore is released before the queries below, because
                            // GetUInt16Value takes it itself and would block forever if it were
                            // still held.
                            semaphoreSlim.Release();
                        }
                        ushort toolStatus = await this.GetUInt16Value(BsiCommand.ToolStatusCmd, (byte)0);
                        // The event-number address is toolStatus minus 1, floored at zero; for
                        // example, a status of 3 queries address 2 and a status of 0 queries
                        // address 0.
                        eventMin = (int)await this.GetUInt16Value(BsiCommand.RegEventNumCmd, (byte)(toolStatus >= 1 ? toolStatus - 1 : toolStatus));
                        eventOldNewBuff = new ushort[2]
                        {
                            await this.GetUInt16Value(BsiCommand.RegEventNumCmd, (byte) 0),
                            await this.GetUInt16Value(BsiCommand.RegEventNumCmd, (byte) 1)
                        };
                        recCount = (int)await this.GetUInt16Value(BsiCommand.RecCountCmd, (byte)0);
                        freeMemPart = (int)await this.GetUInt16Value(BsiCommand.FreeMemPartCmd, (byte)0);
                        occupiedMemPart = (int)await this.GetUInt16Value(BsiCommand.OccupiedMemPartCmd, (byte)0);
                        // On success the port is closed and disposed and _port is set to null, so
                        // another link has to be opened before any further exchange.
                        semaphoreSlim.Wait();
                        _port.Close();
                        _port.Dispose();
                        _port = null;
                        semaphoreSlim.Release();
                        break;
                    }
                    catch (Exception)
                    {
                        // A port that throws is only counted. The loop moves on, and the next port
                        // name reuses the same SerialPort object.
                        ++countRecTryCount;
                    }
                }
            }
            catch (Exception ex)
            {
                Thread.Sleep(2000);
                // A failure outside the per-_port loop is delayed 2 s and rethrown with only its
                // message.
                throw new Exception("Last Memory error:" + ex.Message);
            }
        }

        public async Task<byte[]> ReadToolData(byte adr)
        {
            // The flash offset is BlockSize × BlockBlockframCount × adr in uint arithmetic; for
            // example, 512 × 4 × 3 = 6144.
            MemoryAnalysis_ANS MemoryAnalysis_ANS = await this.ReadFlashAnalysis();
            uint totalByteCount = (uint)MemoryAnalysis_ANS.BlockSize * (uint)MemoryAnalysis_ANS.BlockBlockframCount * (uint)adr;
            // 120 bytes are requested, which ReadFlash turns into address byte 160 + 60 = 220.
            ushort size = 120;
            return await this.ReadFlash(totalByteCount, size);
        }

        public RegData GetRegData(byte[] arr)
        {
            RegData regData = new RegData()
            {
                Time = DateTime.Now,
                HasData = true,
                HasNewData = true
            };
            // DataA is left empty and DataB receives one little-endian word per byte pair. With 5
            // bytes, for example, DataB gets 2 words and the last byte is ignored.
            regData.DataA = new ushort[0];
            regData.DataB = new ushort[arr.Length / 2];
            BinaryReader reader = new BinaryReader(new MemoryStream(arr));
            for (int i = 0; i < regData.DataB.Length; i++)
            {
                // The cast to char and back to ushort keeps the 16-bit value unchanged.
                regData.DataB[i] = (char)reader.ReadUInt16();
            }
            SetCounter(regData, -1);
            return regData;
        }

        /// <summary>
        /// Wraps the raw data with the config and the tablet into one record at 0L, then calls
        /// channel calculation before curve calculation, in that order.
        /// </summary>
        public OneStepRecord GetToolRecord(Planshet plt, PriborConfig cfg, RegData rd)
        {
            RegistredData data = new RegistredData(rd, cfg, plt);
            OneStepRecord record = new OneStepRecord(0L);

            record.AddData(data);
            record.CalculateChanels(cfg, plt);
            record.CalculateCurves(plt);
            return record;
        }
    }
}
