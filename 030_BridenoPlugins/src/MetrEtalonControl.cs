/*
 * Shows two MetrEtalonItemControl panels, one captioned for metrology and one for output
 * activation delay, both given the same curve and plot name and loaded in the constructor.
 * SetValue passes a reading to both panels, and GetaVaribles turns each panel's etalon, value,
 * start time and difference into named variables. The apply button hands those variables, keyed
 * with NameSufix, to MetrEtalon.ApplyToInterval, and the clear button resets both panels after a
 * Yes confirmation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class MetrEtalonControl : UserControl
    {
        private IContainer components;
        private MetrEtalonItemControl metrologyItem;
        private MetrEtalonItemControl delayItem;
        private Button btnClear;
        private Button btnApply;

        public string CurveName { get; set; }
        public string NameSufix { get; set; } = "";

        public MetrEtalonControl(string curveName, string pltName, string nameSufix)
        {
            InitializeComponent();
            CurveName = curveName;
            NameSufix = nameSufix;

            // InitializeComponent leaves CurveName and PltName null on both items, so they are
            // assigned here before either item's LoadValues runs.
            delayItem.CurveName = CurveName;
            metrologyItem.CurveName = CurveName;
            delayItem.PltName = pltName;
            metrologyItem.PltName = pltName;

            metrologyItem.LoadValues();
            delayItem.LoadValues();
        }

        public void SetValue(double val)
        {
            // A NaN reading is ignored and leaves both items unchanged.
            if (!double.IsNaN(val))
            {
                metrologyItem.SetValue(val);
                delayItem.SetValue(val);
            }
        }

        /// <summary>
        /// Every key gets the same suffix, so sufix "2" gives "Metr.Etalon2". Numbers are written
        /// with two decimals, so 3.456 becomes "3.46", and the Diff entries get " мин" appended.
        /// </summary>
        public VaribleCollection GetaVaribles(string sufix = "")
        {
            VaribleCollection rst = new VaribleCollection();

            rst.Set($"Metr.Etalon{sufix}", metrologyItem.Etalon.ToString("0.00"));
            rst.Set($"Metr.Value{sufix}", metrologyItem.Value.ToString("0.00"));
            rst.Set($"Metr.Time.Start{sufix}", metrologyItem.TimeStr);
            rst.Set($"Metr.Time.User{sufix}", $"{metrologyItem.Diff.ToString("0.00")} мин");
            rst.Set($"Metr.Time.RatDstrTime.Etalon{sufix}", delayItem.Etalon.ToString("0.00"));
            rst.Set($"Metr.Time.RatDstrTime{sufix}", delayItem.Value.ToString("0.00"));
            rst.Set($"Metr.Time.RatDstrTime.Start{sufix}", delayItem.TimeStr);
            rst.Set($"Metr.Time.RatDstrTime.User{sufix}", $"{delayItem.Diff.ToString("0.00")} мин");

            return rst;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show($"Вы уверены, что хотите очистить результаты контроля?", 
                "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                metrologyItem.Clear();
                delayItem.Clear();
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Builds the variables with this control's NameSufix rather than the empty default
            // suffix.
            MetrEtalon.ApplyToInterval(GetaVaribles(NameSufix));
        }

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
            btnClear = new System.Windows.Forms.Button();
            delayItem = new MetrEtalonItemControl();
            metrologyItem = new MetrEtalonItemControl();
            btnApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // metrologyItem
            // 
            metrologyItem.CurveName = null;
            metrologyItem.Location = new System.Drawing.Point(3, 24);
            metrologyItem.Name = "metrologyItem";
            metrologyItem.PltName = null;
            metrologyItem.Size = new System.Drawing.Size(140, 181);
            metrologyItem.TabIndex = 0;
            metrologyItem.Value = 0D;
            metrologyItem.Etalon = 0D;
            metrologyItem.Complited = false;
            metrologyItem.Caption = "Метрология";
            metrologyItem.Time = new System.DateTime(0);
            // 
            // delayItem
            // 
            delayItem.CurveName = null;
            delayItem.Location = new System.Drawing.Point(0, 211);
            delayItem.Name = "delayItem";
            delayItem.PltName = null;
            delayItem.Size = new System.Drawing.Size(140, 180);
            delayItem.TabIndex = 1;
            delayItem.Value = 0D;
            delayItem.Etalon = 0D;
            delayItem.Complited = false;
            delayItem.Caption = "Задержка активации выхода";
            delayItem.Time = new System.DateTime(0);
            // 
            // btnClear
            // 
            btnClear.Location = new System.Drawing.Point(3, 466);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(75, 23);
            btnClear.TabIndex = 2;
            btnClear.Text = "Очистить";
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new System.EventHandler(btnClear_Click);
            // 
            // btnApply
            // 
            btnApply.Location = new System.Drawing.Point(3, 397);
            btnApply.Name = "btnApply";
            btnApply.Size = new System.Drawing.Size(137, 23);
            btnApply.TabIndex = 3;
            btnApply.Text = "Применить к интервалу";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += new System.EventHandler(btnApply_Click);
            // 
            // MetrEtalonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.delayItem);
            this.Controls.Add(this.metrologyItem);
            this.Name = "MetrEtalonControl";
            this.Size = new System.Drawing.Size(186, 492);
            this.ResumeLayout(false);
        }
    }
}
