/*
 * Talks to the tool at address 0x48 through the registrator, driven by side panel buttons. Each
 * action builds a payload and calls SendCmdGetAns. That method clears LastFrame, sends a "cmd_prm"
 * text command and polls until RegDataReceived stores a new frame or 4 seconds pass. It then
 * checks the frame's error status, address and command code before returning the payload bytes.
 * Calls must not overlap because they all share LastFrame.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using Brideno.Plugins;
using Brideno.Plugins.Meltelin.AKP90_XD;

namespace Brideno.Plugins
{
    public class MeltelinAKP90_XD : BasePlugin
    {
        AKP90_XD_SidePaneControl Control { get; set; }

        public override object GetSidePanelControlWpf()
        {
            Control = new AKP90_XD_SidePaneControl() { Tag = ToolName };

            Control.ReadSettingsClicked += Control_ReadSettingsClicked;
            Control.WriteSettingsClicked += Control_WriteSettingsClicked;
            Control.TasksClicked += Control_TasksClicked;
            Control.StopTasksClicked += Control_StopTasksClicked;
            Control.SetTimeClicked += Control_SetTimeClicked;

            return Control;
        }

        /// <summary>
        /// pr tells whether ShowActive opened a progress window. The window is closed before the
        /// message box opens so the box is not left beneath it.
        /// </summary>
        private async void Control_SetTimeClicked(object sender, EventArgs e)
        {
            bool pr = Progress.ShowActive("Установка текущего времени");
            try
            {
                var time = await WriteCurrentTime();

                if (pr)
                {
                    Progress.Close();
                }

                await GlobalUI.UI.ShowMessageBoxAsync($"Время установлено: {time}", ToolName);
            }
            catch (Exception ex)
            {
                if (pr)
                {
                    Progress.Close();
                }

                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось установить время:\r\n" + ex.Message, ToolName);
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Sends a stop task with both times set to now. The reply counts as success only when its
        /// WorkMode is 0.
        /// </summary>
        private async void Control_StopTasksClicked(object sender, EventArgs e)
        {
            bool pr = Progress.ShowActive("Остановка задания");
            try
            {
                var task = new AkpTask()
                {
                    WorkMode = WorkMode.wmStop,
                    StartTime = DateTime.Now,
                    EndTime = DateTime.Now
                };

                var resTask = await WriteTask(task);

                if (pr)
                {
                    Progress.Close();
                }

                if ((UInt16)resTask.WorkMode == 0)
                {
                    await GlobalUI.UI.ShowMessageBoxAsync($"Задание остановлено", ToolName);
                }
                else
                {
                    throw new Exception($"Неверный параметр WorkMode в ответе ({resTask.WorkMode})");
                }
            }
            catch (Exception ex)
            {
                if (pr)
                {
                    Progress.Close();
                }

                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось остановить задание:\r\n" + ex.Message, ToolName);
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// The default task starts in 2 minutes and ends in 12. After confirmation the tool clock
        /// is set first, then after a 1 s pause the task is written.
        /// </summary>
        private async void Control_TasksClicked(object sender, EventArgs e)
        {
            var task = new AkpTask();

            task.StartTime = DateTime.Now.AddMinutes(2);
            task.EndTime = DateTime.Now.AddMinutes(12);
            task.WorkMode = WorkMode.wmWait;

            if (TaskControl.OpenTaskWindow(task))
            {
                bool pr = Progress.ShowActive("Установка задания");
                try
                {
                    Progress.SetCaption("Установка времени");
                    await this.WriteCurrentTime();

                    await Task.Delay(1000);

                    Progress.SetCaption("Установка задания");
                    var resTask = await WriteTask(task);

                    if (pr)
                    {
                        Progress.Close();
                    }

                    await GlobalUI.UI.ShowMessageBoxAsync($"Задание установлено:\r\n{resTask}", ToolName);
                }
                catch (Exception ex)
                {
                    if (pr)
                    {
                        Progress.Close();
                    }

                    await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось установить задание:\r\n" + ex.Message, ToolName);
                }
                finally
                {
                    if (pr)
                    {
                        Progress.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Command 19, expecting 18 words back. After the two header bytes are removed, 34 bytes
        /// remain for AkpTask.FromByteArray.
        /// </summary>
        private async Task<AkpTask> WriteTask(AkpTask task)
        {
            var res = await this.SendCmdGetAns(18, this.ToolAdr, 19, task.ToByteArray());

            return AkpTask.FromByteArray(res.Data);
        }

        /// <summary>
        /// Command 18, expecting 6 words. Returns the time the tool sends back, which can differ
        /// from the local time that was sent.
        /// </summary>
        async Task<DateTime> WriteCurrentTime()
        {
            try
            {
                var timeCmd = AkpTime.ToByteArray(DateTime.Now);

                var async = await this.SendCmdGetAns(6, this.ToolAdr, 18, timeCmd);

                return AkpTime.ToDateTime(async.Data);
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось установить время: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads the tool's current settings and shows them for editing. They are written with
        /// command 0x10 only if the editor returns true.
        /// </summary>
        private async void Control_WriteSettingsClicked(object sender, EventArgs e)
        {
            try
            {
                var s = await this.ReadSettings();

                if (AKP90_XD_ToolSettingsControl.EditToolSettings(s))
                {
                    await this.WriteSettings(s);

                    await GlobalUI.UI.ShowMessageBoxAsync("Настройки записаны в прибор", ToolName);
                }
            }

            catch (Exception ex)
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось записать настройки:\r\n" + ex.Message, ToolName);
            }
        }

        private async void Control_ReadSettingsClicked(object sender, EventArgs e)
        {
            try
            {
                var s = await this.ReadSettings();

                await GlobalUI.UI.ShowMessageBoxAsync(s.ToString(), "ToolSettings");
            }
            catch (Exception ex)
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось считать настройки:\r\n" + ex.Message, ToolName);
            }
        }

        /// <summary>
        /// Command 0x11 with no payload. finally closes the progress window even when the read
        /// throws.
        /// </summary>
        private async Task<ToolSettings> ReadSettings()
        {
            bool pr = Progress.ShowActive("Чтение настроек");

            try
            {
                var ans = await SendCmdGetAns(14, ToolAdr, 0x11, new byte[] { });

                return ToolSettings.DeserializeFromByteArray(ans.Data);
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        private async Task WriteSettings(ToolSettings s)
        {
            bool pr = Progress.ShowActive("Запись настроек");

            try
            {
                await SendCmdGetAns(14, ToolAdr, 0x10, s.SerializeToByteArray());
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        string ToolName => "АКП-90";
        /// <summary>
        /// Compared with the address byte of every reply.
        /// </summary>
        byte ToolAdr => 0x48;

        public override void RegDataReceived(RegData raw)
        {
            // Every new frame, reply or not, updates the status display and is stored in
            // LastFrame, which ends the wait in SendCmdGetAns.
            if (raw.HasNewData)
            {
                if (this.Control != null)
                {
                    Control.SetReceiveStatus(new ReceiveStatus(raw.DataB));
                }
                this.LastFrame = raw.DataB;
            }
        }

        ushort[] LastFrame;

        public async Task<ToolAns> SendCmdGetAns(int ansSize, byte adr, byte cmdCode, params byte[] cmd)
        {
            this.LastFrame = null;
            double TimeOutSec = 4;

            // Packs byte pairs into 16-bit words, low byte first, so 0x34,0x12 becomes 0x1234. An
            // odd trailing byte is dropped.
            int[] tabs = new int[cmd.Length / 2];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = cmd[i * 2] | (cmd[i * 2 + 1] << 8);
            }

            // Address and command form one hex word: 0x48 and 0x11 give "0x4811".
            string cms = $"0x{adr:X2}{cmdCode:X2}";

            Brideno.Registrator.SendRegComand(new RegCommand($"cmd_prm {ansSize} {cms} " + string.Join(" ", tabs.Select(w => "0x" + w.ToString("X4")).ToArray())), this);

            DateTime starTime = DateTime.Now;

            // Polls every 100 ms. DoEvents keeps the UI responsive while waiting.
            while ((DateTime.Now - starTime).TotalSeconds < TimeOutSec)
            {
                if (this.LastFrame != null)
                {
                    break;
                }
                GlobalUI.UI.DoEvents();
                await Task.Delay(100);
            }

            if (this.LastFrame == null)
            {
                throw new Exception("Нет ответа от прибора");
            }

            var rst = new ReceiveStatus(LastFrame);

            if (rst.Err != 0)
            {
                throw new Exception("Ошибка в ответе от прибора: " + rst.ErrStr);
            }

            // The payload starts at word 9. The frame must hold at least 9 + ansSize words, or the
            // copy below fails.
            var ans = LastFrame.Skip(9).Take(ansSize).ToArray();

            MemoryStream ms = new MemoryStream();

            BinaryWriter bw = new BinaryWriter(ms);
            // BinaryWriter writes each ushort low byte first, so word 0x4811 becomes 0x11, 0x48:
            // the command at index 0 and the address at index 1.
            for (int i = 0; i < ansSize; i++)
            {
                bw.Write(ans[i]);
            }

            var tb = ms.ToArray().ToList();

            ToolAns resstatus = new ToolAns();

            resstatus.ToolAdr = tb[1];
            resstatus.Cmd = tb[0];

            if (adr != resstatus.ToolAdr)
            {
                throw new Exception("Неверный адрес прибора в ответе");
            }

            if (cmdCode != resstatus.Cmd)
            {
                throw new Exception("Неверный код команды в ответе");
            }

            // Drops both header bytes, leaving 2*ansSize-2 bytes in Data.
            tb.RemoveAt(0);
            tb.RemoveAt(0);
            resstatus.Data = tb.ToArray();

            return resstatus;
        }
    }
}
