using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace PrivaVio
{
    /// <summary>
    /// The members the other pieces of EnergyAutonom use and none of them holds, written from their
    /// uses: the link (serial port or TCP), the BSI request/answer exchange, the simulation answers
    /// and the texts of the reading steps.
    /// </summary>
    public abstract partial class EnergyAutonom
    {
        /// <summary>
        /// Address and port of the tool's TCP link (ConnectToTcp): the tool's own address unless the
        /// plug-in's settings (DefaultTcpHost/DefaultTcpPort) point it elsewhere.
        /// </summary>
        public static string DefaultTcpHost = "192.168.1.1";
        public static int DefaultTcpPort = 23;
        public string TcpHost { get; set; } = DefaultTcpHost;
        public int TcpPort { get; set; } = DefaultTcpPort;

        /// <summary>
        /// The port name Connect takes for the TCP link instead of a COM port.
        /// </summary>
        public const string TcpPortName = "TCP";

        /// <summary>
        /// Answer data of a reset in simulation, and of a BSI answer completed in simulation.
        /// </summary>
        private byte[] simAnswerData = new byte[1024];
        private byte[] bsiData = new byte[0];

        /// <summary>
        /// The answer the simulator gives to the last command (AnsSimulator.Simulate).
        /// </summary>
        protected byte[] SimulatedAnswer = new byte[0];

        /// <summary>
        /// Memory area that the flash commands address (the BSI address of CLEAR_FLASH).
        /// </summary>
        protected byte MemType => MainBlock_BsiAdr;

        /// <summary>
        /// Until this time the panel's polling of the tool waits (a long memory read runs).
        /// </summary>
        public DateTime PollingSuspendedUntil { get; private set; }

        private bool exchangeLocked;

        const string BridenoMessageFildName = "File: ";
        const string EnergyAutonomReadingMessage = "Reading the recorder's data...";
        const string EnergyAutonomReadingCompliteMessage = "Reading complete";
        const string EnergyAutonomVerifyLogMessage = "Verify: ";
        const string EnergyAutonomVerifyingMessage = "Verifying the recorder's data...";
        const string EnergyAutonomVerifyCompliteMessage = "Verification complete";
        const string EnergyAutonomFullReadingMessage = "Reading the recorder's whole memory...";

        protected void SuspendPolling(int ms)
        {
            PollingSuspendedUntil = DateTime.Now.AddMilliseconds(ms);
        }

        /// <summary>
        /// Drops what the link has received and not read yet.
        /// </summary>
        protected void ClearReceiveBuffer()
        {
            _inputBuffer = new byte[0];
            _clien_DiscardBuffers();
            if (_tcpClient != null && _tcpClient.Connected)
            {
                var s = _tcpClient.GetStream();
                var skip = new byte[256];
                while (s.DataAvailable)
                    s.Read(skip, 0, skip.Length);
            }
        }

        /// <summary>
        /// After a memory download the tool is reset back to its normal mode.
        /// </summary>
        public void RunBootMode()
        {
            if (enableSimulation || _tcpClient != null && _tcpClient.Connected || _port != null && _port.IsOpen)
                _SendReset();
        }

        //////////////////////////////////////////////////////////////////
        // Link

        private void OpenComPort(string port)
        {
            _Connect(port);
        }

        /// <summary>
        /// Takes the link for one exchange; false when another exchange has it (wait: whether to wait for it).
        /// </summary>
        private bool TryLockExchange(string who, bool wait)
        {
            if (!semaphoreSlim.Wait(wait ? Timeout.Infinite : 0))
                return false;
            exchangeLocked = true;
            return true;
        }

        private void UnlockExchange()
        {
            if (!exchangeLocked)
                return;
            exchangeLocked = false;
            semaphoreSlim.Release();
        }

        /// <summary>
        /// The RS-232 console of the controller: the serial port with the given read timeout.
        /// </summary>
        private void OpenRS232Console(int timeout)
        {
            if (enableSimulation)
                return;
            if (_getPort() == null)
                throw new Exception("Ошибка отправления данных в SerialPort");
            if (!_getPort().IsOpen)
                _getPort().Open();
            _getPort().ReadTimeout = timeout;
        }

        private void CloseRS232Console()
        {
            if (_getPort() != null && _getPort().IsOpen)
                _getPort().ReadTimeout = 2000;
        }

        private void _switchHardCashMode(SerialPort port)
        {
            // Hardware handshake off: the tool's link has no RTS/CTS lines.
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;
            port.WriteTimeout = 2000;
            port.Open();
        }

        /// <summary>
        /// Checks that the tool answers on the link: an ECHO of two bytes, waiting up to timeout ms.
        /// </summary>
        private void _SendEnterCodes(SerialPort port, int timeout)
        {
            port.ReadTimeout = timeout;
            var echo = SendDataAndReadResponse(new byte[] { 0x55, 0xAA });
            port.ReadTimeout = 2000;
            if (echo == null || echo.Length != 2 || echo[0] != 0x55 || echo[1] != 0xAA)
                throw new Exception("Прибор не отвечает на " + port.PortName);
        }

        /// <summary>
        /// Starts the tool's measuring mode.
        /// </summary>
        private void _sendReqMFModeCode(SerialPort port)
        {
            _SendComandGetAns(BsiCommand.START_MEASURE, ToolAdr, BUP_BsiAdr, new byte[0]);
        }

        private void _Disconnect(SerialPort port)
        {
            if (port.IsOpen)
                port.Close();
            port.Dispose();
            _setPort(null);
        }

        //////////////////////////////////////////////////////////////////
        // Exchange

        /// <summary>
        /// Sends the data raw (the tool's stream).
        /// </summary>
        private void SendData(byte[] data)
        {
            if (enableSimulation)
                return;
            _getStream().Write(data, 0, data.Length);
        }

        /// <summary>
        /// ECHO: the tool sends the data back in its answer.
        /// </summary>
        private byte[] SendDataAndReadResponse(byte[] data)
        {
            return _SendComandGetAns(BsiCommand.ECHO, ToolAdr, BUP_BsiAdr, data).Data;
        }

        private void _SendComand(BsiCommand cmd, byte toolAdr, byte bsiAdr, byte[] data)
        {
            if (enableSimulation)
            {
                SimulatedAnswer = AnsSimulator.Simulate(cmd, data).Result;
                return;
            }
            _clien_DiscardBuffers();
            byte[] request = new BSIRequest().MakeRequest(toolAdr, bsiAdr, (byte)cmd, data ?? new byte[0]);
            _getStream().Write(request, 0, request.Length);
        }

        private BUPAns _SendComandGetAns(BsiCommand cmd, byte toolAdr, byte bsiAdr, byte[] data)
        {
            _SendComand(cmd, toolAdr, bsiAdr, data);
            return _ReadBupAns(bsiAdr);
        }

        private BsiAns _ReadBsiAns(byte bsiAdr)
        {
            var ans = new BsiAns();
            if (enableSimulation)
                SimulateAnswer(ans);
            else
                SerialBusAnswer(ans);
            return ans;
        }

        private BUPAns _ReadBupAns(byte bsiAdr)
        {
            return ReceiveAnswer();
        }

        /// <summary>
        /// One BUP answer from the link, or the simulator's answer in simulation.
        /// </summary>
        private BUPAns ReceiveAnswer()
        {
            var ans = new BUPAns();
            if (enableSimulation)
                SimulateAnswer(ans);
            else
                SerialBusAnswer(ans);
            return ans;
        }

        private BUPAns _SendReset()
        {
            return _SendComandGetAns(BsiCommand.RESET, ToolAdr, BUP_BsiAdr, new byte[0]);
        }

        private void _SetTime()
        {
            _SendComandGetAns(BsiCommand.WRITE_RTC, ToolAdr, BUP_BsiAdr, BUPTime.ToArr(DateTime.Now));
        }

        private DateTime _ReadTime()
        {
            var t = new BUPTime();
            t.Read(new MemoryStream(_SendComandGetAns(BsiCommand.READ_RTC, ToolAdr, BUP_BsiAdr, new byte[0]).Data));
            return t.Time;
        }

        /// <summary>
        /// The tool's calibration record into a file of the folder.
        /// </summary>
        private void _ReadClb(string path)
        {
            byte[] data = _SendComandGetAns(BsiCommand.READ_INNER_TOOL_CLB_RECORD, ToolAdr, BUP_BsiAdr, new byte[0]).Data;
            File.WriteAllBytes(Path.Combine(path, (ToolID != null ? ToolID.Mnem : GetType().Name) + ".clb"), data);
        }

        /// <summary>
        /// The three recording zones of the flash into files of the folder.
        /// </summary>
        private void _ReadFlashDataToFiles(string path)
        {
            ReadZone1(Path.Combine(path, "zone1.dat")).Wait();
            ReadZone2(Path.Combine(path, "zone2.dat")).Wait();
            ReadZone3(Path.Combine(path, "zone3.dat")).Wait();
        }

        //////////////////////////////////////////////////////////////////
        // Answers

        private void SerialBusAnswer(BsiAns ans)
        {
            ans.Read(_getStream());
        }

        private void SerialBusAnswer(BUPAns ans)
        {
            ans.Read(_getStream());
        }

        private void SimulateAnswer(BsiAns ans)
        {
            ans.Kvit = new Kvit(0);
            ans.Data = SimulatedAnswer;
        }

        private void SimulateAnswer(BUPAns ans)
        {
            ans.Kvit = new Kvit(0);
            ans.Flag1 = new Flag1State(0);
            ans.Flag2 = new Flag2State(0);
            ans.Flag3 = new Flag3State(0);
            ans.Data = SimulatedAnswer;
        }

        private async System.Threading.Tasks.Task SimulateBsiAnswer(BsiAns ans)
        {
            await CompleteBsiAns(ans);
            ans.Data = SimulatedAnswer;
        }

        private async System.Threading.Tasks.Task SimulateBupAnswer(BUPAns ans)
        {
            await ResetAnsAsync(ans);
            ans.Data = SimulatedAnswer;
        }

        //////////////////////////////////////////////////////////////////
        // Memory (block) exchange

        /// <summary>
        /// The memory layout of the tool's flash (block and sector sizes and counts), from its memory parameters.
        /// </summary>
        public async System.Threading.Tasks.Task<MemoryAnalysis_ANS> ReadFlashAnalysis()
        {
            if (MEMORY_PARAMETER == null)
            {
                var p = new MEMORY_PARAMETER();
                p.Read(new MemoryStream((await SendComandGetAns(BsiCommand.READ_MEMORY_PARAMETER, ToolAdr, BUP_BsiAdr, new byte[0])).Data));
                MEMORY_PARAMETER = p;
            }
            return new MemoryAnalysis_ANS(MEMORY_PARAMETER);
        }

        /// <summary>
        /// Numbers of the COM ports on this machine.
        /// </summary>
        public int[] GetPortsArray()
        {
            return SerialPort.GetPortNames()
                .Select(n => n.StartsWith("COM", StringComparison.OrdinalIgnoreCase) && int.TryParse(n.Substring(3), out int i) ? i : -1)
                .Where(i => i >= 0).ToArray();
        }

        /// <summary>
        /// Sends a command with its address byte and 16-bit value; the answer is one BsiAns.
        /// </summary>
        private void GetOkStatus(Stream s, byte adr, BsiCommand cmd, ampG39tf.ValueAnswer status)
        {
            var ans = new BsiAns();
            ans.Read(s);
            status.Answer = ans;
            status.Status = new ampG39tf.StatusWord(ans.Kvit.Value);
        }

        /// <summary>
        /// Reads the answers to a read command into the queue: one packet per BSI answer, OK when its acknowledge is 0.
        /// </summary>
        private void StreamResolveBus(Stream s, byte adr, BsiCommand cmd, System.Collections.Generic.Queue<ampG39tf.ReadPacket> queue)
        {
            var ans = new BsiAns();
            ans.Read(s);
            queue.Enqueue(new ampG39tf.ReadPacket(ans));
        }

        /// <summary>
        /// A frame read from the tool's memory is counted by no recorder.
        /// </summary>
        private static void SetCounter(Brideno.RegData rd, int counter)
        {
            rd.Counter = counter;
        }
    }
}
