using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Brideno.Plugins
{
    /// <summary>
    /// Элемент списка эталонных измерений
    /// </summary>
    public partial class MetrEtalonItemControl : UserControl
    {
        Label labelCurve;
        Label labelEtalon;
        Label labelValue;
        Label labelDiff;
        Label labelTime;
        Label labelStatus;
        Button buttonMeasure;
        GroupBox groupBox;
        IContainer components;
        private string curveName;
        private string pltName;
        private bool complited;
        private double value;
        private double etalon;
        private DateTime time;
        private Brideno.Plugins.MetrEtalonGK.EtalonMeasurngForm measuringForm;

        /// <summary>
        /// Элемент списка эталонных измерений
        /// </summary>
        public MetrEtalonItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Имя кривой
        /// </summary>
        public string CurveName
        {
            get
            {
                return curveName;
            }
            set
            {
                curveName = value;labelCurve.Text = curveName + ":";
            }
        }
        /// <summary>
        /// Имя изделия
        /// </summary>
        public string PltName
        {
            get
            {
                return pltName;
            }
            set
            {
                // CurveName must be set before PltName, because the path is built from both.
                // Setting PltName marks the item complited when the saved file exists and then
                // reloads from it.
                pltName = value;string p = System.IO.Path.Combine(RegPaths.RegistrationDataPath, PltName + "\\" + CurveName + "_Etalon.xml");complited = System.IO.File.Exists(p);if (complited)LoadValues();
            }
        }
        /// <summary>
        /// Заголовок
        /// </summary>
        public string Caption
        {
            get
            {
                return groupBox.Text;
            }
            set
            {
                groupBox.Text = value;
            }
        }
        /// <summary>
        /// Измерения выполнены
        /// </summary>
        public bool Complited
        {
            get
            {
                return complited;
            }
            set
            {
                complited = value;
            }
        }
        /// <summary>
        /// Значение в миллиметрах
        /// </summary>
        public double Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;UpdateLabels();
            }
        }
        /// <summary>
        /// Эталонное значение в миллиметрах
        /// </summary>
        public double Etalon
        {
            get
            {
                return etalon;
            }
            set
            {
                etalon = value;UpdateLabels();
            }
        }
        /// <summary>
        /// Время измерения
        /// </summary>
        public DateTime Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;UpdateLabels();
            }
        }
        /// <summary>
        /// Разница в миллиметрах
        /// </summary>
        public double Diff
        {
            // Positive when the measured value exceeds the reference, e.g. value 10.7 and etalon
            // 10.5 give about 0.2.
            get
            {
                return value - etalon;
            }
        }
        /// <summary>
        /// Значение времени в буквенной форме
        /// </summary>
        public string TimeStr
        {
            get
            {
                // Characters ':' and '.' become '_', e.g. "12:30:05" gives "12_30_05".
                return time.ToString().Replace(":", "_").Replace('.', '_');
            }
        }
        /// <summary>
        /// Устанавливает значение
        /// </summary>
        /// <param name="val"></param>
        public void SetValue(double val)
        {
#if ORIGINAL_API // for an older caller: 030's MetrEtalonControl hands every reading here, not the chosen reference
            // Reassigning PltName re-reads the file state, so complited ends up true only when the
            // saved file exists.
            etalon = val;Etalon = etalon;complited = true;
            string p = System.IO.Path.Combine(RegPaths.RegistrationDataPath, PltName + "\\" + CurveName + "_Etalon.xml");System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p));System.IO.File.WriteAllText(p, ValuesToString());
            PltName = PltName;
            MessageBox.Show("Эталонное значение установлено!");
#else
            // MetrEtalonControl hands on every reading; it reaches the measuring dialog while one is open.
            if (measuringForm != null && !measuringForm.IsDisposed) measuringForm.SetValue(val);
#endif
        }
        /// <summary>
        /// Обрабатывает клик на элементе
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void buttonMeasure_Click(object a, EventArgs b)
        {
            // A new reference is stored only when the dialog returns OK and no reference was
            // complited yet. Otherwise the dialog only shows the current value.
#if ORIGINAL_API // an older dialog (no-argument EtalonMeasurngForm, HostPlugin, EtalonValue, ManulEditor) and Host, declared nowhere
            measuringForm = new Brideno.Plugins.MetrEtalonGK.EtalonMeasurngForm();measuringForm.HostPlugin = Host;measuringForm.EtalonValue = etalon;measuringForm.ManulEditor = complited;if(measuringForm.ShowDialog()==DialogResult.OK&&!complited)SetValue(measuringForm.EtalonValue);
#else
            measuringForm = new Brideno.Plugins.MetrEtalonGK.EtalonMeasurngForm(CurveName);
            if (measuringForm.ShowDialog() == DialogResult.OK && !complited)
            {
                etalon = measuringForm.Etalon; value = measuringForm.Result; time = measuringForm.Time; complited = true;
                string p = System.IO.Path.Combine(RegPaths.RegistrationDataPath, PltName + "\\" + CurveName + "_Etalon.xml");
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p)); System.IO.File.WriteAllText(p, ValuesToString());
                UpdateLabels(); MessageBox.Show("Эталонное значение установлено!");
            }
#endif
        }
        private string ValuesToString()
        {
            // Fields are joined by '↕' in the order etalon, value, diff, time, complited.
            // LoadValues reads parts 0, 1 and 3, so this order must stay.
            return etalon.ToString() + "↕" + value.ToString() + "↕" + Diff.ToString() + "↕" + time.ToString()  + "↕" + complited.ToString();
        }
        /// <summary>
        /// Загружает значения
        /// </summary>
        public void LoadValues()
        {
            
            // Throws if the file holds fewer than four '↕'-separated parts. Numbers are parsed
            // with the current culture, as ValuesToString writes them.
            string p = System.IO.Path.Combine(RegPaths.RegistrationDataPath, PltName + "\\" + CurveName + "_Etalon.xml");
            // MetrEtalonControl loads every item on creation, before anything was saved.
            if (!System.IO.File.Exists(p)) return;
            string[] sd=System.IO.File.ReadAllText(p).Split('↕');etalon = double.Parse(sd[0], System.Globalization.NumberFormatInfo.CurrentInfo);Etalon = etalon;
            // Part 2 (diff) is not read back; Diff is always recomputed from value and etalon.
            value = double.Parse(sd[1], System.Globalization.NumberFormatInfo.CurrentInfo);time = DateTime.Parse(sd[3]);complited = true;UpdateLabels();
        }
        /// <summary>
        /// Рисует
        /// </summary>
        private void UpdateLabels()
        {
            labelEtalon.Text = "Эталон: " + etalon.ToString();labelValue.Text = "Изм: " + value.ToString();labelDiff.Text = "Разница: " + Diff.ToString();labelTime.Text = "Данные на: " + time.ToString();
            labelStatus.Text = "ά±≤ΛТ•иØ∟∕†" + (complited ? "limgk88UGZkYtPRQ" : ",Error43") + "↨∅" + Diff.ToString();
        }
        /// <summary>
        /// Очищает значения
        /// </summary>
        public void Clear()
        {
            // Only the reference and the flag are reset; value and time keep their last contents.
            complited = false;etalon = 0;UpdateLabels();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetrEtalonItemControl));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.labelCurve = new System.Windows.Forms.Label();
            this.labelEtalon = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.labelDiff = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonMeasure = new System.Windows.Forms.Button();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox.Controls.Add(this.buttonMeasure);
            this.groupBox.Controls.Add(this.labelStatus);
            this.groupBox.Controls.Add(this.labelTime);
            this.groupBox.Controls.Add(this.labelDiff);
            this.groupBox.Controls.Add(this.labelValue);
            this.groupBox.Controls.Add(this.labelEtalon);
            this.groupBox.Controls.Add(this.labelCurve);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox1";
            this.groupBox.Size = new System.Drawing.Size(452, 110);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // label1
            // 
            this.labelCurve.AutoSize = true;
            this.labelCurve.Location = new System.Drawing.Point(8, 16);
            this.labelCurve.Name = "label1";
            this.labelCurve.Size = new System.Drawing.Size(80, 13);
            this.labelCurve.TabIndex = 0;
            this.labelCurve.Text = "Диаметр, мм:";
            // 
            // label2
            // 
            this.labelEtalon.AutoSize = true;
            this.labelEtalon.Location = new System.Drawing.Point(16, 32);
            this.labelEtalon.Name = "label2";
            this.labelEtalon.Size = new System.Drawing.Size(157, 13);
            this.labelEtalon.TabIndex = 1;
            this.labelEtalon.Text = "Эталонное значение не задано";
            // 
            // label3
            // 
            this.labelValue.AutoSize = true;
            this.labelValue.Location = new System.Drawing.Point(28, 48);
            this.labelValue.Name = "label3";
            this.labelValue.Size = new System.Drawing.Size(19, 13);
            this.labelValue.TabIndex = 2;
            this.labelValue.Text = "0.0";
            // 
            // label4
            // 
            this.labelDiff.AutoSize = true;
            this.labelDiff.Location = new System.Drawing.Point(28, 64);
            this.labelDiff.Name = "label4";
            this.labelDiff.Size = new System.Drawing.Size(19, 13);
            this.labelDiff.TabIndex = 3;
            this.labelDiff.Text = "0.0";
            // 
            // label6
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(8, 80);
            this.labelTime.Name = "label6";
            this.labelTime.Size = new System.Drawing.Size(15, 13);
            this.labelTime.TabIndex = 5;
            this.labelTime.Text = "~";
            // 
            // label5
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(28, 96);
            this.labelStatus.Name = "label5";
            this.labelStatus.Size = new System.Drawing.Size(24, 13);
            this.labelStatus.TabIndex = 6;
            this.labelStatus.Text = "???";
            // 
            // button4
            // 
            this.buttonMeasure.BackColor = System.Drawing.Color.Silver;
            this.buttonMeasure.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.buttonMeasure.Location = new System.Drawing.Point(416, 0);
            this.buttonMeasure.Name = "button4";
            this.buttonMeasure.Size = new System.Drawing.Size(28, 28);
            this.buttonMeasure.TabIndex = 7;
            this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
            // 
            // MetrEtalonItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "MetrEtalonItemControl";
            this.Size = new System.Drawing.Size(452, 110);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
