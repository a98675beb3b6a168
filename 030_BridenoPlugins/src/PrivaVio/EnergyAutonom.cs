/*
 * Abstract device link that reaches hardware either through a serial port or a TCP client and
 * exposes async wrappers over synchronous private routines. Each public Task method runs its
 * private counterpart on the thread pool with Task.Run, so exceptions thrown there surface when
 * the caller awaits. The port, the TCP client and the shared input buffer are instance state used
 * by all of them, and Connect has to succeed first, since _getStream throws when neither transport
 * is usable. The simulation flag makes connect, disconnect and buffer discarding return early
 * without touching a port.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

#pragma warning disable
namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        /// <summary>
        /// When true, _Connect and DisConnect only log and return, and _clien_DiscardBuffers does
        /// nothing.
        /// </summary>
        private bool enableSimulation = false;
        /// <summary>
        /// Reset to an empty array when a TCP connection is made and before TO_BUP_EchoAns refills
        /// it.
        /// </summary>
        private byte[] _inputBuffer = new byte[0];
        private MEMORY_PARAMETER _mEMORY_PARAMETER;
        private ToolID _toolID;
        private byte[] _currentToolData;
        private TechBlock _TechBlock;
        private ErrBlockTable _errorBlockTable;
        private SerialPort _port;
        private TcpClient _tcpClient;
        /// <summary>
        /// Initial and maximum count are both 1, so at most one holder can be inside a guarded
        /// section at a time.
        /// </summary>
        protected SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        private static EnergyAutonom _singleton;
        private Action<string, bool> _logCallback;
        /// <summary>
        /// Each subclass supplies its own tool address.
        /// </summary>
        public abstract byte ToolAdr { get; }
        public bool EnableSimulation
        {
            get { return enableSimulation; }
            set { enableSimulation = value; }
        }

        /// <summary>
        /// Waits 10 ms, replaces _inputBuffer with the bytes of ans.Data in order, then runs
        /// ReadBupAns at BUP_BsiAdr and discards its result; a null ans or ans.Data throws.
        /// </summary>
        private async Task TO_BUP_EchoAns(BUPAns ans)
        {
            await Task.Delay(10);
            _inputBuffer = new byte[0];
            for (int i = 0; i < ans.Data.Length; i++)
            {
                _inputBuffer = _inputBuffer.Append(ans.Data[i]).ToArray();
            }
            await ReadBupAns(BUP_BsiAdr);
        }

        /// <summary>
        /// Returns after a 10 ms delay without reading ans.
        /// </summary>
        private async Task TO_BSI_EchoAns(BsiAns ans)
        {
            await Task.Delay(10);
        }

        /// <summary>
        /// Default addresses are 0, 1, 32 and 2; subclasses may override them.
        /// </summary>
        public virtual byte BUP_BsiAdr => 0;
        public virtual byte TechData_BsiAdr => 0x1;
        public virtual byte AccelData_BsiAdr => 32;
        public virtual byte MainBlock_BsiAdr => 0x2;

        public MEMORY_PARAMETER MEMORY_PARAMETER { get => _mEMORY_PARAMETER; set { _mEMORY_PARAMETER = value; } }

        public ToolID ToolID { get => _toolID; set { _toolID = value; } }

        public byte[] CurentToolData { get => _currentToolData; set { _currentToolData = value; } }

        public TechBlock TechBlock { get => _TechBlock; set { _TechBlock = value; } }

        public ErrBlockTable ErrBlockTable { get => _errorBlockTable; set { _errorBlockTable = value; } }

        public Action<string, bool> LogCallback { get => _logCallback; set => _logCallback = value; }

        /////////////////////////////////////////////////////////////////////////////////////////
        ///////////          СОЕДИНЕНИЕ             /////////////////////////////////
        private SerialPort _getPort() { return _port; }
        private void _setPort(SerialPort value) { _port = value; }
        public async Task Connect(string port)
        {
            // A port name equal to TcpPortName selects TCP; any other name takes the serial path.
            if (port == TcpPortName)
            {
                await ConnectToTcp();
                return;
            }
            await Task.Run(() => _Connect(port));
        }
        private async Task ConnectToTcp()
        {
            // TcpClient(host, port) connects synchronously and throws on failure, which reaches
            // the caller through the awaited task.
            await Task.Run(() =>
            {
                // Устанавливаем соединение с сервером
                _tcpClient = new TcpClient(TcpHost, TcpPort);
                // Clears any bytes left from an earlier session.
                _inputBuffer = new byte[0];
            });
        }
        private void _Connect(string port)
        {
            if (enableSimulation)
            {
                AddLog($"Имитация подключения по {port}");
                return;
            }

            // The new port is stored first because the following three calls each fetch it through
            // _getPort, and they run in this order.
            _setPort(new SerialPort(port, 1500000));
            _switchHardCashMode(_getPort());

            _SendEnterCodes(_getPort(), 2000);

            _sendReqMFModeCode(_getPort());
        }

        protected void AddLog(string msg, bool addAlarm = false)
        {
            // With no callback set, the message is dropped.
            LogCallback?.Invoke(msg, addAlarm);
        }

        public void DisConnect()
        {

            if (enableSimulation)
            {
                AddLog($"Отмена имитации подключения ");
                return;
            }

            // Only the serial port is handled here; a client created by ConnectToTcp stays as it
            // is.
            if (_getPort() != null)
            {

                _Disconnect(_getPort());

            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        ///////////          СТАНДАРТЫ ВСЯКИЕ           /////////////////////////////////
        public async Task<BUPAns> SendReset()
        {
            return await Task.Run(() => _SendReset());
        }
        private void _clien_DiscardBuffers()
        {
            // In simulation mode no port is touched; without a port the null-conditional calls do
            // nothing.
            if (enableSimulation) return;
            _getPort()?.DiscardInBuffer();
            _getPort()?.DiscardOutBuffer();
        }
        private Stream _getStream()
        {
            // TCP takes precedence: if both the client is connected and the serial port is open,
            // the TCP stream is returned.
            if (_tcpClient != null && _tcpClient.Connected)
            {
                return _tcpClient.GetStream();
            }

            if (_getPort() != null && _getPort().IsOpen)
            { return _getPort().BaseStream; }
            else
            {
                // Reached when there is no connected client and no open port.
                throw new Exception("Ошибка отправления данных в SerialPort");
            }
        }


        public async Task<byte[]> SendEcho(byte[] data)
        {
            // The response bytes come from SendDataAndReadResponse on a pool thread.
            return await Task.Run(() => SendDataAndReadResponse(data));
        }

        public async Task SendDataToPort(Byte[] data)
        {
            await Task.Run(() => SendData(data));
        }

        public async Task SendComand(BsiCommand cmd, byte toolAdr, byte bsiAdr, params byte[] data)
        {
            await Task.Run(() =>
            _SendComand(cmd, toolAdr, bsiAdr, data));
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        ///////////          СТАНДАРТНЫЕ ЗАПРОСЫ В БСИ           /////////////////////////////////
        public async Task<BUPAns> SendComandGetAns(BsiCommand cmd, byte toolAdr, byte bsiAdr, params byte[] data)
        {
            // Sends cmd with the given addresses and payload and returns the decoded answer.
            return await Task.Run(() => _SendComandGetAns(cmd, toolAdr, bsiAdr, data));
        }

        public async Task<BsiAns> ReadBsiAns(byte bsiAdr)
        {
            return await Task.Run(() => _ReadBsiAns(bsiAdr));
        }

        public async Task<BUPAns> ReadBupAns(byte bsiAdr)
        {
            return await Task.Run(() => _ReadBupAns(bsiAdr));
        }

        public async Task SetTime()
        {
            await Task.Run(() => _SetTime());
        }

        public async Task<DateTime> ReadTime()
        {
            // The synchronous read runs on a pool thread and its value is passed straight back.
            var b = await Task.Run(() => _ReadTime());

            return b;
        }

        public async Task ReadClb(string path)
        {

            // The path is handed unchanged to the synchronous reader.
            await Task.Run(() => _ReadClb(path));

        }

        public async Task ReadFlashDataToFiles(string path)
        {
            // The path is handed unchanged to _ReadFlashDataToFiles, which runs on a pool thread.
            await Task.Run(() => _ReadFlashDataToFiles(path));
        }
    }
}
#pragma warning restore
