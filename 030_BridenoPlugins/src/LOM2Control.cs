/*
 * A WinForms panel that lets the user pick a serial port and drives the static LOM2 link from it.
 * A timer ticking every 2000 ms polls LOM2 state. On each tick it shows any connection error and
 * starts a connection on the selected port if none is open, saving that port to settings. It calls
 * Run once the link is connected. ChannelsCalculated copies fields of the current frame into the
 * data record's channels, and closes the link when no frame has arrived for over 10 seconds.
 * Changing the port closes the link, so the next tick reconnects using the new port.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class LOM2Control : UserControl
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Timer timerUpdate;
        private Label labelStatus;
        private Label labelTitle;
        private Label labelServerInfo;
        private Label labelSettings;
        private Label labelComPort;
        private Label labelData;
        private ComboBox comboBoxPort;
        private Label labelToolInfo;
        private RichTextBox richTextBoxError;

        public LOM2Control()
        {
            InitializeComponent();
            
            // Автоматическое определение последовательных портов
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            if (comboBoxPort.Items.Count > 0)
            {
                // Index 0 is the default when no saved name matches. Setting the selection fires
                // ComboBoxPortSelectedIndexChanged, which calls LOM2.Close.
                comboBoxPort.SelectedIndex = 0;
                
                // Попытка найти порт по имени из настроек
                var savedPort = Brideno.UserSettings.Get("LOM2.COM") as string;
                if (savedPort != null)
                {
                    foreach (var item in comboBoxPort.Items)
                    {
                        // Matching is by exact text. If the saved port is no longer listed, the
                        // first port stays selected.
                        if (item.ToString() == savedPort)
                        {
                            comboBoxPort.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Обновляет интерфейс LOM2 на основании полученных данных
        /// </summary>
        /// <param name="data">Данные из логгера данных</param>
        public void ChannelsCalculated(RegistredData data)
        {
            if (IsDisposed)
                return;
            if (!LOM2.Connected || !LOM2.Runing || LOM2.CurrentFrame == null)
                return;

            // For example, 12 seconds since the last frame closes the link. The next timer tick
            // then sees it disconnected and calls TryConnect again.
            if (LOM2.TimeFromLastFrameSec > 10)
            {
                labelData.Text = "NOT CONNECTED";
                if (LOM2.Connected && LOM2.Runing)
                    LOM2.Close();
                return;
            }

            labelData.Text = LOM2.CurrentFrame.ToString();
            Brideno.Utils.Set(data.Chanels, "LOM2.TOOLINFO", ((LOM2Frame)LOM2.CurrentFrame).FIELD);
            Brideno.Utils.Set(data.Chanels, "LOM2.MVU", ((LOM2Frame)LOM2.CurrentFrame).QMC);
        }

        /// <summary>
        /// Закрывает подключение к LOM2
        /// </summary>
        public void CloseLOM2()
        {
            // The timer is stopped first so that a later tick cannot reopen the link right after
            // it is closed.
            timerUpdate.Stop();
            LOM2.Close();
        }

        private void TimerUpdateTick(object a, EventArgs b)
        {
            if (IsDisposed)
                return;

            if (LOM2.ConnectingError != null)
                richTextBoxError.Text = LOM2.ConnectingError;
            richTextBoxError.Visible = LOM2.ConnectingError != null;

            if (!LOM2.Connected || !LOM2.Runing)
                labelData.Text = "NOT CONNECTED";

            // While an attempt is in progress, reconnecting and the status updates are skipped
            // until a later tick.
            if (LOM2.Connecting)
                return;

            // The text check keeps TryConnect from running when no serial ports were found and the
            // list is empty.
            if (!LOM2.Connected && comboBoxPort.Text != null && comboBoxPort.Text.Length > 0)
            {
                LOM2.TryConnect(comboBoxPort.Text);
                // Saved on every attempt. The constructor reads this key back to preselect the
                // port.
                Brideno.UserSettings.Set("LOM2.COM", comboBoxPort.Text);
                labelStatus.Text = "ПОДКЛЮЧЕНИЕ...";
                labelStatus.ForeColor = System.Drawing.Color.Orange;
                labelToolInfo.Text = "";
            }

            if (LOM2.Connected)
            {
                labelStatus.Text = "СВЯЗЬ УСТАНОВИЛАСЬ";
                if (LOM2.Runing)
                    labelStatus.Text += ", ПОЛУЧЕНИЕ ДАННЫХ...";
                labelStatus.ForeColor = System.Drawing.Color.Green;
                labelToolInfo.Text = LOM2.ToolInfo;
            }

            // Run starts only on a tick after the link reports Connected. The receiving-data
            // suffix therefore appears on a later tick.
            if (LOM2.Connected && !LOM2.Runing)
                LOM2.Run();
        }

        private void ComboBoxPortSelectedIndexChanged(object a, EventArgs b)
        {
            // The next tick, at most 2000 ms later, connects on the newly selected port.
            LOM2.Close();
            labelData.Text = "NOT CONNECTED";
        }

        #region Код, автоматически созданный конструктором компонентов

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerUpdate = new Timer(this.components);
            this.labelStatus = new Label();
            this.labelToolInfo = new Label();
            this.labelData = new Label();
            this.labelSettings = new Label();
            this.labelServerInfo = new Label();
            this.labelComPort = new Label();
            this.comboBoxPort = new ComboBox();
            this.labelTitle = new Label();
            this.richTextBoxError = new RichTextBox();
            this.SuspendLayout();
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Interval = 2000;
            this.timerUpdate.Tick += new EventHandler(this.TimerUpdateTick);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStatus.Location = new System.Drawing.Point(3, 76);
            this.labelStatus.Name = "label10";
            this.labelStatus.Size = new System.Drawing.Size(15, 13);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "";
            // 
            // labelToolInfo
            // 
            this.labelToolInfo.AutoSize = true;
            this.labelToolInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelToolInfo.Location = new System.Drawing.Point(3, 172);
            this.labelToolInfo.Name = "labelToolInfo";
            this.labelToolInfo.Size = new System.Drawing.Size(15, 13);
            this.labelToolInfo.TabIndex = 1;
            this.labelToolInfo.Text = "";
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelData.Location = new System.Drawing.Point(3, 208);
            this.labelData.Name = "label9";
            this.labelData.Size = new System.Drawing.Size(15, 13);
            this.labelData.TabIndex = 2;
            this.labelData.Text = "";
            // 
            // labelSettings
            // 
            this.labelSettings.AutoSize = true;
            this.labelSettings.Location = new System.Drawing.Point(3, 54);
            this.labelSettings.Name = "label13";
            this.labelSettings.Size = new System.Drawing.Size(64, 13);
            this.labelSettings.TabIndex = 3;
            this.labelSettings.Text = "Настройки";
            // 
            // labelServerInfo
            // 
            this.labelServerInfo.AutoSize = true;
            this.labelServerInfo.Location = new System.Drawing.Point(3, 159);
            this.labelServerInfo.Name = "label12";
            this.labelServerInfo.Size = new System.Drawing.Size(151, 13);
            this.labelServerInfo.TabIndex = 4;
            this.labelServerInfo.Text = "Информация о сервере";
            // 
            // labelComPort
            // 
            this.labelComPort.AutoSize = true;
            this.labelComPort.Location = new System.Drawing.Point(3, 195);
            this.labelComPort.Name = "label14";
            this.labelComPort.Size = new System.Drawing.Size(51, 13);
            this.labelComPort.TabIndex = 5;
            this.labelComPort.Text = "COM порт";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(3, 20);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(82, 21);
            this.comboBoxPort.TabIndex = 13;
            this.comboBoxPort.SelectedIndexChanged += new EventHandler(this.ComboBoxPortSelectedIndexChanged);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(3, 4);
            this.labelTitle.Name = "label11";
            this.labelTitle.Size = new System.Drawing.Size(72, 13);
            this.labelTitle.TabIndex = 14;
            this.labelTitle.Text = "LOM-2 Tool";
            // 
            // richTextBoxError
            // 
            this.richTextBoxError.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBoxError.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxError.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.richTextBoxError.ForeColor = System.Drawing.Color.Red;
            this.richTextBoxError.Location = new System.Drawing.Point(6, 108);
            this.richTextBoxError.Name = "richTextBoxError";
            this.richTextBoxError.ReadOnly = true;
            this.richTextBoxError.Size = new System.Drawing.Size(190, 48);
            this.richTextBoxError.TabIndex = 15;
            this.richTextBoxError.Text = "";
            // 
            // LOM2Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.richTextBoxError);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelComPort);
            this.Controls.Add(this.labelServerInfo);
            this.Controls.Add(this.labelSettings);
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.labelToolInfo);
            this.Controls.Add(this.labelStatus);
            this.Name = "LOM2Control";
            this.Size = new System.Drawing.Size(235, 391);
            this.Tag = "LOM-2 Tool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
