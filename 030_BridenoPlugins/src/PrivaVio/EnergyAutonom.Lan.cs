/*
 * Opens the link to the controller and clears its flash zones. OpenPort either stops early in
 * simulation mode, connects over TCP using host and port read from a JSON file, or opens a COM
 * port. TryTcpOpen holds the exchange lock while it swaps the client. RS232ClearFlash clears three
 * block ranges from MEMORY_PARAMETER inside an RS232 console session.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using Brideno;

namespace PrivaVio
{
    public abstract partial class EnergyAutonom
    {
        //Открытие порта связи с контроллером
        private async Task OpenPort(string port)
        {
            AddLog("Попытка открыть порт контроллера.", false);
            // In simulation mode no port is opened, and the caller still gets a completed task.
            if (EnableSimulation == true)
            {
                AddLog("Режим симуляции: порт контроллера не открывается.", true);
                return;
            }
            // Only the exact string "TCP" selects TCP; any other value is passed on as a COM port
            // name.
            if (port == "TCP")
                await TryTcpOpen();
            else
                OpenComPort(port);
        }

        //Попытка открыть TCP порт в контроллере
        private async Task TryTcpOpen()
        {
            // The lock is released in finally only if it was taken here.
            bool exchangeLocked = TryLockExchange("TCP", false);
            HorizInitTCPAns TCP_Info = null;
            try
            {
                // Any previous client is closed before being replaced, so its connection is not
                // left open.
                if (_tcpClient != null)
                    _tcpClient.Close();
                new IPEndPoint(IPAddress.Any, 0);
                Console.WriteLine("Попытка открыть TCP-порт контроллера.");
                await Task.Run(() => { });
                string tcpInfoPath = "HorizTcpInfo.json";
                // The path is relative, so the file is looked up from the process working
                // directory.
                if (File.Exists(tcpInfoPath) == false)
                    throw new Exception("Не найден файл с параметрами TCP.");
                TCP_Info = JsonSerializer.Deserialize<HorizInitTCPAns>(File.ReadAllText(tcpInfoPath));
                AddLog($"TCP_Info: {TCP_Info.Ip}:{TCP_Info.Port}", false);
                if (TCP_Info != null)
                {
                    _tcpClient = new TcpClient(TCP_Info.Ip, TCP_Info.Port);
                    // Reads on the new client wait at most 2000 ms.
                    _tcpClient.ReceiveTimeout = 2000;
                    AddLog($"Refresh TCP {TCP_Info.Ip}:{TCP_Info.Port} successful.", false);
                }
            }
            finally
            {
                if (exchangeLocked)
                    UnlockExchange();
            }
        }

        /// <summary>
        /// System.Text.Json matches names case-sensitively by default, so the file's keys must be
        /// "Ip" and "Port".
        /// </summary>
        public class HorizInitTCPAns
        {
            public string Ip { get; set; }
            public int Port { get; set; }
        }

        //Очистка зон флеш-памяти контроллера через консоль RS232
        private async Task RS232ClearFlash()
        {
            OpenRS232Console(15000);
            try
            {
                if (MEMORY_PARAMETER == null)
                    throw new Exception("Пустая строка [MEMORY_PARAMETER]");
                var MEMORY_Info = MEMORY_PARAMETER;

                AddLog($"1-я зона от: {MEMORY_Info.Zone1FirstBlockNum} до: {MEMORY_Info.Zone1LastBlockNum}", false);
                // The count is last minus first, for example 10 and 20 give 10; if last is below
                // first, the ushort cast wraps to a large value.
                await SendClearFlash(MEMORY_Info.Zone1FirstBlockNum, (ushort)(MEMORY_Info.Zone1LastBlockNum - MEMORY_Info.Zone1FirstBlockNum));

                AddLog($"2-я зона от: {MEMORY_Info.Zone2FirstBlockNum} до: {MEMORY_Info.Zone2LastBlockNum}", false);
                await SendClearFlash(MEMORY_Info.Zone2FirstBlockNum, (ushort)(MEMORY_Info.Zone2LastBlockNum - MEMORY_Info.Zone2FirstBlockNum));

                AddLog($"3-я зона от: {MEMORY_Info.Zone3FirstBlockNum} до: {MEMORY_Info.Zone3LastBlockNum}", false);
                await SendClearFlash(MEMORY_Info.Zone3FirstBlockNum, (ushort)(MEMORY_Info.Zone3LastBlockNum - MEMORY_Info.Zone3FirstBlockNum));
            }
            finally
            {
                // The console is closed even when a zone fails or MEMORY_PARAMETER is null.
                CloseRS232Console();
            }
        }
    }
}
