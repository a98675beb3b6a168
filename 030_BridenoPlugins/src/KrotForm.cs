/*
 * A Windows Forms window tracks a drill position from 32 on/off sensors and exchanges status
 * frames with a device over a serial link. SetData(RegData, bool) unpacks the sensor bits, picks
 * an active sensor, and passes it to UpdatePosition, which counts wrap-arounds as turns. Position,
 * DrilDepth and the noise and stand values gathered by SetData(OneStepRecord) feed both the screen
 * and PrepeareRes, whose frame is sent back each time the port reports incoming data. Start and
 * Stop bracket one drilling run, which is stored in m_Results and saved to ReportPath. The port is
 * only opened from SetRegData, so replies begin after the first frame with new data arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public partial class KrotForm : Form
    {
        /// <summary>
        /// Static, so every instance of the form shares one reader; CommPortSetup closes the
        /// previous reader before it creates a new one.
        /// </summary>
        private static Brideno.A485PortReader m_CommPort = null;
        /// <summary>
        /// Set in FormClosed; after that, data handlers and port setup return at once.
        /// </summary>
        bool m_Terminated = false;
        /// <summary>
        /// Once a setup attempt has thrown, this stays true and CommPortSetup never tries again;
        /// m_CommErrShown keeps the error box to a single showing.
        /// </summary>
        bool m_CommErr = false;
        bool m_CommErrShown = false;
        /// <summary>
        /// Guards CommPortSetup against being entered again while a setup is already running.
        /// </summary>
        bool m_PortSetupActive = false;
        /// <summary>
        /// Last register frame kept by SetRegData; the reply to the device is built from it.
        /// </summary>
        Brideno.RegData m_RegData;
        /// <summary>
        /// Requests a single frame with flag byte 0x42; PrepeareRes clears it after one frame, so
        /// later frames carry 0x41 again.
        /// </summary>
        bool m_RecordOne = false;
        /// <summary>
        /// Set by the operator's button and cleared by SetData whenever the stand value turns
        /// positive, so a later zero stand value needs a new acknowledgement.
        /// </summary>
        bool m_Acknowledged = false;
        Krot m_KrotPlugin = null;
        bool m_RealClose = false;
        DrilResults m_Results = new DrilResults();
        Planshet m_Plt;
        Brideno.PriborConfig m_Config;
        /// <summary>
        /// These three are refreshed from named curves in SetData(OneStepRecord) and copied into
        /// report frames and the status byte.
        /// </summary>
        double m_GlDiametr = 0;
        double m_GlUrbStolb = 0;
        double m_GlNoise = 0;
        /// <summary>
        /// Rows of the virtual-mode grid, updated in place by curve name.
        /// </summary>
        List<SensorValue> m_SensorData = new List<SensorValue>();
        /// <summary>
        /// Counts consecutive frames in which every sensor is off; reset by any frame with a lit
        /// sensor.
        /// </summary>
        int m_NoSignalCount;
        /// <summary>
        /// Starts true, so no silence warning is raised until at least one lit frame has been seen.
        /// </summary>
        bool m_NoSignalReported = true;
        /// <summary>
        /// Starts at construction time, so the first report frame needs RegInterval seconds to pass
        /// after the form opens.
        /// </summary>
        DateTime m_LastReport = DateTime.Now;
        bool m_Driling;
        /// <summary>
        /// One full turn of the 32 sensors moves Position by this amount, so one sensor step is
        /// 0.15 / 32 = 0.0046875.
        /// </summary>
        private const decimal StepSize = 0.15M;
        /// <summary>
        /// Position of the first sensor seen after startup or a depth reset, subtracted so that
        /// sensor counts as zero.
        /// </summary>
        decimal m_PositionOffset;
        /// <summary>
        /// Net number of wrap-arounds, raised on 31-to-0 style jumps and lowered on the reverse.
        /// </summary>
        int m_Turns;
        int m_LastSensor;
        /// <summary>
        /// When true, the next detected sensor becomes the new zero point in UpdatePosition.
        /// </summary>
        bool m_FirstSensor = true;
        /// <summary>
        /// MinusOne marks that no previous position exists yet, so the first UpdatePosition call
        /// skips the jump check.
        /// </summary>
        decimal m_CheckPosition = decimal.MinusOne;
        /// <summary>
        /// Position when Start was pressed; DrilDepth is measured from it.
        /// </summary>
        decimal m_StartPosition;
        decimal m_Position;
        DateTime m_DrilingStartTime = DateTime.Now;

        public Krot KrotPlugin {
            get { return m_KrotPlugin; }
            set { m_KrotPlugin = value; }
        }

        /// <summary>
        /// The results file is read in the constructor and rewritten on stop, clear, open, settings
        /// change and closing.
        /// </summary>
        string ReportPath => Brideno.RegPaths.UserDeviceSettingsPath + "Krot.xml";

        bool RecordOne
        {
            get { return m_RecordOne; }
            set { m_RecordOne = value; }
        }

        bool Acknowledged
        {
            get { return m_Acknowledged; }
            set { m_Acknowledged = value; }
        }

        /// <summary>
        /// Compares the last noise value against the limit held in the results, which can be edited
        /// through the settings menu.
        /// </summary>
        bool NoiseExceeded => m_GlNoise > m_Results.MaxNoise;

        public decimal DrilDepth => Position - m_StartPosition;

        /// <summary>
        /// Setting this keeps exactly one of Start and Stop enabled and mirrors the state into
        /// m_Results for drawing and channel output.
        /// </summary>
        public bool Driling
        {
            get { return m_Driling; }
            set
            {
                m_Driling = value;
                buttonStart.Enabled = !value;
                buttonStop.Enabled = value;
                labelDrilDepth.ForeColor = value ? Color.Red : Color.Gray;
                m_Results.NowDriling = value;
            }
        }

        public decimal Position
        {
            get { return m_Position; }
            private set { m_Position = value; }
        }

        /// <summary>
        /// Builds the UI, then restores saved results so the drawing shows earlier runs before any
        /// data arrives.
        /// </summary>
        public KrotForm(Planshet plt, Brideno.PriborConfig cfg) {
            InitializeComponent();
            m_Plt = plt;
            m_Config = cfg;
            // Two columns of equal width, each half the grid width less 2 pixels; for a 244-pixel
            // grid that is 120 each.
            gridSensorData.ColumnCount = 2;
            var column = gridSensorData.Columns[0];
            var width = gridSensorData.Width / 2 - 2;
            column.Width = width;
            gridSensorData.Columns[1].Width = width;
            // Draws all 32 sensors as off with no active one, since -1 matches no index.
            DrawSensors(new bool[32], -1);
            // Without a saved file the empty DrilResults created at field initialisation is kept.
            if (System.IO.File.Exists(ReportPath))
                m_Results = Brideno.XmlSerrializedObject.FromFile<DrilResults>(ReportPath);
            PrintResults();
            drilResultControl.DrawDril(m_Results);

            labelDrilTime.Text = "";
            labelStartTime.Text = "";
            labelSpeed.Text = "";
        }

        void PrintResults()
        {
        }

        /// <summary>
        /// Opens the serial reader at 9600 baud with 3-byte receives, CRC8 checking and 250 ms
        /// timeout and sleep, and wires DataReceived to send replies.
        /// </summary>
        private void CommPortSetup()
        {
            if (m_CommErr)
                return;
            if (m_PortSetupActive)
                return;
            m_PortSetupActive = true;
            try
            {
                if (IsDisposed || m_Terminated)
                    return;
                if (m_CommPort != null)
                    m_CommPort.Close();
                m_CommPort = new Brideno.A485PortReader();
                m_CommPort.CheckCRC8 = true;
                m_CommPort.DoWriteLatch = false;
                m_CommPort.ReceiveByteCount = 3;
                m_CommPort.TimeOut = 250;
                m_CommPort.SleepInterval = 250;
                m_CommPort.DataReceived += new EventHandler<Brideno.A485DataEventArgs>(m_CommPort_DataReceived);
                m_CommPort.InputBytes = new byte[10];
                string PortName = Brideno.A485PortReader.GetPortNumber(true);
                m_CommPort.Connect(PortName, 9600);
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed here; the flag stops every further attempt, so the port
                // stays closed until the form is created again.
                m_CommErr = true;
                string message = "Ошибка инициализации порта: " + ex.Message;
                if (!m_CommErrShown)
                {
                    m_CommErrShown = true;
                    MessageBox.Show(message, Text);
                }
            }
            finally
            {
                m_PortSetupActive = false;
            }
        }

        /// <summary>
        /// Handles each frame from the device: a first byte of 0x41 shows the acknowledge button
        /// and any other value hides it, and then the current status frame is queued as the reply.
        /// </summary>
        private void m_CommPort_DataReceived(object sender, Brideno.A485DataEventArgs e)
        {
            if (IsDisposed || m_Terminated)
                return;
            if (e.Data == null)
                return;
            bool requested = ((byte[])e.Data)[0] == 0x41;
            buttonAcknowledge.Visible = requested;
            // Until SetRegData has stored a frame there is nothing to answer with, so no reply is
            // queued.
            if (m_RegData == null || m_CommPort == null)
                return;
            m_CommPort.SetInputBytes(PrepeareRes(m_RegData));
        }

        /// <summary>
        /// Builds the reply frame in a fixed order: both sensor words, a status byte, the depth
        /// byte, the drill-depth byte, the alarm flag, the record flag and a trailing zero byte.
        /// </summary>
        private byte[] PrepeareRes(Brideno.RegData rd)
        {
            MemoryStream s = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(s);
            wr.Write(Brideno.LIS.Swap(rd.DataB[1]));
            wr.Write(Brideno.LIS.Swap(rd.DataB[2]));
            // Bit 0x01 means the stand value is positive, 0x02 means it is zero or negative; bit
            // 0x04 is added when noise is over the limit.
            byte stFlag = 0;
            if (m_GlUrbStolb > 0)
            {
                stFlag |= 0x1;
            }
            else
                stFlag |= 0x02;
            if (NoiseExceeded)
            {
                stFlag |= 0x04;
            }
            wr.Write(stFlag);
            byte Depth = 0;
            byte DrilDref = 0;
            if (Driling)
            {
                // Depth is sent in whole steps of 0.15 and truncated, so 1.00 m gives 6. A value
                // of 256 steps or more (38.4 m) is outside the byte range and is sent as 255.
                DrilDref = (byte)Math.Min(Math.Abs(DrilDepth) / StepSize, 255M);
            }
            // Sent whether or not drilling is running; while drilling, m_Results.Position is the
            // start point, so this byte stays fixed as the drill advances.
            Depth = (byte)Math.Min(Math.Abs(m_Results.Position) / StepSize, 255M);
            wr.Write(Depth);
            wr.Write(DrilDref);
            byte flag1, flag2;
            // The alarm is 1 when noise is over the limit, or when the stand value is exactly zero
            // and the operator has not acknowledged it; otherwise 0.
            flag1 = (byte)((NoiseExceeded) || ((m_GlUrbStolb == 0.0) && (!Acknowledged)) ? 0x01 : 0);
            wr.Write(flag1);
            byte flag4;
            if (RecordOne)
                flag4 = 0x42;
            else
                flag4 = 0x41;
            flag2 = flag4;
            // Clearing here means a single press of the acknowledge button marks exactly one
            // outgoing frame with 0x42.
            RecordOne = false;
            wr.Write(flag2);
            wr.Write((byte)0);
            return s.ToArray();
        }

        /// <summary>
        /// Opens or reopens the port whenever it is missing or inactive, and keeps a clone of the
        /// frame as the source of later replies.
        /// </summary>
        private void SetRegData(Brideno.RegData rd)
        {
            if (IsDisposed || m_Terminated)
                return;
            if (m_CommPort == null || !m_CommPort.Active)
                CommPortSetup();
            m_RegData = rd.Clone();
        }

        /// <summary>
        /// Marks the next reply frame and silences the zero-stand alarm until the stand value next
        /// rises above zero.
        /// </summary>
        private void buttonAcknowledge_Click(object sender, EventArgs e)
        {
            RecordOne = true;
            Acknowledged = true;
        }

        /// <summary>
        /// Paints one circle per entry, spaced 17 pixels apart, so 32 sensors take 544 of the
        /// 547-pixel height; the bitmap is created once at the picture box size and reused.
        /// </summary>
        private void DrawSensors(bool[] statuses, int activeSensor)
        {
            if (pictureBoxSensors.Image == null)
                pictureBoxSensors.Image = new Bitmap(pictureBoxSensors.Width, pictureBoxSensors.Height);
            Graphics gr = Graphics.FromImage(pictureBoxSensors.Image);
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.Clear(SystemColors.Control);
            Brush activeColor = Brushes.DarkGreen;
            Brush falseColor = Brushes.LightGray;
            int t = 15;
            int d = 10;
            var font = new Font("Arial", t / 2f);
            for (int i = 0; i < statuses.Length; i++)
            {
                int x = d;
                int y = (t + 2) * i;
                // Lit sensors get a diagonal gradient, unlit ones light gray, and the active
                // sensor solid dark green, which overrides the lit colour.
                Brush trueColor = new LinearGradientBrush(new Point(x, y), new Point(x + t, y + t), Color.DarkGreen, Color.LightGray);
                Brush brush = falseColor;
                if (statuses[i])
                    brush = trueColor;
                if (i == activeSensor)
                    brush = activeColor;
                gr.FillEllipse(brush, x, y, t, t);
                gr.DrawString((i + 1).ToString(), font, Brushes.Black, x + t / 4, y + t / 4);
            }
            pictureBoxSensors.Refresh();
        }

        /// <summary>
        /// Scores each lit sensor by its lit neighbours up to two away, adding 1 for a distance of
        /// one and 0.5 for two, and returns the best index. Lit 4, 5 and 6 give 4 a score of 1.5, 5
        /// a score of 2 and 6 a score of 1.5, so 5 wins.
        /// </summary>
        int FindActiveSensor(bool[] statuses)
        {
            decimal best = 0;
            int result = 0;
            for (int i = 0; i < statuses.Length; i++)
            {
                if (!statuses[i])
                    continue;
                decimal weight = 0;
                for (int offset = -2; offset <= 2; offset++)
                {
                    int neighbour = i + offset;
                    // Neighbours are not wrapped around the ends, so index 31 never counts index 0
                    // as adjacent.
                    if (neighbour == i || neighbour < 0 || neighbour >= statuses.Length)
                        continue;
                    if (statuses[neighbour])
                        weight += 1 / Math.Abs((decimal)offset);
                }
                // A strictly greater test keeps the lowest index among equal scores.
                if (weight > best)
                {
                    best = weight;
                    result = i;
                }
            }
            // No lit sensor with a lit neighbour, including a single isolated lit sensor, yields
            // -1, which UpdatePosition and DrawSensors treat as no position.
            if (best == decimal.Zero)
                return -1;
            return result;
        }

        /// <summary>
        /// Writes the current depth and the drill depth into the channel set; the drill depth is 0
        /// whenever no run is active.
        /// </summary>
        public void SetChannels(Brideno.RegistredData data)
        {
            Brideno.Utils.Set(data.Chanels, "CurrentDepth", (double)m_Results.CurrentDepth);
            double depth = 0;
            if (m_Results.NowDriling)
                depth = (double)DrilDepth;
            Brideno.Utils.Set(data.Chanels, "DrilDepth", depth);
            Brideno.Utils.Set(data.Chanels, "DrilSpeed", (double)m_LastSensor);
        }

        private void gridSensorData_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Rows past the end of the list, such as the one extra row SetData adds, are left
            // blank.
            if (e.RowIndex < m_SensorData.Count())
            {
                if (e.ColumnIndex == 0)
                {
                    e.Value = m_SensorData[e.RowIndex].Name;
                }
                else if (e.ColumnIndex == 1)
                {
                    var value = m_SensorData[e.RowIndex];
                    e.Value = value.Value.ToString("0.00") + " " + value.Unit;
                }
            }
        }

        /// <summary>
        /// Merges values for curves that exist both in the tablet and in the record, then picks out
        /// the diameter, stand and noise values by key.
        /// </summary>
        public void SetData(Brideno.OneStepRecord r)
        {
            var curves = m_Plt.LineCurves.Where(kr => r.CurvesData.ContainsKey(kr.Name));
            foreach (var curve in curves)
            {
                SensorValue newValue = new SensorValue(curve.Name, r.CurvesData[curve.Name], curve.Unit);
                var oldOne = m_SensorData.FirstOrDefault(a => a.Name == newValue.Name);
                // Existing rows keep their last value when the new one is NaN, but a first value
                // is added even when it is NaN.
                if (oldOne != null)
                {
                    if (!double.IsNaN(newValue.Value))
                        oldOne.Value = newValue.Value;
                    continue;
                }
                m_SensorData.Add(newValue);
            }
            gridSensorData.RowCount = m_SensorData.Count + 1;
            gridSensorData.Refresh();
            foreach (var key in r.CurvesData.Keys)
            {
                switch (key)
                {
                    case "$AGK_Diametr":
                        m_GlDiametr = r.CurvesData[key];
                        break;
                    case "$AGK_UrbStolb":
                        m_GlUrbStolb = r.CurvesData[key];
                        break;
                    case "$_AGK_Урбокоэф":
                        m_GlNoise = r.CurvesData[key];
                        break;
                }
            }
            // The warning panel is only shown here; it stays visible until the operator hides it,
            // even after noise drops.
            if (NoiseExceeded)
                panelWarning.Visible = true;
            if (m_GlUrbStolb > 0)
                Acknowledged = false;
        }

        /// <summary>
        /// Reports once when more than 40 consecutive frames have every sensor off, and re-arms
        /// only after a frame with a lit sensor.
        /// </summary>
        void CheckNoSignal(bool noSignal)
        {
            if (!noSignal)
            {
                m_NoSignalReported = false;
                m_NoSignalCount = 0;
                return;
            }
            m_NoSignalCount++;
            if (m_NoSignalReported || m_NoSignalCount <= 40)
                return;
            var mes = "Нет обновления в системе более 50 секунд";
            if (KrotPlugin != null)
                KrotPlugin.SentTextMessage("Сообщения", mes, Brideno.NotifyIconType.Info);
            m_NoSignalReported = true;
            MessageBox.Show(this, mes, "Сообщения", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Handles each register frame that has new data, from sensors through position to screen,
        /// and adds a report frame at most once per RegInterval while recording.
        /// </summary>
        public void SetData(Brideno.RegData rd, bool recording)
        {
            if (!rd.HasNewData)
                return;
            SetRegData(rd);
            List<bool> statuses = new List<bool>();
            // Bits are read most significant first: bit 15 of DataB[1] is sensor index 0 and bit 0
            // of DataB[2] is index 31, so a DataB[1] of 0x8000 lights only index 0.
            for (int i = 0; i < 16; i++)
            {
                int status = (rd.DataB[1] >> (15 - i)) & 0x1;
                statuses.Add(status == 1);
            }
            for (int i = 0; i < 16; i++)
            {
                int status = (rd.DataB[2] >> (15 - i)) & 0x1;
                statuses.Add(status == 1);
            }
            int sensor = FindActiveSensor(statuses.ToArray());
            // The silence counter advances only when every one of the 32 bits is off.
            if (statuses.Count(a => a == false) != statuses.Count)
                CheckNoSignal(false);
            else
                CheckNoSignal(true);
            DrawSensors(statuses.ToArray(), sensor);
            UpdatePosition(sensor);
            decimal speed = decimal.Zero;
            if (Driling)
            {
                var time = DateTime.Now - m_DrilingStartTime;
                labelDrilDepth.Text = (DrilDepth * 100).ToString("0.0") + " мм";
                m_Results.NowDrilingPos = DrilDepth;
                // Average metres per second since Start; 0.3 m after 60 s gives 0.005, which the
                // label shows as 0.50.
                speed = DrilDepth / (decimal)time.TotalSeconds;
                // The run size keeps the largest depth reached, so pulling back does not shrink
                // it, and the label only changes on a new maximum.
                if (DrilDepth > m_Results.NowDrilingSize)
                {
                    m_Results.NowDrilingSize = DrilDepth;
                    labelSpeed.Text = "Урбокоэф. " + (speed * 100).ToString("0.00");
                }
                // While drilling, the results keep the start point as the position, so the drawing
                // holds still and the run is shown through the drilling fields.
                m_Results.Position = Position - DrilDepth;
                labelStartTime.Text = m_DrilingStartTime.ToLongTimeString();
                labelDrilTime.Text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
            }
            else
                m_Results.Position = Position;
            labelDepth.Text = m_Results.CurrentDepth.ToString("0.00") + " м";
            drilResultControl.DrawDril(m_Results);
            if (!recording)
                return;
            // m_LastReport is updated only when a frame is added, so with a 10 s interval frames
            // land at least 10 s apart.
            if ((DateTime.Now - m_LastReport).TotalSeconds <= m_Results.RegInterval)
                return;
            var r = new ReportFrame(DateTime.Now);
            r.Depth = m_Results.CurrentDepth;
            if (Driling)
            {
                r.DrilPos = DrilDepth;
                r.DrilSpeed = speed;
            }
            r.Driling = Driling;
            r.SpinSpeed = m_GlUrbStolb;
            r.Temp = m_GlDiametr;
            r.Noise = m_GlNoise;
            m_Results.ReportFrames.Add(r);
            m_LastReport = DateTime.Now;
        }

        /// <summary>
        /// Turns a sensor index into a position on a track where 32 sensors make one turn of
        /// StepSize. A jump of more than 16 sensors is read as a wrap: 30 to 1 adds a turn, so with
        /// zero offset the position becomes 0.15 + 1 × 0.0046875 = 0.1546875.
        /// </summary>
        void UpdatePosition(int sensor)
        {
            if (sensor < 0)
                return;
            if (m_FirstSensor)
            {
                m_LastSensor = sensor;
                m_FirstSensor = false;
                // The first sensor becomes zero: starting at sensor 8 gives an offset of 8 × 0.15
                // / 32 = 0.0375, so the position starts at 0.
                m_PositionOffset = m_LastSensor * StepSize / 32;
            }
            else if (sensor < m_LastSensor && m_LastSensor - sensor > 16)
                m_Turns++;
            else if (sensor > m_LastSensor && sensor - m_LastSensor > 16)
                m_Turns--;
            m_LastSensor = sensor;
            Position = StepSize * m_Turns + m_LastSensor * StepSize / 32 - m_PositionOffset;
            // A change of 0.05 or more between two updates, about 11 sensor steps within one turn,
            // raises a warning through the plugin and a message box.
            if (m_CheckPosition >= decimal.Zero && Math.Abs(m_CheckPosition - Position) >= 0.05M)
            {
                m_CheckPosition = Position;
                var mes = "Отключенны запросы с ПУ";
                if (KrotPlugin != null)
                    KrotPlugin.SentTextMessage("Сообщения", mes, Brideno.NotifyIconType.Warning);
                MessageBox.Show(this, mes, "Сообщения", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            m_CheckPosition = Position;
        }

        /// <summary>
        /// Records the start time and point and resets the maximum run size, so DrilDepth and the
        /// speed are measured from this moment.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            m_DrilingStartTime = DateTime.Now;
            Driling = true;
            m_StartPosition = Position;
            m_Results.NowDrilingDepth = Position;
            m_Results.NowDrilingSize = decimal.Zero;
        }

        /// <summary>
        /// Stores the finished run with its start point, largest depth reached and times, then
        /// saves all results to the report file.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            Driling = false;
            DrilResult dr = new DrilResult() { Depth = m_StartPosition };
            dr.DrilSize = m_Results.NowDrilingSize;
            dr.StartTime = m_DrilingStartTime;
            dr.EndTime = DateTime.Now;
            m_Results.Results.Add(dr);
            m_Results.Save(ReportPath);
        }

        private void buttonHideWarning_Click(object sender, EventArgs e)
        {
            panelWarning.Visible = false;
        }

        public void RealClose()
        {
            m_RealClose = true;
            Close();
        }

        /// <summary>
        /// After a new start depth is chosen, the turn count and offset are cleared so the next
        /// detected sensor becomes position zero.
        /// </summary>
        private void buttonSetDepth_Click(object sender, EventArgs e)
        {
            SetDepthDlg dlg = new SetDepthDlg();
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            m_Results.StartDepth = dlg.SelectedDepth;
            Position = decimal.Zero;
            m_Turns = 0;
            m_LastSensor = 0;
            m_FirstSensor = true;
        }

        /// <summary>
        /// Results are saved on every close request, and the close is cancelled unless it came
        /// through RealClose.
        /// </summary>
        private void KrotForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_Results.Save(ReportPath);
            if (!m_RealClose)
                e.Cancel = true;
        }

        private void menuItemClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Очистить все данные?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            m_Results.Results.Clear();
            m_Results.ReportFrames.Clear();
            drilResultControl.DrawDril(m_Results);
            m_Results.Save(ReportPath);
        }

        private void menuItemSavePicture_Click(object sender, EventArgs e)
        {
            this.drilResultControl.SavePicture();
        }

        /// <summary>
        /// The loaded results replace the current ones and are copied to ReportPath, so they are
        /// reloaded the next time the form is created.
        /// </summary>
        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.Filter = "*.xmlKrt|*xmlKrt|*.*|*.*";
            if (od.ShowDialog() != DialogResult.OK)
                return;
            m_Results = Brideno.XmlSerrializedObject.FromFile<DrilResults>(od.FileName);
            drilResultControl.DrawDril(m_Results);
            m_Results.Save(ReportPath);
        }

        private void menuItemSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog od = new SaveFileDialog();
            od.Filter = "*.xmlKrt|*xmlKrt|*.*|*.*";
            if (od.ShowDialog() != DialogResult.OK)
                return;
            m_Results.Save(od.FileName);
        }

        private void menuItemSettings_Click(object sender, EventArgs e)
        {
            // The dialog edits an XML clone, so cancelling leaves the current results untouched;
            // on OK the edited copy replaces them.
            ConfigForm cf = new ConfigForm(Brideno.ObjectExtensions.CloneXml(m_Results), false, System.Windows.Forms.PropertySort.NoSort);
            if (cf.ShowDialog() != DialogResult.OK)
                return;
            m_Results = cf.SelectedObject as DrilResults;
            m_Results.Save(ReportPath);
            drilResultControl.DrawDril(m_Results);
            PrintResults();
        }

        private void checkBoxMoveCursor_CheckedChanged(object sender, EventArgs e)
        {
            drilResultControl.MoveCursorToBur = checkBoxMoveCursor.Checked;
        }

        private void menuItemExcel_Click(object sender, EventArgs e)
        {
            SaveFileDialog sdf = new SaveFileDialog();
            sdf.Filter = "*.png|*.png|*.*|*.*";
            if (sdf.ShowDialog() != DialogResult.OK)
                return;
            m_Results.MakeExcelReport(Brideno.RegPaths.App + "Templates/Template.xlsx", sdf.FileName, true);
        }

        private void checkBoxTopMost_CheckedChanged(object sender, EventArgs e)
        {
            TopMost = checkBoxTopMost.Checked;
        }

        /// <summary>
        /// Marks the form terminated before closing the port, so handlers that are still running
        /// return without touching it.
        /// </summary>
        private void KrotForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_Terminated = true;
            if (m_CommPort != null)
                m_CommPort.Close();
        }

        private partial class SensorValue
        {
            private string m_Name;
            private double m_Value;
            private string m_Unit;

            public SensorValue(string name, double value, string unit)
            {
                m_Name = name; m_Value = value; m_Unit = unit;
            }

            public string Name
            {
                get
                {
                    return m_Name;
                }
                set
                {
                    m_Name = value;
                }
            }

            public double Value
            {
                get
                {
                    return m_Value;
                }
                set
                {
                    m_Value = value;
                }
            }

            public string Unit
            {
                get
                {
                    return m_Unit;
                }
                set
                {
                    m_Unit = value;
                }
            }
        }
    }
}
