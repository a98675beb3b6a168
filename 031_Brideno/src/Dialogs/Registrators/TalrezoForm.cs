/*
 * Shows live Talrezo readings by subscribing to the static DataReceived and Closed events and
 * filling the value tiles from each frame. panel.Enabled serves as the connected flag: Connect,
 * the 3000 ms timer and both events set it, and panel_EnabledChanged turns it into UI state. Every
 * context menu action checks TalrezoConnected first. FormClosing removes the handlers, so the
 * static events stop calling into a closed form.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class TalrezoForm : Form
    {

        /// <summary>
        /// Flips on every frame, so Tick_label blinks between two greens while data arrives.
        /// </summary>
        private bool Tick;

        /// <summary>
        /// Static, so one recording dialog is shared by every instance of this form and outlives
        /// any of them; it is recreated only after it has been disposed.
        /// </summary>
        private static Brideno.Dialogs.Registration.RecordDepthTimeDlg RecordDepthTimeDlg;


        private bool TalrezoViaV6
        {
            get
            {
                // A null or non-V6 registrator yields false, as does a V6 without 50 Hz power.
                var v6 = Brideno.Registrator.Current as Brideno.V6Registrator;
                return v6 != null && v6.Has50HzPower;
            }
        }
       

       



        public TalrezoForm()
        {
            InitializeComponent();


            // The configured depth units are printed in lower case and inserted into both
            // captions, so the speed caption reads units per hour.
            var u = Brideno.Reg3Config.Instance.DepthUnits.ToString().ToLower();
            Depth_bigValueControl.ValueName = "Depth, ".Loc("Глубина, ", "Dərinlik, ") + u;
            Speed_bigValueControl.ValueName = ("Speed, " + u + "/h").Loc("Скорость, " + u + "/ч", "Sürət, " + u + "/h");


            // Subscribed before the first connection attempt, so frames that arrive right after
            // connecting are already handled.
            Brideno.Registrators.Talrezo.DataReceived += Talrezo_DataReceived;
            Brideno.Registrators.Talrezo.Closed += Talrezo_Closed;

            Connect();
        }

        /// <summary>
        /// Voltage and current tiles are shown only when the device's trans setting is above zero;
        /// panel.Enabled then takes the connection result, which fires panel_EnabledChanged if it
        /// changes.
        /// </summary>
        private async System.Threading.Tasks.Task Connect()
        {
            await Brideno.Registrators.Talrezo.TryConnectAsync();

            if (Brideno.Registrators.Talrezo.TalrezoConnected)
            {
                Volt_bigValueControl.Visible = I_bigValueControl.Visible = Brideno.Registrators.Talrezo.CurrentTalrezo.Settings.trans > 0;
            }

            panel.Enabled = Brideno.Registrators.Talrezo.TalrezoConnected;

        }

        private void Talrezo_Closed(object sender, EventArgs e)
        {
            // Only the flag is changed; panel_EnabledChanged blanks the tiles and shows the
            // no-connection label.
            panel.Enabled = false;
        }

        private void Talrezo_DataReceived(object sender, Brideno.Registrators.TalrezoDataEventArgs e)
        {

            // After a disconnect, the first frame re-enables the panel, so readings reappear
            // without waiting for the timer.
            if (!panel.Enabled)
                panel.Enabled = Brideno.Registrators.Talrezo.TalrezoConnected;

            var frame = e.Frame;

            // DepthCM is in centimetres: 12345 becomes "123.45"; speed is padded to four digits,
            // so 42 shows as "0042".
            Depth_bigValueControl.Value = ((decimal)frame.DepthCM / 100).ToString("0.00");
            Speed_bigValueControl.Value = frame.Speed.ToString("0000");
            MM_bigValueControl.Value = frame.MM ? "Есть" : "Нет";
            Volt_bigValueControl.Value = frame.U.ToString();
            I_bigValueControl.Value = frame.I.ToString();

            Tick = !Tick;
            Tick_label.ForeColor = Tick ? System.Drawing.Color.LightGreen : System.Drawing.Color.DarkGreen;

            // The winch panel and its start button are visible only while the frame reports the
            // winch stopped.
            Lebedka_panel.Visible = e.Frame.LebedkaStoped;
        }

        private void TalrezoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first, so no tick tries to reconnect while the form is closing.
            Connect_timer.Stop();
            Brideno.Registrators.Talrezo.DataReceived -= Talrezo_DataReceived;
            Brideno.Registrators.Talrezo.Closed -= Talrezo_Closed;
        }

        private void установитьГлубинуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Brideno.Registrators.Talrezo.TalrezoConnected)
                return;
            Brideno.Registration.SetDepthDlg dlg = new Brideno.Registration.SetDepthDlg();
            dlg.MM_checkBox.Visible = false;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Metres are sent as whole centimetres, truncated: 12.345 becomes 1234.
                var depth = (int)(dlg.SelectedDepth * 100);

                if (Brideno.Registrators.Talrezo.CurrentTalrezo != null)
                    Brideno.Registrators.Talrezo.CurrentTalrezo.SetDepth(depth);
            }
        }

        private void параметрыToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Brideno.Registrators.Talrezo.TalrezoConnected)
                return;
            if (Brideno.Registrators.Talrezo.CurrentTalrezo != null)
            {
                Brideno.Registrators.Talrezo.CurrentTalrezo.ReloadSettings();
                // Settings are re-read from the device, and the dialog edits a clone, so Cancel
                // leaves the current settings untouched; OK replaces them and writes them back.
                Brideno.ConfigForm dlg = new Brideno.ConfigForm(Brideno.Registrators.Talrezo.CurrentTalrezo.Settings.CloneXml(), false, PropertySort.NoSort);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Brideno.Registrators.Talrezo.CurrentTalrezo.Settings = (Brideno.Registrators.TalrezoSettings)dlg.SelectedObject;
                    Brideno.Registrators.Talrezo.CurrentTalrezo.WriteSettings();
                }
            }
        }

        private async void подключитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Connect();
        }

        private async void Connect_timer_Tick(object sender, EventArgs e)
        {
            // A tick already queued can still run after disposal, so it returns early.
            if (IsDisposed)
                return;

            // Reconnects only while disconnected, then refreshes the flag either way, so a lost
            // connection shows within one interval.
            if (!Brideno.Registrators.Talrezo.TalrezoConnected)
                await Connect();

            panel.Enabled = Brideno.Registrators.Talrezo.TalrezoConnected;
        }

        private void Voltage_comboBox_Click(object sender, EventArgs e)
        {
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is disabled when disconnected; otherwise the firmware items follow the
            // device, and the version text shows underscores as dots.
            contextMenuStrip1.Enabled = Brideno.Registrators.Talrezo.TalrezoConnected;

            if (Brideno.Registrators.Talrezo.TalrezoConnected)
            {
                обновитьПрошивкуToolStripMenuItem.Visible = Brideno.Registrators.Talrezo.CurrentTalrezo.FirmwareUpdateSuported;
                firmwareDateToolStripMenuItem.Visible = Brideno.Registrators.Talrezo.CurrentTalrezo.FirmwareDateStr != null;

                if (Brideno.Registrators.Talrezo.CurrentTalrezo.FirmwareDateStr != null)
                {
                    firmwareDateToolStripMenuItem.Text = "Версия прошивки: " + Brideno.Registrators.Talrezo.CurrentTalrezo.FirmwareDateStr.Replace('_', '.');
                }

            }
        }

        private void panel_EnabledChanged(object sender, EventArgs e)
        {
            if (!panel.Enabled)
            {
                // Every tile is reset to "--", so no stale reading stays on screen after a
                // disconnect.
                foreach (System.Windows.Forms.Control c in flowLayoutPanel1.Controls.Cast<Control>())
                {
                    if (c is Brideno.Controls.Registration.BigValueControl)
                    {
                        (c as Brideno.Controls.Registration.BigValueControl).Value = "--";
                    }
                }
            }
            contextMenuStrip1.Enabled = panel.Enabled;

            NoConnection_label.Visible = !panel.Enabled;
        }

        private async void обновитьПрошивкуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Brideno.Registrators.Talrezo.TalrezoConnected)
            {
                await Brideno.Registrators.Talrezo.CurrentTalrezo.UpdateFirmware();
            }
        }

        private void firmwareDateToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sends the winch start command only when connected.
        /// </summary>
        private void Lebedka_button_Click(object sender, EventArgs e)
        {
            if (Brideno.Registrators.Talrezo.TalrezoConnected)
            {
                Brideno.Registrators.Talrezo.CurrentTalrezo.LebedkaStart();
            }
        }

        private void стартЗаписиГлубиныToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An open recording dialog is brought to the front; a new one is made only when none
            // exists or the last one was disposed.
            if (RecordDepthTimeDlg == null || RecordDepthTimeDlg.IsDisposed)
            {
                RecordDepthTimeDlg = new Registration.RecordDepthTimeDlg()
                {
                    Text = "Запись глубины Ясон",
                    IgnoreCheckRegConnected = true

                };
                RecordDepthTimeDlg.Interval_numericUpDown.SetValue(1000);


                // The recorder takes frames straight from the Talrezo event, not through this form.
                Brideno.Registrators.Talrezo.DataReceived += RecordDepthTimeDlg.Talrezo_DataReceived;

                RecordDepthTimeDlg.Show();
            }
            else
            {
                RecordDepthTimeDlg.ActivateWindow();
            }
        }
    }
}
