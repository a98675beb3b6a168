/*
 * Drives a V8 board through the V6Registrator base, with its TCP port and address read from
 * Reg3Config. Its main job is uploading a .bit8 file from RegPaths.Drv8Path in fixed-size packets.
 * SendBytesToV8 sends each packet and blocks until the board replies with the command name plus
 * "_ok". ConfigureBoard calls WaitPing and ConnectTcp, then uploads the driver named by
 * CurrentConfig.V3DriverB. ReloadDriver swaps drivers and puts CurrentDriverB back if the upload
 * throws.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno
{
    public class V8Registrator : V6Registrator
    {
        public override string GetTypeName()
        {
            return "V8";
        }

        public override int TcpPort
        { get { return Reg3Config.Instance.V8TcpPort; } }

        protected override string IPAdress
        {
            get
            {

                return Reg3Config.Instance.V8TcpAdress;
            }
        }

        protected override string VulcanNameNum
        {
            get
            {
                return "8";
            }
        }

        public override async Task ReloadDriver()
        {
            LoadBitDrv(CurrentDriverB);
            await Task.FromResult(0);
        }

        public override async Task ReloadDriver(string b_drv)
        {
            // Only the base name of b_drv is kept, so "C:\x\abc.drv" becomes Drv8Path\abc.bit8
            // whatever folder or extension was passed.
            string driverFile = Path.GetFileNameWithoutExtension(b_drv) + ".bit8";
            driverFile = Path.Combine(RegPaths.Drv8Path, driverFile);

            if (driverFile.ToLower() != CurrentDriverB.ToLower())
            {
                // CurrentDriverB is set before the upload because ReloadDriver() reads it. On any
                // exception the old path is restored and the exception rethrown.
                string previousDriver = CurrentDriverB;
                CurrentDriverB = driverFile;
                try
                {
                    await ReloadDriver();
                }
                catch
                {
                    CurrentDriverB = previousDriver;
                    throw;
                }
            }
        }

        private void LoadBitDrv(string drvFile)
        {
            // Only the file name of drvFile is used, with .bit8 appended. A non-blank
            // CurrentConfig.V8BitFile overrides it, and either way the file is looked up in
            // RegPaths.Drv8Path.
            string bitFile8 = Path.GetFileNameWithoutExtension(drvFile) + ".bit8";
            if (CurrentConfig.V8BitFile != null && CurrentConfig.V8BitFile.Trim().Length > 0)
            {
                bitFile8 = CurrentConfig.V8BitFile;
            }

            string bitPath = Path.Combine(RegPaths.Drv8Path, bitFile8);
            if (!File.Exists(bitPath))
            {
                throw new Exception("Не найден файл bit " + bitFile8);
            }

            SuspendExchange = true;
            bool progressShown = Progress.Show("Загрузка драйвера " + Path.GetFileName(bitPath));
            Progress.SetInfoText("");
            Thread.Sleep(500);
            try
            {
                // The upload size is fixed: 2083852 / 4096 gives 508 full packets (2080768 bytes)
                // and a last packet of 3084 bytes. Shorter files are rejected below, and bytes
                // past 2083852 in a longer file are never sent.
                int fileLength = 2083852;
                int packLength = 4096;
                int packCount = fileLength / packLength;

                using (FileStream fs = File.OpenRead(bitPath))
                {
                    BinaryReader R = new BinaryReader(fs);
                    if (fs.Length < fileLength)
                    {
                        throw new Exception(String.Format("Длина файла должна быть больше или равна {0}", fileLength));
                    }

                    for (int i = 0; i < packCount; i++)
                    {
                        Progress.SetValue(i, packCount);
                        byte[] bbb = R.ReadBytes(packLength);

                        // The first packet goes as "config_start" with event reporting on, and the
                        // rest go as "config" with it off. Each send waits for its "_ok" reply
                        // before the next read.
                        SendBytesToV8(i == 0 ? "config_start" : "config", bbb, i == 0);
                    }


                    Progress.SetInfoText("Последний пакет");
                    byte[] lastPack = R.ReadBytes(fileLength - packLength * packCount);
                    SendBytesToV8("config_end", lastPack, true);
                }
                CurrentDriverB = bitPath;
            }
            finally
            {
                SuspendExchange = false;
                if (progressShown)
                {
                    Progress.Close();
                }
            }
        }

        protected override void RestartConnection(string errText = "", bool tryTcp = false)
        {
            ConnectTcp();
            SendCommandToV6("start");
            SetMode(CurrentConfig.V3Mode);
            LastFrameNumReceived = 0;
        }

        protected override async Task ConfigureBoard(int all)
        {
            WaitPing();

            ConnectTcp();

            LoadBitDrv(CurrentConfig.V3DriverB);

            await Task.FromResult(0);
        }

        private void SendBytesToV8(string cmd, byte[] data, bool reportEvent = true)
        {
            SendMessageToV6(new V6TcpMessage(cmd) { ByteData = data }, reportEvent);
            WaitAns(cmd);
        }
        private void WaitAns(string cmd)
        {
            string waitAns = cmd + "_ok";
            // The 15-second limit runs from entry and covers the whole wait, not each message. The
            // connection is checked only once, before the loop, and non-matching messages are
            // printed and dropped.
            DateTime dt = DateTime.Now;
            if (TcpClient == null || !TcpClient.Connected)
            {
                throw new Exception("Нет подключения по TCP");
            }
            while (true)
            {
                if ((DateTime.Now - dt).TotalSeconds > 15)
                {
                    throw new Exception("Нет ответа на команду " + cmd);
                }
                NetworkStream strm = TcpClient.GetStream();
                if (strm.DataAvailable)
                {
                    V6TcpMessage a = null;
                    lock (TcpClient)
                    {
                        a = new V6TcpMessage(strm);
                    }

                    Console.WriteLine(a);
                    if (a.CmdName == waitAns)
                    {
                        return;
                    }
                }
                RegistratorUIHelper.DoEvents();
            }
        }
    }
}
