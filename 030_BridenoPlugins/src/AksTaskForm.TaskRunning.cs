/*
 * Runs a device task from this form. The start button initialises the reader, checks the link and,
 * if a task radio button is selected, sends a task command. It then reads the tool and its stored
 * task into the labels. Every exchange through counter0501 sends a two-byte packet, waits a fixed
 * time and then reads two bytes. StartSelectedTask and RunTask share the progress bar and step it
 * from 1 to 5 between them. LoadTaskInfo clears and then refills toolItem, Config and AksData.
 * Closing the form resets the device, closes the reader and stores the selected task as a user
 * setting.
 */
using Brideno;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;

namespace Brideno.Plugins {
    public partial class AksTaskForm:Form {

        /// <summary>
        /// Clears the tool, task and calibration labels, then sends the task command and moves the
        /// progress bar through steps 3 to 5, which carry on from the 1 and 2 set by
        /// StartSelectedTask. It reloads the tool and task data only if nothing threw. On failure
        /// the autonomous test button stays disabled and lblError shows the exception message. The
        /// wait cursor is undone in every case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunTask(int task) {
            lblLink.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            System.Windows.Forms.Cursor st = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            string noData = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            lblToolClock.Text = noData;
            lblTool.Text = lblTask.Text = noData;
            lblCalibration.Text = noData;
            toolItem = null;
            lblError.Text = "";
            btnAutonomTest.Enabled = false;
            try {
                // The second byte is 6 plus the task number, so task 3 sends 0x5C, 9. The cast
                // does not check its range, so a task above 249 wraps around.
                counter0501.SendData(new byte[] { 0x5C, (byte)(6 + task) });
                System.Threading.Thread.Sleep(100);
                // Unlike the 100 ms reads elsewhere, this read waits up to 1000 ms and passes
                // true.
                counter0501.ReadData(2, true, 1000);
                System.Threading.Thread.Sleep(500);
                Brideno.Progress.SetValue(3, 5);
                System.Threading.Thread.Sleep(500);
                Brideno.Progress.SetValue(4, 5);
                System.Threading.Thread.Sleep(500);
                Brideno.Progress.SetValue(5, 5);
                lblLink.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25084);
                lblLink.ForeColor = System.Drawing.Color.Green;
                // LoadTaskInfo runs only after the link label has turned green, and an exception
                // from it is caught by the handler below.
                LoadTaskInfo();
                btnAutonomTest.Enabled = true;
            } catch (Exception ex) {
                lblError.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25120) + ex.Message;
            } finally {
                Cursor = st;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IgnoreEvent(object sender, EventArgs e) {
        }
        /// <summary>
        /// Each control in groupBox5 is cast to RadioButton, so any other kind of control in that
        /// group makes Cast throw.
        /// </summary>
        private int SelectedTask {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                int p = 0;
                foreach (RadioButton rb in System.Linq.Enumerable.Cast<System.Windows.Forms.RadioButton>(groupBox5.Controls)) {
                    // The first checked button whose Tag parses as an integer gives the result. A
                    // checked button with a non-numeric Tag is skipped.
                    if (rb.Checked && rb.Tag != null && int.TryParse(rb.Tag.ToString(), out p)) {
                        return p;
                    }
                }
                // Returns 0 when no button is checked, and StartSelectedTask then sends no task.
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                foreach (RadioButton rb in System.Linq.Enumerable.Cast<System.Windows.Forms.RadioButton>(groupBox5.Controls)) {
                    int number;
                    if (rb.Tag != null && int.TryParse(rb.Tag.ToString(), out number)) {
                        // Checks the button whose number equals the value and unchecks every other
                        // numbered button. Buttons without a numeric Tag are left unchanged.
                        rb.Checked = (number == value);
                    }
                }
            }
        }
        /// <summary>
        /// Clears the labels even when no reader is connected, but leaves lblCalibration as it is.
        /// The link label always ends up red.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetDevice() {
            string noData = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            lblToolClock.Text = noData;
            lblTask.Text = noData;
            lblTool.Text = noData;
            toolItem = null;
            lblError.Text = "";
            btnAutonomTest.Enabled = false;
            // The two commands are sent only on a live connection. Each one waits 100 ms and then
            // reads two bytes with a 100 ms timeout.
            if (counter0501 != null && IsReaderConnected(counter0501)) {
                counter0501.SendData(new byte[] { 0x5C, 11 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, false, 100);
                System.Threading.Thread.Sleep(100);
                counter0501.SendData(new byte[] { 0, 21 });
                System.Threading.Thread.Sleep(100);
                counter0501.ReadData(2, false, 100);
            }
            lblLink.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25166);
            lblLink.ForeColor = System.Drawing.Color.Red;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartSelectedTask() {
            // Progress.Close runs in the finally block only if ShowProgress returned true, and
            // that includes the early return below.
            bool z = ShowProgress(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25204), false);
            try {
                but_start.Enabled = btnAutonomTest.Enabled = false;
                lblError.Text = "";
                InitReader(counter0501);
                Brideno.Progress.SetValue(1, 5);
                // On this early return, but_start stays disabled, because it is enabled again only
                // at the end of the try block.
                if (!IsReaderConnected(counter0501)) {
                    return;
                }
                counter0501.SendData(new byte[]{0, 16});
                System.Threading.Thread.Sleep(100);
                // A null reply to 0, 16 sends 0x5C, 12 and then sends 0, 16 again. There is no
                // second check of the reply.
                if (counter0501.ReadData(2, false, 100) == null) {
                    counter0501.SendData(new byte[]{0x5C, 12});
                    ShowCommand(23564);
                    counter0501.SendData(new byte[]{0, 16});
                    ShowCommand(16);
                }
                System.Threading.Thread.Sleep(100);
                Brideno.Progress.SetValue(2, 5);
                if (SelectedTask != 0) {
                    RunTask(SelectedTask);
                }
                but_start.Enabled = true;
            } catch(Exception ex) {
                lblError.Text = (string)GetExceptionMessage(ex);
            } finally {
                if (z) {
                    Brideno.Progress.Close();
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartButton_Click(object sender, EventArgs e) {
            StartSelectedTask();
        }
        /// <summary>
        /// Builds its path on each read, from the config directory plus a fixed file name.
        /// </summary>
        private string ConfigPath {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)CombinePath(GetConfigPath(), HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(23548)); }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTaskInfo() {
            lblTask.Text = "";
            toolItem = null;
            Config = null;
            string noData = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1052);
            lblToolClock.Text = noData;
            lblTask.Text = noData;
            lblTool.Text = noData;
            lblCalibration.Text = noData;
            lblTask.ForeColor = System.Drawing.Color.Black;
            toolItem = ReadBitBuf485();
            if (toolItem != null) {
                AksAsm.PreparePlanshet(
                    (Brideno.Registration.Planshet)GetItemPlt(toolItem),
                    (string)GetItemMnem(toolItem),
                    (string)GetItemShortName(toolItem),
                    0,
                    5);
                // If the file does not exist, Config stays null and SetPriborChannels receives
                // null.
                if (FileExists(ConfigPath)) {
                    Config = Brideno.PriborConfig.FromFile(ConfigPath);
                }
                SetPriborChannels(Config, GetPlanshetChannels(GetItemPlt(toolItem)));
                ReadCalibrations();
                if (GetItemPlt(toolItem) != null) {
                    V8B7DhqdPn.Visible = StringContains(GetObjectName(GetItemPlt(toolItem)), HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25230));
                }
                // The constants, the instrument number default and the calibration date are
                // updated only when the item has calibration data.
                if (toolItem.Clb != null) {
                    SaveItemConsts(toolItem);
                    ((Brideno.Registration.PriborNumber)GetPriborNumber(GetItemPlt(toolItem))).Default = toolItem.SN.ToString();
                    ReadPlanshetConstants(toolItem.Plt, false);
                    lblCalibration.Text = (string)GetCalibrationDate(GetItemCalibration(toolItem));
                }
                SetControlVisible(lblSourceActivity, toolItem.HasSourceAct);
                AksData = (AksDataProc)TryCreateDataProc(GetItemDataProcString(toolItem));
            }
            // This runs after the null-check block, so it uses toolItem even when that value is
            // null.
            lblTool.Text = (string)Concat3(
                GetObjectName(toolItem.Plt),
                HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(20850),
                GetItemSN(toolItem).ToString());
            System.Threading.Thread.Sleep(500);
            SendCommand7D();
            // SendCommand7D comes after a 500 ms pause and before the task is read from the tool's
            // address.
            AKSTask task = ReadTask(GetItemAdress(toolItem));
            if (task == null) {
                lblTask.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(25246);
                btnReadLongMem.Enabled = false;
                return;
            }
            lblTask.Text = task.ToString();
            if (HasTaskError(task)) {
                lblTask.ForeColor = System.Drawing.Color.Red;
            }
            // Reading long memory is enabled only when a task was read and its state is not
            // NoTask.
            btnReadLongMem.Enabled = !(GetTaskState(task) == AKSTask.TaskState.NoTask);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AksTaskForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            // ResetDevice has to run before CloseReader, because it sends its commands only while
            // the reader is still connected.
            ResetDevice();
            CloseReader(counter0501);
            SetUserSetting(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24852), SelectedTask);
        }
    }
}
