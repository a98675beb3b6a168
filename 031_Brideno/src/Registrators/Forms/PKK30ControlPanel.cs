/*
 * A WinForms panel that drives one PPK30 device. Its buttons forward commands to the device, and
 * its Mode group of checkboxes mirrors the device's mode flags in both directions. Assigning the
 * PPK30 property reads the device's mode into the boxes. Ticking a box by hand sends the new mode
 * code. The _settingMode flag keeps bulk updates from sending once per box. The parameters group
 * reads three values on request and writes two widths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Brideno.Registrators.PPK30;

namespace Brideno.Registrators.Forms
{
    /// <summary>
    /// Every handler reaches the device through PPK30, so it must be assigned before any command or
    /// mode change has an effect.
    /// </summary>
    public class PKK30ControlPanel : UserControl
    {
        public PKK30ControlPanel() => this.InitializeComponent();

        public PPK30 PPK30
        {
            get => _PPK30;
            set
            {
                _PPK30 = value;
                // Assigning Mode changes the checkboxes, and if any box changed, the resulting
                // mode code is written back to the device once. A null device
                // leaves the boxes as they were.
                if (this.PPK30 != null)
                {
                    // ReadMode is called before CurrentMode is read, so the boxes take the mode
                    // that was just read.
                    this.PPK30.ReadMode();
                    this.Mode = this.PPK30.CurrentMode;
                }
            }
        }
        /// <summary>
        /// Each button handler uses a null-conditional call, so a click with no device attached
        /// does nothing.
        /// </summary>
        private void SpeedMinus_button_Click(object sender, EventArgs e) => this.PPK30?.DecImmSpeed();

        private void SpeedPlus_button_Click(object sender, EventArgs e) => this.PPK30?.IncImmSpeed();

        private void Revers_button_Click(object sender, EventArgs e) => this.PPK30?.ImmReverse();

        private void ImmOn_button_Click(object sender, EventArgs e) => this.PPK30?.ImmOn();

        private void ImmOff_button_Click(object sender, EventArgs e) => this.PPK30?.ImmOff();

        private void ClearImmSpeed_button_Click(object sender, EventArgs e) => this.PPK30?.ClearImmSpeed();

        public PPK30.MainMode Mode
        {
            // Rebuilds a MainMode from the eight boxes on every read. The hidden имитатор_включен
            // box still contributes its state.
            get => new PPK30.MainMode(0)
            {
                выход_метки = выход_метки_checkBox.Checked,
                имит_ммг_вкл = имит_ммг_вкл_checkBox.Checked,
                имитатор_включен = имитатор_включен_checkBox.Checked,
                корр_по_ммг = корр_по_ммг_checkBox.Checked,
                реверс_DK = реверс_DK_checkBox.Checked,
                реверс_sel = реверс_sel_checkBox.Checked,
                сельсин_главн = сельсин_главн_checkBox.Checked,
                ценаММГ = ценаММГ_checkBox.Checked
            };
            // Boxes are set one at a time with sending held back; the finished set of boxes is
            // then sent once if it differs from before.
            set
            {
                PPK30.MainMode mode = value;
                // The code is captured before any box changes, so the comparison below sees the
                // whole batch. For example, if only one flag differs, one CheckedChanged fires and
                // is held back, then exactly one SetModeCode is sent.
                var before = this.Mode.Mode;
                // While this is true, Mode_checkBox_CheckedChanged skips sending, so eight
                // assignments don't cause up to eight writes.
                this._settingMode = true;
                try
                {
                    выход_метки_checkBox.Checked = mode.выход_метки;
                    имит_ммг_вкл_checkBox.Checked = mode.имит_ммг_вкл;
                    имитатор_включен_checkBox.Checked = mode.имитатор_включен;
                    корр_по_ммг_checkBox.Checked = mode.корр_по_ммг;
                    реверс_DK_checkBox.Checked = mode.реверс_DK;
                    реверс_sel_checkBox.Checked = mode.реверс_sel;
                    сельсин_главн_checkBox.Checked = mode.сельсин_главн;
                    ценаММГ_checkBox.Checked = mode.ценаММГ;
                }
                finally
                {
                    // The flag is reset in finally, so a throwing assignment cannot leave later
                    // hand clicks silenced.
                    this._settingMode = false;
                }
                // Equals compares the two codes as objects, so an unchanged mode sends nothing.
                if (!Equals(before, this.Mode.Mode))
                    this.PPK30?.SetModeCode(this.Mode.Mode);
            }
        }
        private void Mode_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires only when a box's state actually flips. Each hand click
            // therefore sends the full mode built from all boxes, not just the one flag.
            if (!this._settingMode)
                this.PPK30?.SetModeCode(this.Mode.Mode);
        }

        /// <summary>
        /// This copies the device's current mode into the boxes through the Mode setter, so a code
        /// is sent only if a box changed.
        /// </summary>
        private void OnModeChanged(object sender, EventArgs e) => this.Mode = this.PPK30.CurrentMode;

        private void Query_button_Click(object sender, EventArgs e)
        {
            if (this.PPK30 == null)
                return;
            // QueryParams runs first, so the three properties read below reflect the device's
            // latest answer.
            this.PPK30.QueryParams();
            // The designer limits these boxes to -100000 through 100000. NumericUpDown throws if a
            // device value falls outside that range.
            this.TauTense_numericUpDown.Value = (decimal)this.PPK30.TauTense;
            this.DepthMMGScale_numericUpDown.Value = (decimal)this.PPK30.DepthMMGScale;
            this.TenseLimit_numericUpDown.Value = (decimal)this.PPK30.TenseLimit;
        }

        private void Set_button_Click(object sender, EventArgs e)
        {
            // The (int) cast truncates. The two widths are sent as separate calls, wheel first.
            this.PPK30?.SetWheelWidth((int)this.WheeWlidth_numericUpDown.Value);
            this.PPK30?.SetSelsWidth((int)this.SelsWidth_numericUpDown.Value);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.SpeedPlus_button = new System.Windows.Forms.Button();
            this.SpeedMinus_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Revers_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ImmOff_button = new System.Windows.Forms.Button();
            this.ImmOn_button = new System.Windows.Forms.Button();
            this.ClearImmSpeed_button = new System.Windows.Forms.Button();
            this.имит_ммг_вкл_checkBox = new System.Windows.Forms.CheckBox();
            this.Mode_groupBox = new System.Windows.Forms.GroupBox();
            this.корр_по_ммг_checkBox = new System.Windows.Forms.CheckBox();
            this.имитатор_включен_checkBox = new System.Windows.Forms.CheckBox();
            this.реверс_DK_checkBox = new System.Windows.Forms.CheckBox();
            this.выход_метки_checkBox = new System.Windows.Forms.CheckBox();
            this.ценаММГ_checkBox = new System.Windows.Forms.CheckBox();
            this.реверс_sel_checkBox = new System.Windows.Forms.CheckBox();
            this.сельсин_главн_checkBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TenseLimit_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.DepthMMGScale_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ClearDepthMMG_button = new System.Windows.Forms.Button();
            this.CompensDMGClearMMG_button = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.TauTense_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Query_button = new System.Windows.Forms.Button();
            this.Set_button = new System.Windows.Forms.Button();
            this.Params_groupBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SelsWidth_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.WheeWlidth_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1.SuspendLayout();
            this.Mode_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TenseLimit_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthMMGScale_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TauTense_numericUpDown)).BeginInit();
            this.Params_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelsWidth_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WheeWlidth_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // SpeedPlus_button
            // 
            this.SpeedPlus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SpeedPlus_button.Location = new System.Drawing.Point(50, 102);
            this.SpeedPlus_button.Name = "SpeedPlus_button";
            this.SpeedPlus_button.Size = new System.Drawing.Size(31, 23);
            this.SpeedPlus_button.TabIndex = 1;
            this.SpeedPlus_button.Text = "+";
            this.SpeedPlus_button.UseVisualStyleBackColor = true;
            this.SpeedPlus_button.Click += new System.EventHandler(this.SpeedPlus_button_Click);
            // 
            // SpeedMinus_button
            // 
            this.SpeedMinus_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SpeedMinus_button.Location = new System.Drawing.Point(13, 102);
            this.SpeedMinus_button.Name = "SpeedMinus_button";
            this.SpeedMinus_button.Size = new System.Drawing.Size(31, 23);
            this.SpeedMinus_button.TabIndex = 1;
            this.SpeedMinus_button.Text = "-";
            this.SpeedMinus_button.UseVisualStyleBackColor = true;
            this.SpeedMinus_button.Click += new System.EventHandler(this.SpeedMinus_button_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 86);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Скорость";
            // 
            // Revers_button
            // 
            this.Revers_button.Location = new System.Drawing.Point(91, 17);
            this.Revers_button.Name = "Revers_button";
            this.Revers_button.Size = new System.Drawing.Size(75, 23);
            this.Revers_button.TabIndex = 3;
            this.Revers_button.Text = "Реверс";
            this.Revers_button.UseVisualStyleBackColor = true;
            this.Revers_button.Click += new System.EventHandler(this.Revers_button_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ImmOff_button);
            this.groupBox1.Controls.Add(this.ImmOn_button);
            this.groupBox1.Controls.Add(this.ClearImmSpeed_button);
            this.groupBox1.Controls.Add(this.SpeedMinus_button);
            this.groupBox1.Controls.Add(this.Revers_button);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.SpeedPlus_button);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(201, 138);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Имитатор";
            // 
            // ImmOff_button
            // 
            this.ImmOff_button.Location = new System.Drawing.Point(6, 48);
            this.ImmOff_button.Name = "ImmOff_button";
            this.ImmOff_button.Size = new System.Drawing.Size(75, 23);
            this.ImmOff_button.TabIndex = 6;
            this.ImmOff_button.Text = "Выключить";
            this.ImmOff_button.UseVisualStyleBackColor = true;
            this.ImmOff_button.Click += new System.EventHandler(this.ImmOff_button_Click);
            // 
            // ImmOn_button
            // 
            this.ImmOn_button.Location = new System.Drawing.Point(6, 19);
            this.ImmOn_button.Name = "ImmOn_button";
            this.ImmOn_button.Size = new System.Drawing.Size(75, 23);
            this.ImmOn_button.TabIndex = 5;
            this.ImmOn_button.Text = "Включить";
            this.ImmOn_button.UseVisualStyleBackColor = true;
            this.ImmOn_button.Click += new System.EventHandler(this.ImmOn_button_Click);
            // 
            // ClearImmSpeed_button
            // 
            this.ClearImmSpeed_button.Location = new System.Drawing.Point(106, 102);
            this.ClearImmSpeed_button.Name = "ClearImmSpeed_button";
            this.ClearImmSpeed_button.Size = new System.Drawing.Size(75, 23);
            this.ClearImmSpeed_button.TabIndex = 4;
            this.ClearImmSpeed_button.Text = "Сброс";
            this.ClearImmSpeed_button.UseVisualStyleBackColor = true;
            this.ClearImmSpeed_button.Click += new System.EventHandler(this.ClearImmSpeed_button_Click);
            // 
            // имит_ммг_вкл_checkBox
            // 
            this.имит_ммг_вкл_checkBox.AutoSize = true;
            this.имит_ммг_вкл_checkBox.Location = new System.Drawing.Point(28, 67);
            this.имит_ммг_вкл_checkBox.Name = "имит_ммг_вкл_checkBox";
            this.имит_ммг_вкл_checkBox.Size = new System.Drawing.Size(107, 17);
            this.имит_ммг_вкл_checkBox.TabIndex = 5;
            this.имит_ммг_вкл_checkBox.Text = "Иимит ММГ вкл";
            this.имит_ммг_вкл_checkBox.UseVisualStyleBackColor = true;
            this.имит_ммг_вкл_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // Mode_groupBox
            // 
            this.Mode_groupBox.Controls.Add(this.корр_по_ммг_checkBox);
            this.Mode_groupBox.Controls.Add(this.имитатор_включен_checkBox);
            this.Mode_groupBox.Controls.Add(this.реверс_DK_checkBox);
            this.Mode_groupBox.Controls.Add(this.выход_метки_checkBox);
            this.Mode_groupBox.Controls.Add(this.ценаММГ_checkBox);
            this.Mode_groupBox.Controls.Add(this.реверс_sel_checkBox);
            this.Mode_groupBox.Controls.Add(this.сельсин_главн_checkBox);
            this.Mode_groupBox.Controls.Add(this.имит_ммг_вкл_checkBox);
            this.Mode_groupBox.Location = new System.Drawing.Point(4, 147);
            this.Mode_groupBox.Name = "Mode_groupBox";
            this.Mode_groupBox.Size = new System.Drawing.Size(200, 201);
            this.Mode_groupBox.TabIndex = 6;
            this.Mode_groupBox.TabStop = false;
            this.Mode_groupBox.Text = "Режим";
            // 
            // корр_по_ммг_checkBox
            // 
            this.корр_по_ммг_checkBox.AutoSize = true;
            this.корр_по_ммг_checkBox.Location = new System.Drawing.Point(28, 42);
            this.корр_по_ммг_checkBox.Name = "корр_по_ммг_checkBox";
            this.корр_по_ммг_checkBox.Size = new System.Drawing.Size(93, 17);
            this.корр_по_ммг_checkBox.TabIndex = 5;
            this.корр_по_ммг_checkBox.Text = "Корр по ММГ";
            this.корр_по_ммг_checkBox.UseVisualStyleBackColor = true;
            this.корр_по_ммг_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // имитатор_включен_checkBox
            // 
            this.имитатор_включен_checkBox.AutoSize = true;
            this.имитатор_включен_checkBox.Location = new System.Drawing.Point(28, 181);
            this.имитатор_включен_checkBox.Name = "имитатор_включен_checkBox";
            this.имитатор_включен_checkBox.Size = new System.Drawing.Size(122, 17);
            this.имитатор_включен_checkBox.TabIndex = 5;
            this.имитатор_включен_checkBox.Text = "Имитатор включен";
            this.имитатор_включен_checkBox.UseVisualStyleBackColor = true;
            this.имитатор_включен_checkBox.Visible = false;
            this.имитатор_включен_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // реверс_DK_checkBox
            // 
            this.реверс_DK_checkBox.AutoSize = true;
            this.реверс_DK_checkBox.Location = new System.Drawing.Point(28, 134);
            this.реверс_DK_checkBox.Name = "реверс_DK_checkBox";
            this.реверс_DK_checkBox.Size = new System.Drawing.Size(81, 17);
            this.реверс_DK_checkBox.TabIndex = 5;
            this.реверс_DK_checkBox.Text = "Реверс DK";
            this.реверс_DK_checkBox.UseVisualStyleBackColor = true;
            this.реверс_DK_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // выход_метки_checkBox
            // 
            this.выход_метки_checkBox.AutoSize = true;
            this.выход_метки_checkBox.Location = new System.Drawing.Point(28, 158);
            this.выход_метки_checkBox.Name = "выход_метки_checkBox";
            this.выход_метки_checkBox.Size = new System.Drawing.Size(92, 17);
            this.выход_метки_checkBox.TabIndex = 5;
            this.выход_метки_checkBox.Text = "Выход метки";
            this.выход_метки_checkBox.UseVisualStyleBackColor = true;
            this.выход_метки_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // ценаММГ_checkBox
            // 
            this.ценаММГ_checkBox.AutoSize = true;
            this.ценаММГ_checkBox.Location = new System.Drawing.Point(28, 90);
            this.ценаММГ_checkBox.Name = "ценаММГ_checkBox";
            this.ценаММГ_checkBox.Size = new System.Drawing.Size(79, 17);
            this.ценаММГ_checkBox.TabIndex = 5;
            this.ценаММГ_checkBox.Text = "Цена ММГ";
            this.ценаММГ_checkBox.UseVisualStyleBackColor = true;
            this.ценаММГ_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // реверс_sel_checkBox
            // 
            this.реверс_sel_checkBox.AutoSize = true;
            this.реверс_sel_checkBox.Location = new System.Drawing.Point(28, 111);
            this.реверс_sel_checkBox.Name = "реверс_sel_checkBox";
            this.реверс_sel_checkBox.Size = new System.Drawing.Size(81, 17);
            this.реверс_sel_checkBox.TabIndex = 5;
            this.реверс_sel_checkBox.Text = "Реверс Sel";
            this.реверс_sel_checkBox.UseVisualStyleBackColor = true;
            this.реверс_sel_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // сельсин_главн_checkBox
            // 
            this.сельсин_главн_checkBox.AutoSize = true;
            this.сельсин_главн_checkBox.Location = new System.Drawing.Point(28, 19);
            this.сельсин_главн_checkBox.Name = "сельсин_главн_checkBox";
            this.сельсин_главн_checkBox.Size = new System.Drawing.Size(101, 17);
            this.сельсин_главн_checkBox.TabIndex = 5;
            this.сельсин_главн_checkBox.Text = "Сельсин главн";
            this.сельсин_главн_checkBox.UseVisualStyleBackColor = true;
            this.сельсин_главн_checkBox.CheckedChanged += new System.EventHandler(this.Mode_checkBox_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Предельное натяжение";
            // 
            // TenseLimit_numericUpDown
            // 
            this.TenseLimit_numericUpDown.BackColor = System.Drawing.Color.White;
            this.TenseLimit_numericUpDown.Location = new System.Drawing.Point(19, 38);
            this.TenseLimit_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.TenseLimit_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.TenseLimit_numericUpDown.Name = "TenseLimit_numericUpDown";
            this.TenseLimit_numericUpDown.ReadOnly = true;
            this.TenseLimit_numericUpDown.Size = new System.Drawing.Size(75, 20);
            this.TenseLimit_numericUpDown.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Глубина цены ММГ";
            // 
            // DepthMMGScale_numericUpDown
            // 
            this.DepthMMGScale_numericUpDown.BackColor = System.Drawing.Color.White;
            this.DepthMMGScale_numericUpDown.Location = new System.Drawing.Point(19, 83);
            this.DepthMMGScale_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.DepthMMGScale_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.DepthMMGScale_numericUpDown.Name = "DepthMMGScale_numericUpDown";
            this.DepthMMGScale_numericUpDown.ReadOnly = true;
            this.DepthMMGScale_numericUpDown.Size = new System.Drawing.Size(75, 20);
            this.DepthMMGScale_numericUpDown.TabIndex = 8;
            // 
            // ClearDepthMMG_button
            // 
            this.ClearDepthMMG_button.Location = new System.Drawing.Point(224, 261);
            this.ClearDepthMMG_button.Name = "ClearDepthMMG_button";
            this.ClearDepthMMG_button.Size = new System.Drawing.Size(142, 23);
            this.ClearDepthMMG_button.TabIndex = 4;
            this.ClearDepthMMG_button.Text = "Сброс глуб  и цены ММГ";
            this.ClearDepthMMG_button.UseVisualStyleBackColor = true;
            // 
            // CompensDMGClearMMG_button
            // 
            this.CompensDMGClearMMG_button.Location = new System.Drawing.Point(224, 290);
            this.CompensDMGClearMMG_button.Name = "CompensDMGClearMMG_button";
            this.CompensDMGClearMMG_button.Size = new System.Drawing.Size(225, 23);
            this.CompensDMGClearMMG_button.TabIndex = 4;
            this.CompensDMGClearMMG_button.Text = "Компенсация ДМГ2 и сброс  цены ММГ";
            this.CompensDMGClearMMG_button.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 111);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Tau натяжения";
            // 
            // TauTense_numericUpDown
            // 
            this.TauTense_numericUpDown.BackColor = System.Drawing.Color.White;
            this.TauTense_numericUpDown.Location = new System.Drawing.Point(19, 127);
            this.TauTense_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.TauTense_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.TauTense_numericUpDown.Name = "TauTense_numericUpDown";
            this.TauTense_numericUpDown.ReadOnly = true;
            this.TauTense_numericUpDown.Size = new System.Drawing.Size(75, 20);
            this.TauTense_numericUpDown.TabIndex = 8;
            // 
            // Query_button
            // 
            this.Query_button.Location = new System.Drawing.Point(19, 157);
            this.Query_button.Name = "Query_button";
            this.Query_button.Size = new System.Drawing.Size(75, 23);
            this.Query_button.TabIndex = 4;
            this.Query_button.Text = "Запрос";
            this.Query_button.UseVisualStyleBackColor = true;
            this.Query_button.Click += new System.EventHandler(this.Query_button_Click);
            // 
            // Set_button
            // 
            this.Set_button.Location = new System.Drawing.Point(168, 115);
            this.Set_button.Name = "Set_button";
            this.Set_button.Size = new System.Drawing.Size(75, 23);
            this.Set_button.TabIndex = 4;
            this.Set_button.Text = "Установка";
            this.Set_button.UseVisualStyleBackColor = true;
            this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
            // 
            // Params_groupBox
            // 
            this.Params_groupBox.Controls.Add(this.label3);
            this.Params_groupBox.Controls.Add(this.Set_button);
            this.Params_groupBox.Controls.Add(this.WheeWlidth_numericUpDown);
            this.Params_groupBox.Controls.Add(this.SelsWidth_numericUpDown);
            this.Params_groupBox.Controls.Add(this.TauTense_numericUpDown);
            this.Params_groupBox.Controls.Add(this.label6);
            this.Params_groupBox.Controls.Add(this.Query_button);
            this.Params_groupBox.Controls.Add(this.label4);
            this.Params_groupBox.Controls.Add(this.label2);
            this.Params_groupBox.Controls.Add(this.label5);
            this.Params_groupBox.Controls.Add(this.TenseLimit_numericUpDown);
            this.Params_groupBox.Controls.Add(this.DepthMMGScale_numericUpDown);
            this.Params_groupBox.Location = new System.Drawing.Point(223, 3);
            this.Params_groupBox.Name = "Params_groupBox";
            this.Params_groupBox.Size = new System.Drawing.Size(249, 252);
            this.Params_groupBox.TabIndex = 9;
            this.Params_groupBox.TabStop = false;
            this.Params_groupBox.Text = "Параметры";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(166, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Вес сельсина";
            // 
            // SelsWidth_numericUpDown
            // 
            this.SelsWidth_numericUpDown.Location = new System.Drawing.Point(169, 38);
            this.SelsWidth_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.SelsWidth_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.SelsWidth_numericUpDown.Name = "SelsWidth_numericUpDown";
            this.SelsWidth_numericUpDown.Size = new System.Drawing.Size(75, 20);
            this.SelsWidth_numericUpDown.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(165, 67);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Вес колеса";
            // 
            // WheeWlidth_numericUpDown
            // 
            this.WheeWlidth_numericUpDown.Location = new System.Drawing.Point(168, 83);
            this.WheeWlidth_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.WheeWlidth_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.WheeWlidth_numericUpDown.Name = "WheeWlidth_numericUpDown";
            this.WheeWlidth_numericUpDown.Size = new System.Drawing.Size(75, 20);
            this.WheeWlidth_numericUpDown.TabIndex = 8;
            // 
            // PKK30ControlPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Params_groupBox);
            this.Controls.Add(this.CompensDMGClearMMG_button);
            this.Controls.Add(this.ClearDepthMMG_button);
            this.Controls.Add(this.Mode_groupBox);
            this.Controls.Add(this.groupBox1);
            this.Name = "PKK30ControlPanel";
            this.Size = new System.Drawing.Size(484, 367);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Mode_groupBox.ResumeLayout(false);
            this.Mode_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TenseLimit_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DepthMMGScale_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TauTense_numericUpDown)).EndInit();
            this.Params_groupBox.ResumeLayout(false);
            this.Params_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelsWidth_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WheeWlidth_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private PPK30 _PPK30;
        /// <summary>
        /// This is true only inside the Mode setter's box assignments.
        /// </summary>
        private bool _settingMode;
        /// <summary>
        /// Dispose releases this only when it is non-null.
        /// </summary>
        private IContainer components;
        private Button SpeedPlus_button;
        private Button SpeedMinus_button;
        private Label label1;
        private Button Revers_button;
        private GroupBox groupBox1;
        private Button ClearImmSpeed_button;
        private Button ImmOff_button;
        private Button ImmOn_button;
        private CheckBox имит_ммг_вкл_checkBox;
        private GroupBox Mode_groupBox;
        private CheckBox корр_по_ммг_checkBox;
        private CheckBox ценаММГ_checkBox;
        private CheckBox сельсин_главн_checkBox;
        private CheckBox реверс_DK_checkBox;
        private CheckBox реверс_sel_checkBox;
        private CheckBox имитатор_включен_checkBox;
        private CheckBox выход_метки_checkBox;
        private Label label2;
        private NumericUpDown TenseLimit_numericUpDown;
        private Label label3;
        private NumericUpDown DepthMMGScale_numericUpDown;
        private Button ClearDepthMMG_button;
        private Button CompensDMGClearMMG_button;
        private Label label5;
        private NumericUpDown TauTense_numericUpDown;
        private Button Query_button;
        private Button Set_button;
        private GroupBox Params_groupBox;
        private NumericUpDown WheeWlidth_numericUpDown;
        private NumericUpDown SelsWidth_numericUpDown;
        private Label label6;
        private Label label4;
    }
}
