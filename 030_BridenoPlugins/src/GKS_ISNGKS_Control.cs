/*
 * A WinForms panel that edits the settings held in a GKS_ISNGKS_Config and shows the device
 * status. The config constructor copies config values into the inputs and then clears the ready
 * flag. After that, each edit goes through UpdateConfig, which copies every input back, sends the
 * command and saves. SetData writes status bytes from a RegData buffer into the labels. OnCounter
 * moves the progress bar to the registrator's counter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Plugins
{
   public class GKS_ISNGKS_Control : UserControl
   {
      #region Атрибуты 
      // показывает, что идёт заполнение контрола и изменения не нужно отправлять
      private bool ready = true;
      // конфигуратор
      private GKS_ISNGKS_Config config;
      #endregion

      #region Конструкторы
      public GKS_ISNGKS_Control() : base()
      {
         InitializeComponent();
      }
      public GKS_ISNGKS_Control(GKS_ISNGKS_Config cfg) : this()
      {
         config = cfg;
         // Must run before ready is cleared, or each assignment in SetParams would send and save
         // the config on its own.
         SetParams();
         ready = false;
         config.SendComand();
      }
      #endregion

      #region Служебные функции
      // коды ошибки
      public string GetErrStr(int code)
      {
         // An unknown code gives an empty string, and GetErrColor gives black for it.
         switch (code)
         {
            case 0: return "Не определено";
            case 1: return "Исправен";
            case 2: return "Неисправен";
            default: return "";
         }
      }
      // цвета для кодов ошибок
      public Color GetErrColor(int code)
      {
         switch (code)
         {
            case 0: return Color.Red;
            case 1: return Color.Green;
            case 2: return Color.Yellow;
            default: return Color.Black;
         }
      }
      // считать параметры из окна и сохранить в объект
      private void GetParams()
      {
         config.GksGain = (int)numGainGKS.Value;
         config.GKSTest = cbTest.Checked;
         config.ISGKS_Test = cbISNGKS.Checked;
         config.ISNGKS_Generator = cbGenerator.Checked;
         config.ISNGKS_Koef = (int)numKoefImp.Value;
         config.ISNGKS_Dalay = (int)numDalayImp.Value;
         config.ISNGKS_Porog = (int)numPorogImp.Value;
         // The decimal casts cut off fractions. nudLen has two decimal places, so 5.75 is stored
         // as Time 5.
         config.Time = (int)nudLen.Value;
      }
      //записать параметры из объекта в окно
      private void SetParams()
      {
         // NumericUpDown.Value throws ArgumentOutOfRangeException outside its range. So a stored
         // GksGain above 255, or a Time of 0 (nudLen's minimum is 1), fails here.
         numGainGKS.Value = config.GksGain;
         cbTest.Checked = config.GKSTest;
         cbISNGKS.Checked = config.ISGKS_Test;
         cbGenerator.Checked = config.ISNGKS_Generator;
         numKoefImp.Value = config.ISNGKS_Koef;
         numDalayImp.Value = config.ISNGKS_Dalay;
         numPorogImp.Value = config.ISNGKS_Porog;
         nudLen.Value = config.Time;
         // The bar range follows Time: a Time of 5 gives a Maximum of 200.
         progressBar.Maximum = config.Time * 40;
      }
      // считать результаты
      public void SetData(Brideno.RegData rd)
      {
         // A status byte is read only if the buffer reaches it. A short buffer leaves the code at
         // 0, which shows as red "Не определено".
         int ret_gks = 0;
         int ret_isngks = 0;
         if (rd.DataB.Length > 29) ret_gks = rd.DataB[29];

         lblGKS.Text = GetErrStr(ret_gks);
         lblGKS.BackColor = GetErrColor(ret_gks);

         if (rd.DataB.Length > 30) ret_isngks = rd.DataB[30];

         lblISNGKS.Text = GetErrStr(ret_isngks);
         lblISNGKS.BackColor = GetErrColor(ret_isngks);

         // Buffers of 32 bytes or fewer stop here, so lblFW and lblBITE keep their earlier text.
         if (rd.DataB.Length <= 32) return;

         // Prints the byte as uppercase hex, so 171 becomes "AB".
         lblFW.Text = Convert.ToString(rd.DataB[32], 16).ToUpper();

         if (rd.DataB.Length <= 289) return;

         lblBITE.Text = Convert.ToString(rd.DataB[289], 16).ToUpper();
      }
      #endregion

      #region Функции событий
      // таймер
      public void OnCounter(object sender, EventArgs e)
      {
         if (Brideno.Registrator.Current == null) return;
         // Counters above Maximum are skipped, because assigning a larger ProgressBar.Value
         // throws.
         if (Brideno.Registrator.Current.CurrentCouner > progressBar.Maximum) return;
         progressBar.Value = Brideno.Registrator.Current.CurrentCouner;
      }
      // событие контрола
      private void UpdateConfig(object a, EventArgs b)
      {
         if (ready) return;
         // nudLen is not wired to this handler, but GetParams still reads it whenever another
         // input changes.
         GetParams();
         config.SendComand();
         config.Save();
      }
      // нажатие кнопки
      private void btnTest_Click(object a, EventArgs b)
      {
         // Only the time is re-read, and Save is not called. The new Time is written to storage
         // only by a later UpdateConfig.
         config.Time = (int)nudLen.Value;
         progressBar.Maximum = config.Time * 40;
         config.SendComand();
      }
      #endregion


      #region Код, созданный конструктором компонентов
      /// <summary> 
      /// Требуется переменная конструктора.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Освободить все используемые ресурсы.
      /// </summary>
      /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Код, автоматически созданный конструктором компонентов

      /// <summary> 
      /// Требуемый метод для поддержки конструктора — не изменяйте 
      /// содержимое этого метода с помощью редактора кода.
      /// </summary>
      private void InitializeComponent()
      {
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.lblFW = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.cbTest = new System.Windows.Forms.CheckBox();
         this.lblGKS = new System.Windows.Forms.Label();
         this.numGainGKS = new System.Windows.Forms.NumericUpDown();
         this.progressBar = new System.Windows.Forms.ProgressBar();
         this.groupBox4 = new System.Windows.Forms.GroupBox();
         this.btnTest = new System.Windows.Forms.Button();
         this.nudLen = new System.Windows.Forms.NumericUpDown();
         this.groupBox2 = new System.Windows.Forms.GroupBox();
         this.label7 = new System.Windows.Forms.Label();
         this.numDalayImp = new System.Windows.Forms.NumericUpDown();
         this.label6 = new System.Windows.Forms.Label();
         this.numPorogImp = new System.Windows.Forms.NumericUpDown();
         this.label8 = new System.Windows.Forms.Label();
         this.numKoefImp = new System.Windows.Forms.NumericUpDown();
         this.cbGenerator = new System.Windows.Forms.CheckBox();
         this.cbISNGKS = new System.Windows.Forms.CheckBox();
         this.lblISNGKS = new System.Windows.Forms.Label();
         this.lblBITE = new System.Windows.Forms.Label();
         this.groupBox1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numGainGKS)).BeginInit();
         this.groupBox4.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.nudLen)).BeginInit();
         this.groupBox2.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numDalayImp)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numPorogImp)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numKoefImp)).BeginInit();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.lblFW);
         this.groupBox1.Controls.Add(this.label1);
         this.groupBox1.Controls.Add(this.cbTest);
         this.groupBox1.Controls.Add(this.lblGKS);
         this.groupBox1.Controls.Add(this.numGainGKS);
         this.groupBox1.Location = new System.Drawing.Point(10, 3);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size(86, 123);
         this.groupBox1.TabIndex = 14;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "ГКС";
         // 
         // lblFW
         // 
         this.lblFW.AutoSize = true;
         this.lblFW.Location = new System.Drawing.Point(6, 105);
         this.lblFW.Name = "lblFW";
         this.lblFW.Size = new System.Drawing.Size(13, 13);
         this.lblFW.TabIndex = 8;
         this.lblFW.Text = "--";
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(3, 45);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(57, 13);
         this.label1.TabIndex = 5;
         this.label1.Text = "Усиление:";
         // 
         // cbTest
         // 
         this.cbTest.AutoSize = true;
         this.cbTest.Location = new System.Drawing.Point(6, 19);
         this.cbTest.Name = "cbTest";
         this.cbTest.Size = new System.Drawing.Size(50, 17);
         this.cbTest.TabIndex = 1;
         this.cbTest.Text = "Тест";
         this.cbTest.UseVisualStyleBackColor = true;
         this.cbTest.CheckedChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // lblGKS
         // 
         this.lblGKS.AutoSize = true;
         this.lblGKS.Location = new System.Drawing.Point(6, 87);
         this.lblGKS.Name = "lblGKS";
         this.lblGKS.Size = new System.Drawing.Size(63, 13);
         this.lblGKS.TabIndex = 4;
         this.lblGKS.Text = "Исправен";
         // 
         // numGainGKS
         // 
         this.numGainGKS.Location = new System.Drawing.Point(6, 64);
         this.numGainGKS.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
         this.numGainGKS.Name = "numGainGKS";
         this.numGainGKS.Size = new System.Drawing.Size(63, 20);
         this.numGainGKS.TabIndex = 0;
         this.numGainGKS.ValueChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // progressBar
         // 
         this.progressBar.Location = new System.Drawing.Point(9, 479);
         this.progressBar.Maximum = 40;
         this.progressBar.Name = "progressBar";
         this.progressBar.Size = new System.Drawing.Size(89, 22);
         this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
         this.progressBar.TabIndex = 13;
         // 
         // groupBox4
         // 
         this.groupBox4.Controls.Add(this.btnTest);
         this.groupBox4.Controls.Add(this.nudLen);
         this.groupBox4.Location = new System.Drawing.Point(7, 378);
         this.groupBox4.Name = "groupBox4";
         this.groupBox4.Size = new System.Drawing.Size(89, 95);
         this.groupBox4.TabIndex = 12;
         this.groupBox4.TabStop = false;
         this.groupBox4.Text = "Тест";
         // 
         // btnTest
         // 
         this.btnTest.Location = new System.Drawing.Point(6, 63);
         this.btnTest.Name = "btnTest";
         this.btnTest.Size = new System.Drawing.Size(80, 23);
         this.btnTest.TabIndex = 5;
         this.btnTest.Text = "Старт";
         this.btnTest.UseVisualStyleBackColor = true;
         this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
         // 
         // nudLen
         // 
         this.nudLen.DecimalPlaces = 2;
         this.nudLen.Location = new System.Drawing.Point(6, 37);
         this.nudLen.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
         this.nudLen.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.nudLen.Name = "nudLen";
         this.nudLen.Size = new System.Drawing.Size(63, 20);
         this.nudLen.TabIndex = 2;
         this.nudLen.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
         // 
         // groupBox2
         // 
         this.groupBox2.Controls.Add(this.lblBITE);
         this.groupBox2.Controls.Add(this.label7);
         this.groupBox2.Controls.Add(this.numDalayImp);
         this.groupBox2.Controls.Add(this.label6);
         this.groupBox2.Controls.Add(this.lblISNGKS);
         this.groupBox2.Controls.Add(this.numPorogImp);
         this.groupBox2.Controls.Add(this.label8);
         this.groupBox2.Controls.Add(this.numKoefImp);
         this.groupBox2.Controls.Add(this.cbGenerator);
         this.groupBox2.Controls.Add(this.cbISNGKS);
         this.groupBox2.Location = new System.Drawing.Point(10, 132);
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.Size = new System.Drawing.Size(86, 240);
         this.groupBox2.TabIndex = 15;
         this.groupBox2.TabStop = false;
         this.groupBox2.Text = "ИСНГКС";
         // 
         // label7
         // 
         this.label7.AutoSize = true;
         this.label7.Location = new System.Drawing.Point(6, 155);
         this.label7.Name = "label7";
         this.label7.Size = new System.Drawing.Size(58, 13);
         this.label7.TabIndex = 13;
         this.label7.Text = "Задержка,%";
         // 
         // numDalayImp
         // 
         this.numDalayImp.Location = new System.Drawing.Point(9, 171);
         this.numDalayImp.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
         this.numDalayImp.Name = "numDalayImp";
         this.numDalayImp.Size = new System.Drawing.Size(63, 20);
         this.numDalayImp.TabIndex = 12;
         this.numDalayImp.ValueChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // label6
         // 
         this.label6.AutoSize = true;
         this.label6.Location = new System.Drawing.Point(6, 110);
         this.label6.Name = "label6";
         this.label6.Size = new System.Drawing.Size(38, 13);
         this.label6.TabIndex = 11;
         this.label6.Text = "Порог, В";
         // 
         // numPorogImp
         // 
         this.numPorogImp.Location = new System.Drawing.Point(9, 126);
         this.numPorogImp.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
         this.numPorogImp.Name = "numPorogImp";
         this.numPorogImp.Size = new System.Drawing.Size(63, 20);
         this.numPorogImp.TabIndex = 10;
         this.numPorogImp.ValueChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // label8
         // 
         this.label8.AutoSize = true;
         this.label8.Location = new System.Drawing.Point(6, 67);
         this.label8.Name = "label8";
         this.label8.Size = new System.Drawing.Size(52, 13);
         this.label8.TabIndex = 9;
         this.label8.Text = "Кооф.,%";
         // 
         // numKoefImp
         // 
         this.numKoefImp.Location = new System.Drawing.Point(9, 83);
         this.numKoefImp.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
         this.numKoefImp.Name = "numKoefImp";
         this.numKoefImp.Size = new System.Drawing.Size(63, 20);
         this.numKoefImp.TabIndex = 8;
         this.numKoefImp.ValueChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // cbGenerator
         // 
         this.cbGenerator.AutoSize = true;
         this.cbGenerator.Location = new System.Drawing.Point(9, 42);
         this.cbGenerator.Name = "cbGenerator";
         this.cbGenerator.Size = new System.Drawing.Size(79, 17);
         this.cbGenerator.TabIndex = 3;
         this.cbGenerator.Text = "Генератор";
         this.cbGenerator.UseVisualStyleBackColor = true;
         this.cbGenerator.CheckedChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // cbISNGKS
         // 
         this.cbISNGKS.AutoSize = true;
         this.cbISNGKS.Location = new System.Drawing.Point(9, 19);
         this.cbISNGKS.Name = "cbISNGKS";
         this.cbISNGKS.Size = new System.Drawing.Size(50, 17);
         this.cbISNGKS.TabIndex = 2;
         this.cbISNGKS.Text = "Тест";
         this.cbISNGKS.UseVisualStyleBackColor = true;
         this.cbISNGKS.CheckedChanged += new System.EventHandler(this.UpdateConfig);
         // 
         // lblISNGKS
         // 
         this.lblISNGKS.AutoSize = true;
         this.lblISNGKS.Location = new System.Drawing.Point(9, 198);
         this.lblISNGKS.Name = "lblISNGKS";
         this.lblISNGKS.Size = new System.Drawing.Size(63, 13);
         this.lblISNGKS.TabIndex = 4;
         this.lblISNGKS.Text = "Исправен";
         // 
         // lblBITE
         // 
         this.lblBITE.AutoSize = true;
         this.lblBITE.Location = new System.Drawing.Point(9, 217);
         this.lblBITE.Name = "lblBITE";
         this.lblBITE.Size = new System.Drawing.Size(13, 13);
         this.lblBITE.TabIndex = 8;
         this.lblBITE.Text = "--";
         // 
         // GKS_ISNGKS_Control
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.groupBox2);
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.progressBar);
         this.Controls.Add(this.groupBox4);
         this.Name = "GKS_ISNGKS_Control";
         this.Size = new System.Drawing.Size(104, 518);
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numGainGKS)).EndInit();
         this.groupBox4.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.nudLen)).EndInit();
         this.groupBox2.ResumeLayout(false);
         this.groupBox2.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numDalayImp)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numPorogImp)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numKoefImp)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.NumericUpDown numGainGKS;
      private System.Windows.Forms.ProgressBar progressBar;
      private System.Windows.Forms.GroupBox groupBox4;
      private System.Windows.Forms.Button btnTest;
      /// <summary>
      /// The only numeric input with no change handler; its value reaches the config through
      /// btnTest_Click or GetParams.
      /// </summary>
      private System.Windows.Forms.NumericUpDown nudLen;
      private System.Windows.Forms.GroupBox groupBox2;
      private System.Windows.Forms.CheckBox cbISNGKS;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.NumericUpDown numKoefImp;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.NumericUpDown numDalayImp;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.NumericUpDown numPorogImp;
      private System.Windows.Forms.Label lblISNGKS;
      private System.Windows.Forms.Label lblBITE;
      private System.Windows.Forms.Label lblGKS;
      private System.Windows.Forms.CheckBox cbTest;
      #endregion

      private Label lblFW;
      private CheckBox cbGenerator;
   }
}
