/*
 * Service window for a serial device. On load it finds the port, opens it and confirms the device
 * with a start handshake, then shows the device clock and an address value, with zero shown as
 * "ДА". All exchanges go through one shared SerialPort field and the Send485Cmd family, which
 * write an ASCII command with an optional binary payload and read a reply of fixed length. The
 * buttons either set the clock and erase memory, or save pages to a file: as many pages as the
 * device's address reports, or a count derived from a number of minutes. Each long action runs
 * under the shared Progress window and reports failures in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.IO;
using Brideno;



namespace Brideno.Plugins
{
    public partial class SovaTRServiceForm : Form
    {
        /// <summary>
        /// Single port shared by every command helper; Connect creates and opens it, recreates it
        /// on each connection attempt, and it is closed when the form closes.
        /// </summary>
        private SerialPort Port;
        /// <summary>
        /// Baud rate passed to the SerialPort constructor on every connection attempt.
        /// </summary>
        private const int Speed = 750000;

        public SovaTRServiceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Connecting from Load means the form closes itself again if the device cannot be reached.
        /// </summary>
        private void SovaTRServiceForm_Load(object sender, EventArgs e)
        {
            Connect();
        }

        private void SovaTRServiceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Port stays null if Connect failed before creating one, so closing must check for it.
            if (Port != null)
            {
                Port.Close();
            }
        }

        /// <summary>
        /// Reply bytes are decoded as ASCII, so a two-byte reply of 'O','K' compares equal to "OK".
        /// </summary>
        private string Send485Cmd_STR(string cmd, int ansCount, byte[] binData = null)
        {
            var ans = Send485Cmd(cmd, ansCount, binData);
            return Encoding.ASCII.GetString(ans);
        }

        private DateTime Send485Cmd_Date(string cmd, byte[] binData = null)
        {
            var ans = Send485Cmd(cmd, 6, binData);
            // The six reply bytes are the year offset from 2000, month, day, hour, minute and
            // second; an out-of-range byte such as month 0 or 13 makes the DateTime constructor
            // throw, and the exception reaches the caller's catch.
            return new DateTime(ans[0] + 2000, ans[1], ans[2], ans[3], ans[4], ans[5]);
        }

        private int Send485Cmd_Int32(string cmd, byte[] binData = null)
        {
            var arr = Send485Cmd(cmd, 4, binData);
            var ms = new MemoryStream(arr);
            var br = new BinaryReader(ms);
            // The four bytes are read little-endian, so a reply of {0x10,0x02,0,0} gives 0x0210 =
            // 528.
            return br.ReadInt32();
        }

        /// <summary>
        /// Sends cmd as ASCII followed by binData, waits 100 ms, then reads exactly ansCount reply
        /// bytes; the typed helpers above differ only in how they decode these bytes.
        /// </summary>
        private byte[] Send485Cmd(string cmd, int ansCount, byte[] binData = null)
        {
            var arr = Encoding.ASCII.GetBytes(cmd).ToList();
            if (binData != null)
            {
                arr.AddRange(binData);
            }
            Port.Write(arr.ToArray(),0, arr.Count);
            // The pause gives the device time to start answering before the read begins.
            Thread.Sleep(100);
            // ReadBytes keeps reading until ansCount bytes have arrived, so a partial reply is not
            // returned early.
            return new BinaryReader(Port.BaseStream).ReadBytes(ansCount);
        }

        /// <summary>
        /// Encodes a time in the same field order that Send485Cmd_Date decodes; each field is cast
        /// to a byte, so only years 2000 through 2255 survive the round trip.
        /// </summary>
        private byte[] TimeToArr(DateTime dt)
        {
            return new byte[]{ 
                (byte)(dt.Year-2000),
                (byte)(dt.Month),
                (byte)(dt.Day),
                (byte)(dt.Hour),
                (byte)(dt.Minute),
                (byte)(dt.Second)
            };
        }

        /// <summary>
        /// BinaryWriter writes the int little-endian, so 5 becomes {5,0,0,0}; Read uses this as the
        /// page-number payload for get_page.
        /// </summary>
        private byte[] Int32ToArr(int v)
        {
            var ms = new MemoryStream();
            new BinaryWriter(ms).Write(v);
            return ms.ToArray();
        }

        /// <summary>
        /// Finds the port through A485PortReader, then tries up to three times to open it and get
        /// "OK" back for "start\n". Each try first closes this form's port and
        /// Registrators.CommonA485Exchange, and then opens a fresh SerialPort with 1000 ms
        /// timeouts.
        /// </summary>
        private void Connect()
        {
            // The result of Progress.Show says whether this call opened the progress window; the
            // window is closed here only in that case.
            bool onhold = Progress.Show("Подключение к устройству", false, false);
            try
            {
                string port = A485PortReader.GetPortNumber(false);
                if (port != null)
                {
                    Progress.SetInfoText("Открытие порта");
                    for (int i = 0; i < 3; i++)
                    {
                        try
                        {
                            if (Port != null)
                            {
                                Port.Close();
                            }
                            Registrators.CommonA485Exchange.Close();
                            Port = new SerialPort(port, Speed) { ReadTimeout = 1000, WriteTimeout = 1000 };
                            Port.Open();

                            Progress.SetInfoText("start");
                            var ret = Send485Cmd_STR("start\n", 2);
                            if (ret == "OK")
                            {
                                break;
                            }
                        }
                        catch
                        {
                            // Exceptions on the first two tries are swallowed and the loop
                            // retries; the one on the third try is rethrown to the outer catch.
                            if (i == 2)
                            {
                                throw;
                            }
                        }
                    }
                    Thread.Sleep(100);
                    Progress.SetInfoText("get_time");
                    DateTime time = Send485Cmd_Date("get_time\n");
                    Thread.Sleep(100);
                    Time_label.Text = time.ToLongDateString() + " " + time.ToLongTimeString();
                    Progress.SetInfoText("get_adress");
                    Thread.Sleep(100);
                    int adr = Send485Cmd_Int32("get_adress\n");
                    // An address of 0 is shown as "ДА"; any other value is shown with its number,
                    // so 37 gives "НЕТ [37]".
                    Formatted_label.Text = adr == 0 ? "ДА" : string.Format("НЕТ [{0}]", adr);
                }
                else
                {
                    throw new Exception("Не удалось определить порт");
                }

            }
            catch (Exception e)
            {
                if (onhold)
                {
                    Progress.Close();
                }
                // Any failure ends the form: the message includes the exception text, and Close
                // runs even when Connect was called from Load.
                MessageBox.Show("Не удалось подключиться к устройству\r\n" + e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
            finally
            {
                if (onhold)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Sets the device clock, erases memory, then polls get_adress until it reports 0, showing
        /// the address against a progress maximum of 8192.
        /// </summary>
        private void Prepare_button_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Вы действительно хотите выполнить подготовку к регистрации?\r\nПамять будет стерта", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                bool onhold = Progress.Show("Подготовка к регистрации", false, false);
                try
                {
                    Progress.SetInfoText("set_time");
                    // The device answers set_time with its own clock, which must be within one
                    // minute of the PC clock; for example, a 90-second difference is rejected.
                    DateTime time = Send485Cmd_Date("set_time\n", TimeToArr(DateTime.Now));
                    if (Math.Abs((DateTime.Now - time).TotalMinutes) > 1)
                    {
                        throw new Exception("Ошибка установки времени");
                    }
                    Time_label.Text = time.ToLongDateString() + " " + time.ToLongTimeString();
                    Progress.SetInfoText("erase_nand");
                    var ret = Send485Cmd_STR("erase_nand\n", 2);
                    if (ret != "OK")
                    {
                        throw new Exception("Неверный ответ на erase_nand");
                    }
                    Progress.SetInfoText("get_adress");
                    int adr = -1;
                    // Starting at -1 forces at least one poll; the loop ends only when the device
                    // reports 0 or the user cancels in the progress window.
                    while (adr != 0)
                    {
                        adr = Send485Cmd_Int32("get_adress\n");
                        Progress.SetValue(adr, 8192);
                        if (Progress.Canceling)
                        {
                            throw new Exception("Действие отменено");
                        }
                    }
                    Formatted_label.Text = "ДА";
                }
                catch (Exception ex)
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                    MessageBox.Show("Не удалось выполнить подготовку к регистрации\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates or overwrites fileName and requests pages 0 through count-1. Each reply is 2176
        /// bytes, but only its first 2048 are stored, so 10 pages make a 20480-byte file.
        /// </summary>
        private void Read(string fileName, int count)
        {
            using (var fs = File.Create(fileName))
            {
                for (int i = 0; i < count; i++)
                {
                    Progress.SetValue(i, count);
                    Progress.SetInfoText(string.Format("page {0} of {1}", i, count));
                    byte[] bts = Send485Cmd("get_page\n", 2176, Int32ToArr(i));
                    fs.Write(bts, 0, 2048);
                }
            }
        }

        /// <summary>
        /// Reads as many pages as get_adress reports; a reply of 0 leaves an empty file.
        /// </summary>
        private void Read_button_Click(object sender, EventArgs e)
        {
            var sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                bool onhold = Progress.Show("Считывание данных", false, false);
                try
                {
                    Progress.SetInfoText("get_adress");
                    int adr = Send485Cmd_Int32("get_adress\n");
                    Read(sfd.FileName, adr);
                }
                catch (Exception ex)
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                    MessageBox.Show("Не удалось считать данные\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                }
            }
        }

        private void ForceRead_button_Click(object sender, EventArgs e)
        {
            var sfd = new SaveFileDialog();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                bool onhold = Progress.Show("Считывание данных", false, false);
                try
                {
                    // The minute count is multiplied by 15, so 1 minute reads 15 pages and the
                    // maximum of 43200 reads 648000.
                    int count = (int)MinCount_numericUpDown.Value * 15;
                    Read(sfd.FileName, count);
                }
                catch (Exception ex)
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                    MessageBox.Show("Не удалось считать данные\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    if (onhold)
                    {
                        Progress.Close();
                    }
                }
            }
        }
    }
}
