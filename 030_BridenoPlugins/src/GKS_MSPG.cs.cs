/*
 * A WinForms panel that shows and edits a GKS_MSPG_Config and displays device status from incoming
 * RegData. The constructor fills the controls from the config while InitFlag is true, then clears
 * the flag and sends commands. After that, every change to a checkbox, the gain box or the range
 * box copies all inputs into the config, sends commands and saves. Time is pushed only by Start.
 * SetData decodes fixed byte positions into state labels and hex codes, and OnCounter moves the
 * progress bar from the registrator's counter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Brideno;


namespace Brideno.Plugins
{
    /// <summary>
    /// Управляющий компонент плагина ГКС МСПГ
    /// </summary>
    public class GKS_MSPG_Control : System.Windows.Forms.UserControl


    {
        // - данные конфигурации 
        GKS_MSPG_Config cfgNow;

        // - флаг, используемый для инициализации органов управления. Определяет необходимость
        //   (или не необходимость) оередачи изменений в органах управления в конфигурацию.
        //   При инициализации органов управления принимает значение true.
        bool InitFlag = true;

        // - элементы управления
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressFrame;
        private System.Windows.Forms.GroupBox groupFrame;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.NumericUpDown numTime;
        private System.Windows.Forms.Label lblMspgState;
        private System.Windows.Forms.Label lblGksState;
        private System.Windows.Forms.GroupBox groupGks;
        private System.Windows.Forms.CheckBox chkGksTest;
        private System.Windows.Forms.NumericUpDown numGksGain;
        private System.Windows.Forms.GroupBox groupMspg;
        private System.Windows.Forms.Label lblGksGain;
        private System.Windows.Forms.Label lblMspgDiapason;
        private System.Windows.Forms.CheckBox chkMspgAuto;
        private System.Windows.Forms.CheckBox chkMspgTest;
        private System.Windows.Forms.NumericUpDown numMspgDiapason;
        private System.Windows.Forms.Label lblGksCode;
        private System.Windows.Forms.Label lblMspgCode;


        // - конструктор класса
        public GKS_MSPG_Control(GKS_MSPG_Config cfg)
        {

            // Must run before DisplayData, which writes into these controls.
            InitializeComponent();

            // Filling the controls raises their ValueChanged/CheckedChanged events. While the flag
            // is true, Element_ValueChanged returns at once, so half-filled inputs are not copied
            // back into the config or saved.
            InitFlag = true;

            // - получение данных конфигурации
            cfgNow = cfg;

            // - отображение введённых ранее данных 
            DisplayData();

            // From here on, user edits propagate to the config.
            InitFlag = false;

            // - отправка комманд
            cfgNow.SendComand();
        }


        /// <summary>
        /// Turns a status byte into label text. Codes 0, 1 and 2 have text, and any other code
        /// gives an empty string.
        /// </summary>
        public string GetErrStr(int code)
        {
            switch (code)
            {
                case 0:
                    {
                        return "OK";
                    }
                case 1: return "SP1";
                case 2: return "Ошибка";
            }

            return "";
        }


        /// <summary>
        /// Colour counterpart of GetErrStr for the same codes: 0 green, 1 red, 2 yellow, anything
        /// else black.
        /// </summary>
        public Color GetErrColor(int code)
        {
            switch (code)
            {
                case 0:
                    return Color.Green;
                case 1:
                    return Color.Red;
                case 2: return Color.Yellow;
            }

            return Color.Black;
        }

        // - процедура получения введённых в элементах управления значений и сохранения их
        //   в переменных
        private void GetDataFromInput()
        {
            // numTime allows two decimals, but the cast truncates, so 5.75 is stored as 5.
            cfgNow.Time = (int)numTime.Value;
            cfgNow.MSPGAuto = (bool)chkMspgAuto.Checked;
            cfgNow.MSPGTest = (bool)chkMspgTest.Checked;
            cfgNow.MSPGDiapason = (int)(numMspgDiapason.Value);
            cfgNow.GksGain = (int)numGksGain.Value;
            cfgNow.GKSTest = chkGksTest.Checked;
        }

        // - процедура отображения данных в элементах управления в соответствии с введёнными значениями
        private void DisplayData()
        {            
			// Config values must fall inside the control ranges or NumericUpDown throws. Those
			// ranges are Time 1..300, gain 0..255 and range 0..100 (the default limits).
			numTime.Value  = cfgNow.Time;
            numMspgDiapason.Value = (decimal)(cfgNow.MSPGDiapason);
            // The bar counts 40 steps per time unit, e.g. Time 5 gives Maximum 200.
            progressFrame.Maximum = cfgNow.Time * 40;
            numGksGain.Value = cfgNow.GksGain;
            chkMspgAuto.Checked = cfgNow.MSPGAuto;
            chkMspgTest.Checked = cfgNow.MSPGTest;
            chkGksTest.Checked = cfgNow.GKSTest;
        }

        public void SetData(Brideno.RegData rd)
        {
            int p1 = 0, p2 = 0;
            // Byte 29 is shown as the GKS state. If the block is too short, code 0 is shown
            // instead.
            if (rd.DataB.Length > 29)
            {
                p1 = rd.DataB[29];
                lblGksState.Text = GetErrStr(p1);
                lblGksState.BackColor = GetErrColor(p1);
            }
            else
            {
                lblGksState.Text = GetErrStr(0);
                lblGksState.BackColor = GetErrColor(0);
            }

            if (rd.DataB.Length > 30)
            {
                p2 = rd.DataB[30];
                lblMspgState.Text = GetErrStr(p2);
                lblMspgState.BackColor = GetErrColor(p2);
            }
            else
            {
                lblMspgState.Text = GetErrStr(0);
                lblMspgState.BackColor = GetErrColor(0);
            }

            // Byte 32 is shown as uppercase hex, e.g. 171 becomes "AB". If the block is shorter,
            // the label keeps its previous text.
            if (rd.DataB.Length > 32)
            {
                lblGksCode.Text = (Convert.ToString(rd.DataB[32], 16)).ToUpper();
            }

            // The MSPG code at byte 289 needs at least 290 bytes.
            if (rd.DataB.Length <= 289)
            {
                return;
            }

            lblMspgCode.Text = Convert.ToString(rd.DataB[289], 16).ToUpper();
        }


        /// <summary>
        /// Only the time is copied here, because the other inputs were already pushed by their
        /// change handlers.
        /// </summary>
        private void StartAll_Click(object a, EventArgs b)
        {
            cfgNow.Time = (int)(numTime.Value);
            cfgNow.SendComand();
            progressFrame.Maximum = cfgNow.Time * 40;
        }

        public void OnCounter(object sender, EventArgs e)
        {
            if (Brideno.Registrator.Current == null) return;
            // Counts above Maximum are skipped, because ProgressBar rejects them; the bar then
            // stays at its last value.
            if (Brideno.Registrator.Current.CurrentCouner > progressFrame.Maximum) return;
            progressFrame.Value = Brideno.Registrator.Current.CurrentCouner;            
        }

        // - процедура обработки сообщения изменения состояния элементов управления плагина
        private void Element_ValueChanged(object a, EventArgs b)
        {
            if (InitFlag == true) return;

            GetDataFromInput();
            cfgNow.SendComand();

            // Saved after sending, so the stored config matches what was last sent.
            cfgNow.Save();
        }

        // - освобождение ресурсов
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // - создание и размещение элементов управления
        private void InitializeComponent()
        {
            progressFrame = new System.Windows.Forms.ProgressBar();
            groupFrame = new System.Windows.Forms.GroupBox();
            btnStart = new System.Windows.Forms.Button();
            numTime = new System.Windows.Forms.NumericUpDown();
            lblMspgState = new System.Windows.Forms.Label();
            lblGksState = new System.Windows.Forms.Label();
            groupGks = new System.Windows.Forms.GroupBox();
            lblGksCode = new System.Windows.Forms.Label();
            lblGksGain = new System.Windows.Forms.Label();
            chkGksTest = new System.Windows.Forms.CheckBox();
            numGksGain = new System.Windows.Forms.NumericUpDown();
            groupMspg = new System.Windows.Forms.GroupBox();
            lblMspgCode = new System.Windows.Forms.Label();
            lblMspgDiapason = new System.Windows.Forms.Label();
            chkMspgAuto = new System.Windows.Forms.CheckBox();
            chkMspgTest = new System.Windows.Forms.CheckBox();
            numMspgDiapason = new System.Windows.Forms.NumericUpDown();
            groupFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numTime).BeginInit();
            groupGks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numGksGain).BeginInit();
            groupMspg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numMspgDiapason).BeginInit();
            this.SuspendLayout();
            // 
            // progressFrame
            // 
            progressFrame.Location = new System.Drawing.Point(5, 376);
            progressFrame.Maximum = 40;
            progressFrame.Name = "progressFrame";
            progressFrame.Size = new System.Drawing.Size(89, 22);
            progressFrame.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            progressFrame.TabIndex = 10;
            // 
            // groupFrame
            // 
            groupFrame.Controls.Add(btnStart);
            groupFrame.Controls.Add(numTime);
            groupFrame.Location = new System.Drawing.Point(3, 275);
            groupFrame.Name = "groupFrame";
            groupFrame.Size = new System.Drawing.Size(89, 95);
            groupFrame.TabIndex = 9;
            groupFrame.TabStop = false;
            groupFrame.Text = "Frame";
            // 
            // btnStart
            // 
            btnStart.Location = new System.Drawing.Point(6, 63);
            btnStart.Name = "btnStart";
            btnStart.Size = new System.Drawing.Size(80, 23);
            btnStart.TabIndex = 5;
            btnStart.Text = "Start";
            btnStart.UseVisualStyleBackColor = true;
            btnStart.Click += new System.EventHandler(StartAll_Click);
            // 
            // numTime
            // 
            numTime.DecimalPlaces = 2;
            numTime.Location = new System.Drawing.Point(6, 37);
            numTime.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            numTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numTime.Name = "numTime";
            numTime.Size = new System.Drawing.Size(63, 20);
            numTime.TabIndex = 2;
            numTime.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lblMspgState
            // 
            lblMspgState.AutoSize = true;
            lblMspgState.Location = new System.Drawing.Point(6, 101);
            lblMspgState.Name = "lblMspgState";
            lblMspgState.Size = new System.Drawing.Size(63, 13);
            lblMspgState.TabIndex = 4;
            lblMspgState.Text = "SP1";
            // 
            // lblGksState
            // 
            lblGksState.AutoSize = true;
            lblGksState.Location = new System.Drawing.Point(6, 87);
            lblGksState.Name = "lblGksState";
            lblGksState.Size = new System.Drawing.Size(63, 13);
            lblGksState.TabIndex = 4;
            lblGksState.Text = "SP1";
            // 
            // groupGks
            // 
            groupGks.Controls.Add(lblGksCode);
            groupGks.Controls.Add(lblGksGain);
            groupGks.Controls.Add(chkGksTest);
            groupGks.Controls.Add(lblGksState);
            groupGks.Controls.Add(numGksGain);
            groupGks.Location = new System.Drawing.Point(3, 3);
            groupGks.Name = "groupGks";
            groupGks.Size = new System.Drawing.Size(86, 123);
            groupGks.TabIndex = 11;
            groupGks.TabStop = false;
            groupGks.Text = "GKS";
            // 
            // lblGksCode
            // 
            lblGksCode.AutoSize = true;
            lblGksCode.Location = new System.Drawing.Point(6, 105);
            lblGksCode.Name = "lblGksCode";
            lblGksCode.Size = new System.Drawing.Size(13, 13);
            lblGksCode.TabIndex = 8;
            lblGksCode.Text = "0";
            // 
            // lblGksGain
            // 
            lblGksGain.AutoSize = true;
            lblGksGain.Location = new System.Drawing.Point(3, 45);
            lblGksGain.Name = "lblGksGain";
            lblGksGain.Size = new System.Drawing.Size(57, 13);
            lblGksGain.TabIndex = 5;
            lblGksGain.Text = "Gain";
            // 
            // chkGksTest
            // 
            chkGksTest.AutoSize = true;
            chkGksTest.Location = new System.Drawing.Point(6, 19);
            chkGksTest.Name = "chkGksTest";
            chkGksTest.Size = new System.Drawing.Size(50, 17);
            chkGksTest.TabIndex = 1;
            chkGksTest.Text = "Test";
            chkGksTest.UseVisualStyleBackColor = true;
            chkGksTest.CheckedChanged += new System.EventHandler(Element_ValueChanged);
            // 
            // numGksGain
            // 
            numGksGain.Location = new System.Drawing.Point(6, 64);
            numGksGain.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            numGksGain.Name = "numGksGain";
            numGksGain.Size = new System.Drawing.Size(63, 20);
            numGksGain.TabIndex = 0;
            numGksGain.ValueChanged += new System.EventHandler(Element_ValueChanged);
            // 
            // groupMspg
            // 
            groupMspg.Controls.Add(lblMspgCode);
            groupMspg.Controls.Add(lblMspgDiapason);
            groupMspg.Controls.Add(chkMspgAuto);
            groupMspg.Controls.Add(chkMspgTest);
            groupMspg.Controls.Add(numMspgDiapason);
            groupMspg.Controls.Add(lblMspgState);
            groupMspg.Location = new System.Drawing.Point(3, 132);
            groupMspg.Name = "groupMspg";
            groupMspg.Size = new System.Drawing.Size(86, 137);
            groupMspg.TabIndex = 12;
            groupMspg.TabStop = false;
            groupMspg.Text = "MSPG";
            // 
            // lblMspgCode
            // 
            lblMspgCode.AutoSize = true;
            lblMspgCode.Location = new System.Drawing.Point(6, 119);
            lblMspgCode.Name = "lblMspgCode";
            lblMspgCode.Size = new System.Drawing.Size(13, 13);
            lblMspgCode.TabIndex = 8;
            lblMspgCode.Text = "0";
            // 
            // lblMspgDiapason
            // 
            lblMspgDiapason.AutoSize = true;
            lblMspgDiapason.Location = new System.Drawing.Point(3, 39);
            lblMspgDiapason.Name = "lblMspgDiapason";
            lblMspgDiapason.Size = new System.Drawing.Size(58, 13);
            lblMspgDiapason.TabIndex = 7;
            lblMspgDiapason.Text = "Range";
            // 
            // chkMspgAuto
            // 
            chkMspgAuto.AutoSize = true;
            chkMspgAuto.Location = new System.Drawing.Point(6, 81);
            chkMspgAuto.Name = "chkMspgAuto";
            chkMspgAuto.Size = new System.Drawing.Size(76, 17);
            chkMspgAuto.TabIndex = 6;
            chkMspgAuto.Text = "Auto";
            chkMspgAuto.UseVisualStyleBackColor = true;
            chkMspgAuto.CheckedChanged += new System.EventHandler(Element_ValueChanged);
            // 
            // chkMspgTest
            // 
            chkMspgTest.AutoSize = true;
            chkMspgTest.Location = new System.Drawing.Point(6, 19);
            chkMspgTest.Name = "chkMspgTest";
            chkMspgTest.Size = new System.Drawing.Size(50, 17);
            chkMspgTest.TabIndex = 1;
            chkMspgTest.Text = "Test";
            chkMspgTest.UseVisualStyleBackColor = true;
            chkMspgTest.CheckedChanged += new System.EventHandler(Element_ValueChanged);
            // 
            // numMspgDiapason
            // 
            numMspgDiapason.Location = new System.Drawing.Point(6, 55);
            numMspgDiapason.Name = "numMspgDiapason";
            numMspgDiapason.Size = new System.Drawing.Size(63, 20);
            numMspgDiapason.TabIndex = 5;
            numMspgDiapason.ValueChanged += new System.EventHandler(Element_ValueChanged);
            // 
            // GKS_MSPG_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupMspg);
            this.Controls.Add(groupGks);
            this.Controls.Add(progressFrame);
            this.Controls.Add(groupFrame);
            this.Name = "GKS_MSPG_Control";
            this.Size = new System.Drawing.Size(97, 406);
            groupFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numTime).EndInit();
            groupGks.ResumeLayout(false);
            groupGks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numGksGain).EndInit();
            groupMspg.ResumeLayout(false);
            groupMspg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numMspgDiapason).EndInit();
            this.ResumeLayout(false);
        }

    }
}
