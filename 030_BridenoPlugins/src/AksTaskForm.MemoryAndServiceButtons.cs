using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;

using Brideno;
using System.Threading;
using System.Xml.Serialization;



namespace Brideno.Plugins
{
    public partial class AksTaskForm : System.Windows.Forms.Form
    {
        void btnReadLongMem_Click(object sender, EventArgs e)
        {
            string numPlanshStr, RamsizeStr;
            bool bVisible;
            int old_position;
            string FileName;

            old_position = GetAksId();
            numPlanshStr = "";
            RamsizeStr = "";
#if ORIGINAL_API
            if (toolItem != null) {
                numPlanshStr = toolItem.NumPlansh;
                RamsizeStr = toolItem.RamSize.ToString();
            }
#endif
            bVisible = Progress.Show("Считывание долговременной памяти", false);

            try {
                commandsPanel.Enabled = false;

                // Commands 92,11 and 92,12 are sent before the address byte, in this order, and
                // each reply is read so that it does not stay in the input buffer.
                counter0501.SendData(new byte[] { 92, 11 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, true, 100);
                System.Threading.Thread.Sleep(300);

                counter0501.SendData(new byte[] { 92, 12 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, true, 100);

                //выставляем адрес
                counter0501.SendData(new byte[] { 0, (byte)(16 + old_position) });
                counter0501.ReadData(2, true, 2000);
                // After the 2000 ms read timeout the code still waits 2 s before the first block
                // is requested.
                System.Threading.Thread.Sleep(2000);

#if ORIGINAL_API
                counter0501.ReadFirstBlock();
                // An empty memory is raised as an exception so that it reaches the same message
                // box and cleanup as a link failure.
                if (counter0501.GetBlockCount() == 0)
                    throw new Exception("Долговременная память пуста");
#endif

                System.Threading.Thread.Sleep(100);

                // The directory is created first because the read writes the file into it and
                // CreateDirectory does nothing when it already exists.
#if ORIGINAL_API
                Directory.CreateDirectory(PathRoutines.GetLongMemDir());
                FileName = Path.Combine(PathRoutines.GetLongMemDir(),
                    "LongMem_" + StringExtentions.GetDateString(true) + "_" + numPlanshStr + "_" + RamsizeStr + "k.bin");

                ReadLongMem(counter0501, FileName);
#endif
            }

            catch (Exception ex) {
                // Hiding the progress here keeps it from covering the error box. Finally hides it
                // again, so Progress.Hide has to tolerate a second call.
                if (bVisible) Progress.Close();

                MessageBox.Show("Ошибка " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                // Bytes 0,21 and then 0,16 run on success, error and empty memory alike, and their
                // replies are read without the error flag, followed by SetConnectionFinally at the
                // same position.
                counter0501.SendData(new byte[] { 0, 21 });
                counter0501.ReadData(2, false, 100);

                counter0501.SendData(new byte[] { 0, 16 });
                counter0501.ReadData(2, false, 100);

                SetConnectionFinally(old_position);
                commandsPanel.Enabled = true;
                if (bVisible) Progress.Close();
            }

        }

        void ClearArchive()
        {
            ushort status;
            int cmd, first_cmd, addr;
            bool bVisible;
            DateTime dtStart;
            TimeSpan span;
            ushort[] word_array; //массив отпарвляемых слов
            ushort[] answer;

            bVisible = Progress.Show("Очистка архива", false);
            try {
                commandsPanel.Enabled = false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
                Application.DoEvents();

                // When no key is detected or no device description is loaded, the method returns
                // without an error, and finally still re-enables the controls.
                if (!counter0501.KeyDetect() || toolItem == null)
                    return;

                //адрес
                addr = toolItem.Adress;
                // Word 0 packs the device address above bit 10 with the low flag bits 0x7c and
                // 0x300. For address 2 that is (2<<10)|0x37c = 0xB7C; the polling command later
                // drops 0x300.
                first_cmd = (addr << 10) | 0x7c | 0x300;

                word_array = new ushort[3];
                word_array[0] = (ushort)first_cmd;

                //код команды
                word_array[1] = 1;
                word_array[2] = 0xAA55;

                counter0501.SendData(word_array, true);
                ShowCommand(word_array[0]);
                System.Threading.Thread.Sleep(100);

                dtStart = DateTime.Now;
                while (true) {
                    span = DateTime.Now - dtStart;
                    double x = span.TotalSeconds;
                    Progress.SetValue((decimal)x, 65);

                    // The loop has no other exit on a silent controller, so after 600 seconds it
                    // gives up. The progress bar is scaled to 65 while the limit is 600, so the
                    // bar can fill long before the timeout.
                    if (x > 600)
                        throw new Exception("Отказ контроллера, проверьте питание системы!");

                    if (Progress.Canceling)
                        throw new Exception("Операция прервана");

                    cmd = (addr << 10) | 0x7c;
                    counter0501.SendCmd((ushort)cmd);
                    System.Threading.Thread.Sleep(100);

                    //читаем статус
                    answer = counter0501.ReadUInt16(9, true, 100);
                    // Replies whose first word does not echo the polling command are ignored and
                    // the poll repeats, so a stale or foreign answer never ends the loop.
                    if (answer[0] != cmd)
                        continue;

                    status = answer[2];
                    // Status 2, 3 or 4 ends the clear normally; 8 and 9 keep polling; any other
                    // value aborts with that code in the message.
                    if (status == 2 || status == 3 || status == 4)
                        return;

                    if (status != 8 && status != 9)
                        throw new Exception("Ошибка: " + status.ToString());
                }
            }
            finally {
                commandsPanel.Enabled = true;
                if (bVisible) Progress.Close();
            }
        }

        void CheckController()
        {
            bool bVisible;
            int position;
            Cursor oldCursor;

            // This reuses the archive-clearing caption for the controller check.
            bVisible = Progress.Show("Очистка архива", false);
            lblError.Visible = false;
            lblError.Text = "";
            oldCursor = this.Cursor;
            position = GetAksId();
            try {
                this.Cursor = Cursors.WaitCursor;
                commandsPanel.Enabled = false;

                counter0501.SendData(new byte[] { 92, 11 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, true, 100);
                System.Threading.Thread.Sleep(300);

                counter0501.SendData(new byte[] { 92, 12 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, true, 100);

                counter0501.SendData(new byte[] { 0, (byte)(16 + position) });
                counter0501.ReadData(2, true, 2000);
                System.Threading.Thread.Sleep(2000);

                //Проверяет ПР на ошибку
                CheckKeyStatus(counter0501);

                // Progress is hidden before UpdateKeyInfo so it is not shown during the refresh.
                // Finally hides it again.
                if (bVisible) Progress.Close();
                UpdateKeyInfo();
            }
            catch (Exception ex) {
                lblError.Visible = true;
                lblError.Text = ex.Message;
            }
            finally {
                counter0501.SendData(new byte[] { 0, 21 });
                counter0501.ReadData(2, false, 100);

                counter0501.SendData(new byte[] { 0, 16 });
                counter0501.ReadData(2, false, 100);

                SetConnectionFinally(position);
                commandsPanel.Enabled = true;
                this.Cursor = oldCursor;
                if (bVisible) Progress.Close();
            }
        }

        void btnClearArchive_Click(object a, EventArgs b)
        {
            if (counter0501 == null || !counter0501.KeyDetect()) return;

            if (MessageBox.Show("Продолжить очистку архива?", this.Text, MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation) != DialogResult.Yes)
                return;

            ClearArchive();
        }

        void btnRestore_Click(object a, EventArgs b)
        {
            new AksAutonomRestoreForm().ShowDialog();
        }

        void btnService_Click(object a, EventArgs b)
        {
#if ORIGINAL_API
            StartServiceForm();
#endif
        }

        void btnReconnect_Click(object a, EventArgs b)
        {
            SetConnectionFinally(GetAksId());
        }

        void btnAutonomTest_Click(object a, EventArgs b)
        {
            if (toolItem == null) return;

            var f = new AksAutonomTestForm(toolItem.Plt) { Text = "Автономная работа : " + toolItem.Plt.Name };
            f.ShowDialog();
        }

        void btnWellInfo_Click(object a, EventArgs b)
        {
            // The dialog edits an XML clone, so cancelling leaves CurrentWellInfo untouched.
            var f = new Brideno.Dialogs.Registration.WellInfoDlg(Brideno.ObjectExtensions.CloneXml(WellInfo.CurrentWellInfo) as WellInfo);
            if (f.ShowDialog() != DialogResult.OK) return;

            if (f.WellInfo == null) return;

            WellInfo.CurrentWellInfo = f.WellInfo;
#if ORIGINAL_API
            ApplyWellInfo(f.WellInfo);
#endif
            AksTaskInfo.CurrentAksTaskInfo.WellInfo = WellInfo.CurrentWellInfo;
        }

        void btnHandScan_Click(object a, EventArgs b)
        {
#if ORIGINAL_API
            HandleHandScan(TaskInfo);
#endif
        }
    }
}
