/*
 * Polls a serial-port measuring panel on a background thread and feeds its latest depth, tension
 * and mark flag into the host's registration data. StartRegistring runs InitPanel, which picks and
 * opens a port, sends a probe byte and reads an identification reply to choose between two request
 * formats, then starts a BackgroundWorker. The worker repeatedly calls GetFromExt or GetFromInt,
 * which write one request byte and parse the binary reply into the shared fields pos, tension and
 * attendance_cbVr. JustReceived and ChannelsCalculated copy those fields out, and StopRegistring
 * clears worked, cancels the worker and closes the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Threading;
using Brideno;
using Brideno.Plugins;


namespace Brideno.Plugins

{
    public class CKK_Panel : BasePlugin
    {
        #region Вспомогательные объекты и переменные

        /// <summary>
        /// Static, so one open port is shared by every instance; the worker compares its captured
        /// port with this field to notice that InitPanel has replaced it.
        /// </summary>
        private static SerialPort serialPort1;
        private CalcType calcType;
        /// <summary>
        /// Set true only at the end of a successful InitPanel; gates both the polling loop and
        /// JustReceived.
        /// </summary>
        bool worked;
        BackgroundWorker bw;
        /// <summary>
        /// Raw depth count divided by 100000; written on the worker thread and read in
        /// JustReceived.
        /// </summary>
        private decimal pos;
        private bool attendance_cbVr;
        decimal tension;

        private enum CalcType
        {
            External,
            Internal
        }

        private static class Strings
        {
            public const string ComPort_select_title = "COM port";
            public const string No_ports = "В вашей системе отсутствуют последовательные порты";
            public const string CKK_Panel_Com_port_name = "CKK_Panel_Com_port_name";
            /// <summary>
            /// Matched with StartsWith against the identification reply read during InitPanel.
            /// </summary>
            public const string Panel_Id_External = "PANEL_ID_EXTERNAL";
            public const string Panel_Id_Internal = "Dpanel";
            public const string Sensor_not_recognized = "Датчик скорости не распознан";
            public const string Port_not_selected = "В вашей системе отсутствуют последовательные";
            public const string CKK_Panel_is_used = "CKK_Panel_is_used";
            public const string CKK_Panel_Init_error = "CKK_Panel_Init_error: ";
            public const string Active_initialization = "Active_initialization";
            public const string RotorCalculator_Length = "RotorCalculator_Length";
        }

        /// <summary>
        /// Returns null when the dialog is closed without OK, which InitPanel treats as no port
        /// selected.
        /// </summary>
        private string GetComPort()
        {
            string port = null;

            Brideno.Dialogs.ComPortSelectForm f = new Brideno.Dialogs.ComPortSelectForm();
            f.Text = Strings.ComPort_select_title;

            if (f.ShowDialog() == DialogResult.OK)
            {
                port = f.Port;
            }

            return port;
        }
        #endregion

        #region Обработчики событий///////////////////////////////////

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int next_start;
            int wait_time;
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Captured once, so if InitPanel opens a new port the check port == serialPort1 fails
            // and this older worker exits instead of polling the new port.
            SerialPort port = serialPort1;
            try
            {
                while (worked && !worker.CancellationPending && port != null && port.IsOpen && port == serialPort1)
                {
                    wait_time = 250;
                    switch (calcType)
                    {
                        case CalcType.External:
                            GetFromExt();
                            wait_time = 500;
                            break;
                        case CalcType.Internal:
                            GetFromInt();
                            wait_time = 250;
                            break;
                        default:
                            break;
                    }

                    // Splits the pause into ten slices, 50 ms each for External and 25 ms for
                    // Internal, so a CancelAsync is noticed within one slice.
                    for (next_start = 0; next_start < 10 && !worker.CancellationPending; next_start++)
                    {
                        System.Threading.Thread.Sleep(wait_time / 10);
                    }
                }

                Thread.Sleep(1);
            }
            finally
            {
                // After a cancel, worked is left alone, so a restart in InitPanel that cancelled
                // this worker and then set worked to true is not undone; if the loop ended for
                // another reason, such as a closed port or a read that threw, worked is cleared.
                if (!worker.CancellationPending)
                    worked = false;
                // Closes the captured port, not serialPort1, so a newer port is not touched.
                if (port != null)
                {
                    if (port.IsOpen)
                        port.Close();

                }
            }
        }

        #endregion
        //----------------------------------------------------------------------------------------
        #region Методы управляющие регистрацией данных
        public void InitPanel()
        {
            List<string> ports;
            string port;
            byte[] buffer;
            string str;

            try
            {
                // Stops any earlier session first, so a repeated start does not leave two workers
                // polling.
                worked = false;

                if (bw != null)
                {
                    if (bw.IsBusy)
                        bw.CancelAsync();
                }

                if (serialPort1 != null)
                    serialPort1.Close();

                ports = SerialPort.GetPortNames().ToList();
                if (ports.Count == 0)
                {
                    throw new Exception(Strings.No_ports);
                }

                // A saved port is reused only if it still exists; otherwise the user is asked, and
                // the choice is saved for next time.
                port = UserSettings.Get(Strings.CKK_Panel_Com_port_name) as string;
                if (port == null || !ports.Contains(port))
                {
                    port = GetComPort();
                }
                if (port == null || !ports.Contains(port))
                {
                    throw new Exception(Strings.Port_not_selected);
                }
                UserSettings.Set(Strings.CKK_Panel_Com_port_name, port);

                serialPort1 = new SerialPort(port, 115200, Parity.None, 8, StopBits.One);
                serialPort1.Open();
                // Sends one zero byte as a probe and waits 50 ms for the panel's identification
                // text.
                serialPort1.Write(new byte[1], 0, 1);
                Thread.Sleep(50);

                buffer = new byte[128];
                if (serialPort1.BytesToRead == 0)
                {
                    throw new Exception(Strings.Sensor_not_recognized);
                }
                serialPort1.BaseStream.Read(buffer, 0, 128);
                // Only the prefix is checked, so zero bytes left in the unfilled part of the
                // 128-byte buffer do not affect StartsWith.
                str = Encoding.GetEncoding(1251).GetString(buffer);
                if (str.StartsWith(Strings.Panel_Id_External))
                {
                    calcType = CalcType.External;
                }
                else if (str.StartsWith(Strings.Panel_Id_Internal))
                {
                    calcType = CalcType.Internal;
                }
                else
                {
                    throw new Exception(Strings.Sensor_not_recognized);
                }

                worked = true;

                bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(worker_DoWork);
                bw.WorkerSupportsCancellation = true;
                bw.RunWorkerAsync();

                SentTextMessage(Strings.CKK_Panel_is_used, Strings.CKK_Panel_is_used, NotifyIconType.Warning);
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user; a throw before the worker starts leaves
                // worked false, so JustReceived changes nothing.
                MessageBox.Show(Strings.CKK_Panel_Init_error + ex.Message, Strings.Active_initialization, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public override void StartRegistring()
        {
            InitPanel();
        }
        /// <summary>
        /// Closing the port makes IsOpen false, which also ends the worker loop.
        /// </summary>
        public override void StopRegistring()
        {
            worked = false;
            if (bw != null)
            {
                if (bw.IsBusy)
                    bw.CancelAsync();
            }
            if (serialPort1 != null)
            {
                serialPort1.Close();
            }
        }
        #endregion
        //----------------------------------------------------------------------------------------

        private void GetFromExt()
        {
            int depth;
            ushort value;
            BinaryReader reader;

            if (serialPort1 == null || !serialPort1.IsOpen)
                return;

            serialPort1.Write(new byte[] { 10 }, 0, 1);
            reader = new BinaryReader(serialPort1.BaseStream);
            // Nineteen bytes are read as a block and only their first four are used, as a
            // little-endian Int32 depth; the next UInt32 is skipped and the UInt16 after it is the
            // tension.
            depth = new BinaryReader(new MemoryStream(reader.ReadBytes(19))).ReadInt32();
            reader.ReadUInt32();
            value = reader.ReadUInt16();

            // Example: a raw depth of 1234567 gives pos 12.34567.
            pos = (decimal)depth / 100000.0m;
            tension = (decimal)value;
        }

        private void GetFromInt()
        {
            uint distS;
            bool z;
            short value;
            BinaryReader reader;

            if (serialPort1 == null || !serialPort1.IsOpen)
                return;

            serialPort1.Write(new byte[] { 11 }, 0, 1);
            // The five reply bytes are buffered so they can be reread from another offset.
            reader = new BinaryReader(new MemoryStream(new BinaryReader(serialPort1.BaseStream).ReadBytes(5)));
            distS = reader.ReadUInt32();
            // Bit 0 of the first byte is the mark flag.
            z = (distS & 1u) == 1u;
            // Shift binds tighter than &, so the word is shifted left 8, dropping its top byte,
            // and the low 9 bits are cleared, removing the flag. Example: 0x10000003 becomes
            // 0x300, then 0x200, so pos is 512 / 100000 = 0.00512.
            distS = distS << 8 & 0xFFFFFE00u;
            reader.BaseStream.Position = 3;
            // Byte 3, also the byte dropped by the shift above, is the low byte of a signed
            // little-endian tension whose high byte is byte 4.
            value = reader.ReadInt16();

            pos = (decimal)distS / 100000.0m;
            attendance_cbVr = z;
            tension = (decimal)value;
        }

        #region Обработчики событий класса BasePlugin


        public override void JustReceived(RegData rd)
        {
            if (worked)
            {
                rd.Tense = (double)tension;
                // Multiplies by 100 and truncates toward zero, so 12.34567 becomes 1234.
                rd.DepthCM = (int)(pos * 100);
                // Only GetFromInt updates this flag; in External mode it keeps its last value.
                rd.Mark.MMPresent = attendance_cbVr;
            }
        }
        /// <summary>
        /// Writes tension to the channel named by RotorCalculator_Length without checking worked.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Utils.Set(data.Chanels, Strings.RotorCalculator_Length, (double)tension);
        }
        #endregion
    }
}
