/*
 * A WinForms panel for the LPK76 plugin. It shows the peak value, the peak position and the КУ
 * figure that callers push in through SetVals and SetStatus. It lets the operator switch a
 * correction mode on and off, with its window and coefficient held in public up-down controls. It
 * also records a calibration: the embedded SpecClbControl's StartCalibration event arms recording,
 * AddFrame collects frames until that control's ClbCount is reached, and the frames are saved to
 * one file. A separate button opens a calibration file through the plugin.
 */
using Brideno.Plugins.GKS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins.LPK76
{
    public class LPK76Control : UserControl
    {
        float calibrationVal;
        int p005Index;
        private int maxIndex;
        private bool correctionOn;
        private int currentP005;
        private LPK76Plugin lPK76Plugin;
        private List<byte[]> frames;
        /// <summary>
        /// Set by the StartCalibration handler and cleared once the last expected frame arrives;
        /// AddFrame drops every frame while it is false.
        /// </summary>
        bool calibrationStarted;

        private IContainer components = null;
        private Label maxValTitle_label;
        private Label maxPosTitle_label;
        public Label MaxVal_label;
        public Label MaxPos_label;
        private Label status_label;
        private Label corrWinTitle_label;
        public NumericUpDown CorrWin_numericUpDown;
        private Label corrKoefTitle_label;
        public NumericUpDown CorrKoef_numericUpDown;
        private Label kuTitle_label;
        public Label KU_label;
        private Button applyCorrection_button;
        private Button cancelCorrection_button;
        private Label correctionState_label;
        private SpecClbControl specClbControl;
        private Label clbFileTitle_label;
        private Button openClb_button;
        public Label ClbFile_label;

        /// <summary>
        /// The label shows only the file-name part of the plugin's ClbFile, so a path such as
        /// C:\rec\a.apci shows a.apci; when ClbFile is null the designer text "-" stays.
        /// </summary>
        public LPK76Control(LPK76Plugin pl)
        {
            InitializeComponent();
            frames = new List<byte[]>();
            if (pl.ClbFile != null)
                ClbFile_label.Text = Path.GetFileName(pl.ClbFile);
            status_label.Text = "";
            correctionState_label.Text = "Коррекция не применялась";
            lPK76Plugin = pl;
        }

        private float CalibrationVal
        {
            get
            {
                return calibrationVal;
            }
            set
            {
                calibrationVal = value;
            }
        }

        private int MaxIndex
        {
            get
            {
                return maxIndex;
            }
            set
            {
                maxIndex = value;
            }
        }

        private int P005Index
        {
            get
            {
                return p005Index;
            }
            set
            {
                p005Index = value;
            }
        }

        public bool CorrectionOn
        {
            get
            {
                return correctionOn;
            }
            set
            {
                correctionOn = value;
            }
        }

        public void SetStatus(string status)
        {
            status_label.Text = status;
        }

        /// <summary>
        /// The peak value and position are kept as fields as well as shown on the labels; the
        /// apply-correction handler reads the P005 position kept with them.
        /// </summary>
        public void SetVals(float max, int maxIndex, int p005Index, int ku)
        {
            calibrationVal = max;
            this.maxIndex = maxIndex;
            MaxVal_label.Text = max.ToString();
            MaxPos_label.Text = maxIndex.ToString();
            P005Index = p005Index;
            KU_label.Text = ku.ToString();
        }

        /// <summary>
        /// Filled from P005Index on the first apply when still zero; cancelling does not reset it,
        /// so a later apply keeps the value it already holds.
        /// </summary>
        public int CurrentP005
        {
            get
            {
                return currentP005;
            }
            set
            {
                currentP005 = value;
            }
        }

        private void applyCorrection_button_Click(object sender, EventArgs e)
        {
            CorrectionOn = true;
            applyCorrection_button.Enabled = false;
            cancelCorrection_button.Enabled = true;
            correctionState_label.Text = "Применяется коррекция";
            // Zero means no position has been set yet, so the P005 position from SetVals is used
            // as the starting point.
            if (CurrentP005 == 0)
                CurrentP005 = P005Index;
        }

        /// <summary>
        /// Only the mode flag, the buttons and the state text change here; the correction window,
        /// the coefficient and CurrentP005 keep their values.
        /// </summary>
        private void cancelCorrection_button_Click(object sender, EventArgs e)
        {
            correctionState_label.Text = "Коррекция не применялась";
            CorrectionOn = false;
            applyCorrection_button.Enabled = true;
            cancelCorrection_button.Enabled = false;
        }


        /// <summary>
        /// Each frame is kept in the list as passed in. With ClbCount 5, the fifth frame triggers
        /// the save, and the file holds the five arrays back to back in arrival order with no
        /// separators, so its length is the sum of their lengths.
        /// </summary>
        public void AddFrame(byte[] frame)
        {
            if (!calibrationStarted)
                return;
            frames.Add(frame);
            specClbControl.SetStaus(frames.Count);
            if (frames.Count == specClbControl.ClbCount)
            {
                // The flag is cleared before writing, so frames that arrive after the last
                // expected one are ignored rather than added to a finished set.
                calibrationStarted = false;
                // The name combines RecPath, a date string and the planshet name; FileMode.Create
                // overwrites any file already at that path.
                var fileName = $"{LPK76Plugin.RecPath}\\Calibrate {StringExtentions.GetDateString(true)}_{lPK76Plugin.Planshet.Name}.apci";
                using (var stream = new FileStream(fileName, FileMode.Create))
                {
                    foreach (var fr in frames)
                        stream.Write(fr, 0, fr.Length);
                }
                // The SpecClbControl is told of completion only after the stream has been closed
                // by the using block.
                specClbControl.CalibrationComplited();
                MessageBox.Show("Калибровка сохранена в файл " + fileName, lPK76Plugin.Planshet.Name);
            }
        }

        private void specClbControl_CalibrationComplited(object sender, EventArgs e)
        {

        }

        private void specClbControl_CalibrationError(object sender, EventArgs e)
        {

        }

        private void specClbControl_StartCalibration(object sender, EventArgs e)
        {
            calibrationStarted = true;
            // The frames from the previous calibration stay in memory until the next start clears
            // them here.
            frames.Clear();
        }

        /// <summary>
        /// The dialog opens in RecPath, the same folder AddFrame saves to; the chosen path goes to
        /// OpenClbSpec, and cancelling the dialog does nothing.
        /// </summary>
        private void openClb_button_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.InitialDirectory = LPK76Plugin.RecPath;
            if (lPK76Plugin == null)
                return;
            if (dialog.ShowDialog() == DialogResult.OK)
                lPK76Plugin.OpenClbSpec(dialog.FileName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The correction window starts at 10 with a minimum of 1 and the default NumericUpDown
        /// maximum of 100. The coefficient ranges from 1 to 10 and starts at 2. The cancel button
        /// starts disabled, matching correction being off.
        /// </summary>
        private void InitializeComponent()
        {
            this.maxValTitle_label = new Label();
            this.maxPosTitle_label = new Label();
            this.MaxVal_label = new Label();
            this.MaxPos_label = new Label();
            this.status_label = new Label();
            this.corrWinTitle_label = new Label();
            this.CorrWin_numericUpDown = new NumericUpDown();
            this.corrKoefTitle_label = new Label();
            this.CorrKoef_numericUpDown = new NumericUpDown();
            this.kuTitle_label = new Label();
            this.KU_label = new Label();
            this.applyCorrection_button = new Button();
            this.cancelCorrection_button = new Button();
            this.correctionState_label = new Label();
            this.clbFileTitle_label = new Label();
            this.ClbFile_label = new Label();
            this.openClb_button = new Button();
            this.specClbControl = new SpecClbControl();
            ((ISupportInitialize)this.CorrWin_numericUpDown).BeginInit();
            ((ISupportInitialize)this.CorrKoef_numericUpDown).BeginInit();
            this.SuspendLayout();
            // 
            // maxValTitle_label
            // 
            this.maxValTitle_label.AutoSize = true;
            this.maxValTitle_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.maxValTitle_label.Location = new Point(3, 10);
            this.maxValTitle_label.Name = "maxValTitle_label";
            this.maxValTitle_label.Size = new Size(111, 16);
            this.maxValTitle_label.TabIndex = 0;
            this.maxValTitle_label.Text = "Максимум:";
            // 
            // maxPosTitle_label
            // 
            this.maxPosTitle_label.AutoSize = true;
            this.maxPosTitle_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.maxPosTitle_label.Location = new Point(3, 25);
            this.maxPosTitle_label.Name = "maxPosTitle_label";
            this.maxPosTitle_label.Size = new Size(76, 16);
            this.maxPosTitle_label.TabIndex = 1;
            this.maxPosTitle_label.Text = "Позиция:";
            // 
            // MaxVal_label
            // 
            this.MaxVal_label.AutoSize = true;
            this.MaxVal_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.MaxVal_label.Location = new Point(116, 10);
            this.MaxVal_label.Name = "MaxVal_label";
            this.MaxVal_label.Size = new Size(16, 16);
            this.MaxVal_label.TabIndex = 3;
            this.MaxVal_label.Text = "0";
            // 
            // MaxPos_label
            // 
            this.MaxPos_label.AutoSize = true;
            this.MaxPos_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.MaxPos_label.Location = new Point(116, 25);
            this.MaxPos_label.Name = "MaxPos_label";
            this.MaxPos_label.Size = new Size(16, 16);
            this.MaxPos_label.TabIndex = 4;
            this.MaxPos_label.Text = "0";
            // 
            // status_label
            // 
            this.status_label.AutoSize = true;
            this.status_label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.status_label.Location = new Point(7, 135);
            this.status_label.Name = "status_label";
            this.status_label.Size = new Size(47, 13);
            this.status_label.TabIndex = 6;
            this.status_label.Text = "Статус";
            // 
            // corrWinTitle_label
            // 
            this.corrWinTitle_label.AutoSize = true;
            this.corrWinTitle_label.Location = new Point(10, 152);
            this.corrWinTitle_label.Name = "corrWinTitle_label";
            this.corrWinTitle_label.Size = new Size(90, 13);
            this.corrWinTitle_label.TabIndex = 7;
            this.corrWinTitle_label.Text = "Окно коррекции";
            // 
            // CorrWin_numericUpDown
            // 
            this.CorrWin_numericUpDown.Location = new Point(13, 168);
            this.CorrWin_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.CorrWin_numericUpDown.Name = "CorrWin_numericUpDown";
            this.CorrWin_numericUpDown.Size = new Size(47, 20);
            this.CorrWin_numericUpDown.TabIndex = 8;
            this.CorrWin_numericUpDown.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // corrKoefTitle_label
            // 
            this.corrKoefTitle_label.AutoSize = true;
            this.corrKoefTitle_label.Location = new Point(10, 196);
            this.corrKoefTitle_label.Name = "corrKoefTitle_label";
            this.corrKoefTitle_label.Size = new Size(91, 13);
            this.corrKoefTitle_label.TabIndex = 7;
            this.corrKoefTitle_label.Text = "Коэфф. коррекции";
            // 
            // CorrKoef_numericUpDown
            // 
            this.CorrKoef_numericUpDown.Location = new Point(13, 212);
            this.CorrKoef_numericUpDown.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.CorrKoef_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.CorrKoef_numericUpDown.Name = "CorrKoef_numericUpDown";
            this.CorrKoef_numericUpDown.Size = new Size(44, 20);
            this.CorrKoef_numericUpDown.TabIndex = 8;
            this.CorrKoef_numericUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // kuTitle_label
            // 
            this.kuTitle_label.AutoSize = true;
            this.kuTitle_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.kuTitle_label.Location = new Point(1, 40);
            this.kuTitle_label.Name = "kuTitle_label";
            this.kuTitle_label.Size = new Size(85, 16);
            this.kuTitle_label.TabIndex = 1;
            this.kuTitle_label.Text = "КУ:";
            // 
            // KU_label
            // 
            this.KU_label.AutoSize = true;
            this.KU_label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.KU_label.Location = new Point(116, 40);
            this.KU_label.Name = "KU_label";
            this.KU_label.Size = new Size(16, 16);
            this.KU_label.TabIndex = 4;
            this.KU_label.Text = "0";
            // 
            // applyCorrection_button
            // 
            this.applyCorrection_button.Location = new Point(6, 64);
            this.applyCorrection_button.Name = "applyCorrection_button";
            this.applyCorrection_button.Size = new Size(157, 23);
            this.applyCorrection_button.TabIndex = 9;
            this.applyCorrection_button.Text = "Применить коррекцию";
            this.applyCorrection_button.UseVisualStyleBackColor = true;
            this.applyCorrection_button.Click += new EventHandler(this.applyCorrection_button_Click);
            // 
            // cancelCorrection_button
            // 
            this.cancelCorrection_button.Enabled = false;
            this.cancelCorrection_button.Location = new Point(6, 91);
            this.cancelCorrection_button.Name = "cancelCorrection_button";
            this.cancelCorrection_button.Size = new Size(157, 23);
            this.cancelCorrection_button.TabIndex = 10;
            this.cancelCorrection_button.Text = "Отменить коррекцию";
            this.cancelCorrection_button.UseVisualStyleBackColor = true;
            this.cancelCorrection_button.Click += new EventHandler(this.cancelCorrection_button_Click);
            // 
            // correctionState_label
            // 
            this.correctionState_label.AutoSize = true;
            this.correctionState_label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.correctionState_label.Location = new Point(6, 118);
            this.correctionState_label.Name = "correctionState_label";
            this.correctionState_label.Size = new Size(114, 13);
            this.correctionState_label.TabIndex = 6;
            this.correctionState_label.Text = "Коррекция";
            // 
            // clbFileTitle_label
            // 
            this.clbFileTitle_label.AutoSize = true;
            this.clbFileTitle_label.Location = new Point(10, 383);
            this.clbFileTitle_label.Name = "clbFileTitle_label";
            this.clbFileTitle_label.Size = new Size(102, 13);
            this.clbFileTitle_label.TabIndex = 12;
            this.clbFileTitle_label.Text = "Файл калибровки:";
            // 
            // ClbFile_label
            // 
            this.ClbFile_label.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.ClbFile_label.Location = new Point(10, 401);
            this.ClbFile_label.Name = "ClbFile_label";
            this.ClbFile_label.Size = new Size(190, 36);
            this.ClbFile_label.TabIndex = 13;
            this.ClbFile_label.Text = "-";
            // 
            // openClb_button
            // 
            this.openClb_button.Location = new Point(11, 440);
            this.openClb_button.Name = "openClb_button";
            this.openClb_button.Size = new Size(75, 23);
            this.openClb_button.TabIndex = 14;
            this.openClb_button.Text = "Открыть";
            this.openClb_button.UseVisualStyleBackColor = true;
            this.openClb_button.Click += new EventHandler(this.openClb_button_Click);
            // 
            // specClbControl
            // 
            this.specClbControl.Location = new Point(7, 238);
            this.specClbControl.Name = "specClbControl";
            this.specClbControl.Size = new Size(125, 147);
            this.specClbControl.TabIndex = 11;
            this.specClbControl.StartCalibration += new EventHandler<EventArgs>(this.specClbControl_StartCalibration);
            // 
            // LPK76Control
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.openClb_button);
            this.Controls.Add(this.ClbFile_label);
            this.Controls.Add(this.clbFileTitle_label);
            this.Controls.Add(this.specClbControl);
            this.Controls.Add(this.cancelCorrection_button);
            this.Controls.Add(this.applyCorrection_button);
            this.Controls.Add(this.CorrKoef_numericUpDown);
            this.Controls.Add(this.corrKoefTitle_label);
            this.Controls.Add(this.CorrWin_numericUpDown);
            this.Controls.Add(this.corrWinTitle_label);
            this.Controls.Add(this.correctionState_label);
            this.Controls.Add(this.status_label);
            this.Controls.Add(this.KU_label);
            this.Controls.Add(this.MaxPos_label);
            this.Controls.Add(this.MaxVal_label);
            this.Controls.Add(this.kuTitle_label);
            this.Controls.Add(this.maxPosTitle_label);
            this.Controls.Add(this.maxValTitle_label);
            this.Name = "LPK76Control";
            this.Size = new Size(203, 468);
            ((ISupportInitialize)this.CorrWin_numericUpDown).EndInit();
            ((ISupportInitialize)this.CorrKoef_numericUpDown).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
