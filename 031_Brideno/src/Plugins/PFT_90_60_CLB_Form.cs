/*
 * Drives a calibration session on one calibration table held in a static field, so its data is
 * shared by every instance of this form for the life of the process. The user picks a temperature
 * and radius setpoint, presses Start, and OnData adds each new data sample as a frame until Stop
 * averages the frames into the selected point. UpdateReport redraws the completion grid after
 * every change, and Save becomes available only once all points are filled.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class PFT_90_60_CLB_Form : Form
    {
        #region Global
        static PFT_90_CLB CLB = PFT_90_CLB.GetDefaultCLB();


        private bool _Recording;
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox Temp_comboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox Rad_comboBox;
        private System.Windows.Forms.Label NowCalibrating_label;
        private System.Windows.Forms.Button Start_button;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Complited_label;
        private System.Windows.Forms.FlowLayoutPanel Report_flowLayoutPanel;
        private System.Windows.Forms.Button Reset_button;
        private System.Windows.Forms.Button Save_button;
        private Button button1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.Temp_comboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Rad_comboBox = new System.Windows.Forms.ComboBox();
            this.NowCalibrating_label = new System.Windows.Forms.Label();
            this.Start_button = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Report_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Complited_label = new System.Windows.Forms.Label();
            this.Reset_button = new System.Windows.Forms.Button();
            this.Save_button = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.Temp_comboBox);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.Rad_comboBox);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(183, 118);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Режим";
            // 
            // Temp_comboBox
            // 
            this.Temp_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Temp_comboBox.FormattingEnabled = true;
            this.Temp_comboBox.Location = new System.Drawing.Point(16, 34);
            this.Temp_comboBox.Name = "Temp_comboBox";
            this.Temp_comboBox.Size = new System.Drawing.Size(83, 21);
            this.Temp_comboBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Температура";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 68);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Радиус";
            // 
            // Rad_comboBox
            // 
            this.Rad_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Rad_comboBox.FormattingEnabled = true;
            this.Rad_comboBox.Location = new System.Drawing.Point(16, 84);
            this.Rad_comboBox.Name = "Rad_comboBox";
            this.Rad_comboBox.Size = new System.Drawing.Size(83, 21);
            this.Rad_comboBox.TabIndex = 1;
            // 
            // NowCalibrating_label
            // 
            this.NowCalibrating_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NowCalibrating_label.AutoSize = true;
            this.NowCalibrating_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NowCalibrating_label.ForeColor = System.Drawing.Color.Red;
            this.NowCalibrating_label.Location = new System.Drawing.Point(7, 385);
            this.NowCalibrating_label.Name = "NowCalibrating_label";
            this.NowCalibrating_label.Size = new System.Drawing.Size(184, 25);
            this.NowCalibrating_label.TabIndex = 11;
            this.NowCalibrating_label.Text = "Идёт калибровка";
            this.NowCalibrating_label.Visible = false;
            // 
            // Start_button
            // 
            this.Start_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Start_button.Location = new System.Drawing.Point(12, 146);
            this.Start_button.Name = "Start_button";
            this.Start_button.Size = new System.Drawing.Size(132, 41);
            this.Start_button.TabIndex = 10;
            this.Start_button.Text = "Старт";
            this.Start_button.UseVisualStyleBackColor = true;
            this.Start_button.Click += new System.EventHandler(this.Start_button_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.Report_flowLayoutPanel);
            this.panel1.Controls.Add(this.Complited_label);
            this.panel1.Location = new System.Drawing.Point(201, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 354);
            this.panel1.TabIndex = 12;
            // 
            // Report_flowLayoutPanel
            // 
            this.Report_flowLayoutPanel.AutoSize = true;
            this.Report_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.Report_flowLayoutPanel.Location = new System.Drawing.Point(17, 25);
            this.Report_flowLayoutPanel.Name = "Report_flowLayoutPanel";
            this.Report_flowLayoutPanel.Size = new System.Drawing.Size(200, 100);
            this.Report_flowLayoutPanel.TabIndex = 1;
            // 
            // Complited_label
            // 
            this.Complited_label.AutoSize = true;
            this.Complited_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Complited_label.Location = new System.Drawing.Point(14, 0);
            this.Complited_label.Name = "Complited_label";
            this.Complited_label.Size = new System.Drawing.Size(205, 16);
            this.Complited_label.TabIndex = 0;
            this.Complited_label.Text = "Калибровка не завершена";
            // 
            // Reset_button
            // 
            this.Reset_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Reset_button.Location = new System.Drawing.Point(668, 389);
            this.Reset_button.Name = "Reset_button";
            this.Reset_button.Size = new System.Drawing.Size(75, 23);
            this.Reset_button.TabIndex = 13;
            this.Reset_button.Text = "Сброс";
            this.Reset_button.UseVisualStyleBackColor = true;
            this.Reset_button.Click += new System.EventHandler(this.Reset_button_Click);
            // 
            // Save_button
            // 
            this.Save_button.Enabled = false;
            this.Save_button.Location = new System.Drawing.Point(12, 193);
            this.Save_button.Name = "Save_button";
            this.Save_button.Size = new System.Drawing.Size(132, 32);
            this.Save_button.TabIndex = 14;
            this.Save_button.Text = "Сохранить результаты";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(587, 389);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "Тест";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // PFT_90_60_CLB_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 419);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.Save_button);
            this.Controls.Add(this.Reset_button);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.NowCalibrating_label);
            this.Controls.Add(this.Start_button);
            this.Controls.Add(this.groupBox3);
            this.Name = "PFT_90_60_CLB_Form";
            this.Text = "Калибровка ПФТ-90-60";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #endregion

        #region Code
        public PFT_90_60_CLB_Form()
        {
            InitializeComponent();
            // The combo boxes are filled from the same arrays, in the same order, that
            // SelectedTemp and SelectedRad index, so a combo index maps straight to a setpoint.
            // Selecting index 0 needs both arrays to be non-empty.
            foreach (decimal rad in CLB.Rads)
            {
                Rad_comboBox.Items.Add(rad);
            }
            foreach (decimal temp in CLB.Temps)
            {
                Temp_comboBox.Items.Add(temp);
            }
            Rad_comboBox.SelectedIndex = Temp_comboBox.SelectedIndex = 0;
            UpdateReport();
        }


        /// <summary>
        /// Frames are added only while recording and when the event reports new data.
        /// </summary>
        public void OnData(object sender, RawDataReceivedEventArgs e)
        {
            if (Recording == true && e.RegData.HasNewData)
            {
                CLB.AddFrame(e.RegistredData);
            }
        }

        private decimal SelectedTemp { get { return CLB.Temps[Temp_comboBox.SelectedIndex]; } }
        private decimal SelectedRad { get { return CLB.Rads[Rad_comboBox.SelectedIndex]; } }


        /// <summary>
        /// The setter also switches the button caption and the in-progress label, so assign through
        /// the property rather than the field.
        /// </summary>
        private bool Recording
        {
            get { return _Recording; }
            set
            {
                _Recording = value;
                Start_button.Text = Recording ? "Стоп" : "Старт";
                NowCalibrating_label.Visible = Recording;
            }
        }


        private void Start_button_Click(object sender, EventArgs e)
        {
            if (Recording) Stop();
            else Start();
        }

        private void Start()
        {
            // Frames left over from outside a session are discarded so the average covers only
            // this recording.
            CLB.Frames.Clear();
            Recording = true;
        }

        private void Stop()
        {
            Recording = false;
            if (CLB.Frames.Count > 0)
            {
                // The setpoint is read from the combo boxes when Stop runs, so changing the
                // selection during recording stores the average under the new selection.
                CLB.SaveAvgFrame(SelectedTemp, SelectedRad);
            }
            UpdateReport();
        }


        private void UpdateReport()
        {
            // Enabling Save only when complete ensures SaveToFile finds every grid point.
            Save_button.Enabled = CLB.Complited;
            Complited_label.Text = CLB.Complited ? "Калибровка завершена" : "Калибровка не завершена";
            Complited_label.ForeColor = CLB.Complited ? Color.Green : Color.Red;
            // The grid is rebuilt from scratch as one group per temperature with a green or red
            // label per radius.
            Report_flowLayoutPanel.Controls.Clear();
            foreach (var t in CLB.Temps)
            {
                GroupBox gb = new GroupBox() { Text = "T = " + t + " град", AutoSize = true, Margin = new Padding(5) };
                FlowLayoutPanel panel = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoSize = true };
                gb.Controls.Add(panel);
                foreach (var r in CLB.Rads)
                {
                    bool complited = CLB.IsComplited(t, r);
                    string text = r + " мм";
                    Label label = new Label() { Text = text, AutoSize = true, Margin = new Padding(3) };
                    label.ForeColor = CLB.IsComplited(t, r) ? Color.Green : Color.Red;
                    panel.Controls.Add(label);
                }
                Report_flowLayoutPanel.Controls.Add(gb);
            }
        }

        private void Reset_button_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Очистить все данные?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Reset clears stored results but not Frames, which Start clears on its own.
                CLB.Reset();
                UpdateReport();
            }
        }

        /// <summary>
        /// Hidden test routine that fills every grid point with synthetic data. For t=20 and r=50,
        /// channel 0 gets 1000 - 50 + 0.02 + 0 = 950.02 and the temperature is 2000.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            foreach (var t in CLB.Temps)
            {
                foreach (var r in CLB.Rads)
                {
                    double[] rb = new double[CLB.RadCount];
                    for (int i = 0; i < CLB.RadCount; i++)
                    {
                        rb[i] = 1000 - (double)r + (double)t / 1000 + i;
                    }
                    CLB.Frames.Add(new PFT_CLB_Frame(rb, (double)t * 100));
                    CLB.SaveAvgFrame(t, r);
                }
            }
            UpdateReport();
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            GetStringDlg dlg = new GetStringDlg() { Text = "Укажите номер прибора" };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The file name is the trimmed device number from the dialog between
                // RegPaths.ConstPath and the .pftclb extension.
                string fileName = RegPaths.ConstPath + dlg.Selected.Trim() + PFT_90_CLB.Ext;
                CLB.SaveToFile(fileName);
                MessageBox.Show("Файл сохранен:\r\n" + fileName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
        }
        #endregion
    }
}
