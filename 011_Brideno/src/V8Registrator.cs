/*
 * Uploads a driver file to a device over TCP and keeps track of which driver is loaded, using the
 * V6 registrator's connection and message handling with its own port, address and command name.
 * ReloadDriver resolves a .pls file in the V8 driver folder and calls UploadDriver. UploadDriver
 * sends the file in fragments through UploadFile. For each fragment, UploadFile sends a message
 * and then blocks in SendMessage until the device echoes the command head back. RestartConnection
 * and ConfigureBoard reconnect first, and ConfigureBoard also uploads the configured driver.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Windows.Forms;
namespace Brideno {
		public class V8Registrator : V6Registrator {
        #region PROPERTIES
        public override string GetTypeName(){
            return "V8";
        }
        public override int TcpPort
        {
            get { return Reg3Config.Instance.V8TcpPort; }
        }
        protected override string IPAdress
        {
            get { return Reg3Config.Instance.V8TcpAdress; }
        }
        protected override string VulcanNameNum
        {
            get
            {
                return "PLIS";
            }
        }
        #endregion

        #region METHODS
        public override void ReloadDriver()
        {
           UploadDriver(CurrentDriverB);
        }
        /// <summary>
        /// Maps any given name to a .pls file in the V8 driver folder, e.g. "abc.drv" becomes
        /// Drv8Path\abc.pls. The case-insensitive comparison skips the upload when that file is
        /// already current. If the upload fails, CurrentDriverB is restored before the exception is
        /// rethrown.
        /// </summary>
        public override void ReloadDriver(string b_drv) {
            string fpath = Path.GetFileNameWithoutExtension(b_drv) + ".pls";
            fpath = Path.Combine(RegPaths.Drv8Path, fpath);
            if(fpath.ToLower() != CurrentDriverB.ToLower()) {
                string previousDriver = CurrentDriverB;
                CurrentDriverB = fpath;
                try {
                    ReloadDriver();
                } catch {
                    CurrentDriverB = previousDriver;
                    throw;
                }
            }
        }
        
        /// <summary>
        /// A non-blank V8BitFile in the current config takes precedence over driverFile's name.
        /// SuspendExchange stays true for the whole upload and is reset in finally. The progress
        /// window is closed only if Progress.Show reported it was shown.
        /// </summary>
        private void UploadDriver(string driverFile)
        {
            string fileName = null;
            bool progressShown = false;
			string fpath = null;
            this.SuspendExchange = true;
            try {
                PriborConfig config = (PriborConfig)this.CurrentConfig;
                if (config.V8BitFile != null && config.V8BitFile.Trim().Length != 0)
                {
                    fileName = config.V8BitFile;
                }
                else
                {
                    fileName = Path.GetFileNameWithoutExtension(driverFile) + ".pls";
                }
                fpath = Path.Combine(RegPaths.Drv8Path, fileName);
                if (!File.Exists(fpath))
                {
                    throw new Exception("Не найден драйвер для " + fileName);
                }
                                
                progressShown = Progress.Show("Загрузка драйвера V8 " + Path.GetFileName(fpath), false);
                Progress.SetInfoText("");
                Thread.Sleep(500);
                 
                // открываем файл fileName
                using (FileStream fs = File.OpenRead(fpath))
                {
                    // Only the first fileLen bytes are sent: 2083852 / 4096 gives 508 full
                    // fragments (2080768 bytes), followed by a 3084-byte tail.
                    int fileLen = 2083852;
                    int fragmentSize = 4096;
                    int fragmentsCount = fileLen / fragmentSize;
                    // читаем файл в массив байт
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // A shorter file is rejected before any fragment is sent.
                        if (fs.Length < fileLen)
                        {
                            throw new Exception(string.Format("Ожидалось {0} байт", fileLen));
                        }
                        int i = 0;
                        while (i < fragmentsCount)
                        {
                            Progress.SetValue(i, fragmentsCount);
                            byte[] buf = br.ReadBytes(fragmentSize); // 4096
                            // Only the first fragment passes first = true to SendMessageToV6.
                            UploadFile("PLIS4", buf, i == 0);
                            i = i + 1;
                        }
                        byte[] r = br.ReadBytes(fileLen - fragmentSize * fragmentsCount);
                        // The tail uses an empty command head, so SendMessage waits for a reply
                        // named just "#".
                        UploadFile("", r, true);
                    }
                }
                // Recorded only after every fragment was acknowledged; an exception leaves
                // CurrentDriverB as it was.
                this.CurrentDriverB = fpath;
            }
            finally
            {

                this.SuspendExchange = false;
                if (progressShown == true) {
                    Progress.Close();
                }
               
            }
        }
        
        /// <summary>
        /// Reconnects, sends the PLIS command, restores the configured mode and resets the received
        /// frame number to zero.
        /// </summary>
        protected override void RestartConnection(string errText = "", bool tryTcp = false) {
            ConnectTcp();
            this.SendCommandToV6("PLIS");
            this.SetMode(((PriborConfig)this.CurrentConfig).V3Mode);
            this.LastFrameNumReceived = 0;
        }
        /// <summary>
        /// Waits for a ping reply and connects before uploading the driver named by V3DriverB,
        /// unless V8BitFile overrides it inside UploadDriver.
        /// </summary>
        protected override void ConfigureBoard(ref int all) {
            WaitPing();
            ConnectTcp();
            UploadDriver(((PriborConfig)base.CurrentConfig).V3DriverB);
        }
        #endregion

        #region OTHER
        /// <summary>
        /// Each fragment must be acknowledged before the next is sent, because SendMessage blocks
        /// until the echo arrives.
        /// </summary>
        private void UploadFile(string cmdHead, byte[] data, bool first = true)
        {
            {
                V6TcpMessage v6TcpMessage = new V6TcpMessage(cmdHead);
                v6TcpMessage.ByteData = data;
                this.SendMessageToV6(v6TcpMessage, first);
            }
            {
                this.SendMessage(cmdHead);
            }
        }
        /// <summary>
        /// Polls the stream until a message named v8CmdHead + "#" arrives, e.g. "PLIS4#"; any other
        /// message is printed and dropped. It throws at once when there is no connection, and after
        /// 15 seconds without the reply.
        /// </summary>
        private void SendMessage(string v8CmdHead)
        {
            string text = v8CmdHead + "#";
            DateTime now = DateTime.Now;
            if (TcpClient == null || !TcpClient.Connected)
            {
                throw new Exception("Соединение с прибором не установлено");
            }
            while (true)
            {
                TimeSpan ts = DateTime.Now - now;
                if (ts.TotalSeconds > 15)
                {
                    throw new Exception("Би комм конект query не вернулл ответную команду " + v8CmdHead);
                }
                NetworkStream tcpStream = TcpClient.GetStream();
                if (tcpStream.DataAvailable)
                {
                    V6TcpMessage v6TcpMessage = null;
                    // Parsing under this lock keeps the message read whole with respect to other
                    // code locking the same client.
                    lock (TcpClient)
                    {
                        v6TcpMessage = new V6TcpMessage(tcpStream);
                    }
                    Console.WriteLine(v6TcpMessage);
                    if (v6TcpMessage.CmdName == text)
                    {
                        return;
                    }
                }
                // Keeps the UI message loop running, since this wait loop runs on the calling
                // thread.
                Application.DoEvents();
            }
        }
        #endregion
    }
}
