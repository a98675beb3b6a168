/*
 * Builds the window for the SGK-1024 level gauge plugin and forwards user actions to other parts
 * of the program. InitializeComponent creates every control: two ZedGraph cursor graphs, five
 * feedback value boxes, a command label with an answer-status label, a receive-status control, and
 * buttons for parameter setup and the sensitivity threshold. The parameter button opens an
 * SGK_1024PrmSetForm through OutForm, and the threshold button passes the numeric value to
 * AnalyzerTaskManager. Status and parameter-label updates go through the MethodInvoker helper on
 * the target label instead of setting properties directly. The constructor must finish
 * InitializeComponent before any method touches a control field.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Brideno.Controls;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Plugins
{
    /// <summary>
    /// Форма уровнемера СГК-1024
    /// </summary>
    public class SGK_1024PluginForm : PluginForm
    {
        /// <summary>
        /// Public so outside code can write the current command text; it starts as "Not set".
        /// </summary>
        public Label Cmd_label;
        /// <summary>
        /// Created first in InitializeComponent and disposed in Dispose together with the
        /// components it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label Cmd_answer_status;
        /// <summary>
        /// Exposed read-only through GraphSoft.
        /// </summary>
        private ZedGraphCursorControl private_GrSoft;
        public SpecReceiveStatusControl ReceiveStatus;
        public SpecComand AccTime_specComand;
        private Button PrmSet_button;
        private Label label1;
        private GroupBox groupBox1;
        private ValueItemControl Fz_value;
        private ValueItemControl Zh_value;
        private ValueItemControl Th_value;
        private ValueItemControl Is_value;
        private ValueItemControl Zm_value;
        /// <summary>
        /// Exposed through GraphFull, not GraphSoft, despite its name.
        /// </summary>
        private ZedGraphCursorControl StreamSoft_graph;
        private Button SrvSw_button;
        private Button LowLvl_button;
        /// <summary>
        /// Limited to 10..10000 and starting at 10; LowLvl_button_Click reads it as the threshold.
        /// </summary>
        public NumericUpDown Usil_numericUpDown;
        private GroupBox groupSldSrv;
        private Label PrmSetLbl;
        private GroupBox groupBox4;
        public Label T_label;
        public Label U_label;
        public Label C_label;

        /// <summary>
        /// График огибающей полного спектра
        /// </summary>
        public ZedGraphCursorControl GraphFull => StreamSoft_graph;

        /// <summary>
        /// График огибающей программного спектра
        /// </summary>
        public ZedGraphCursorControl GraphSoft => private_GrSoft;

        /// <summary>
        /// Задание режима опроса уровнемера
        /// </summary>
        public unsafe void SetParams(int* dataB)
        {
        }

        /// <summary>
        /// Общий код установки параметров для программой и аппаратной обработки
        /// </summary>
        /// <param name="param"></param>
        public override void SetParamInvoked(object param)
        {
        }

        /// <summary>
        /// Задание параметра "Порог чувствительности"
        /// </summary>
        /// <param name="pr"></param>
        public void SetProgress(int pr)
        {
        }

        public SGK_1024PluginForm()
        {
            // All control fields are null until this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Нажали кнопку "Установка параметров"
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void PrmSet_button_Click(object a, EventArgs b)
        {
            // Passes this form so the parameter dialog can reach its public members.
            OutForm.GetInstance().NewPluginForm(new SGK_1024PrmSetForm(this));
        }

        /// <summary>
        /// Установка статуса выполнения команды
        /// </summary>
        /// <param name="status"> 
        /// 0 - не установлен 
        /// 1 - успешно 
        /// 2 - ошибка
        /// </param>
        public void SetAnswerStatus(int status)
        {
            /*********************************************************************/
            /*  Устанавливает статус выполнения последней команды на панели "Команда"
            /*
            /*  status   0-не установлен 1-успешно 2-ошибка
            /*********************************************************************/
            Cmd_answer_status.MethodInvoker(new VoidInt(ApplyAnswerStatus), status);
        }

        /// <summary>
        /// Обработка изменений в режиме опроса уровнемера
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void OnPrmSet(object a, SpecPrmSetEventArgs b)
        {
            // A null instance would throw on the InterfaceType read, and any other form type fails
            // the cast; only interface types 0 and 1 update the label.
            if (((SGK_1024TblForm)SpecTblForm.GetInstance()).InterfaceType == 1 ||
                ((SGK_1024TblForm)SpecTblForm.GetInstance()).InterfaceType == 0)
            {
                // Example: from == 0 gives a ControlLight background, any other value gives White,
                // and the label shows pmt_name.
                PrmSetLbl.MethodInvoker(() => 
                {
                    PrmSetLbl.BackColor = Color.FromKnownColor(
                    (b.from == 0) ? KnownColor.ControlLight : KnownColor.White);
                    PrmSetLbl.Text = b.pmt_name;
                });
            }
        }

        /// <summary>
        /// Values outside 0..2 match no case and leave the label unchanged; case 0 replaces the
        /// designer text "Not set" with the Russian equivalent.
        /// </summary>
        private void ApplyAnswerStatus(int a)
        {
            switch (a)
            {//0-не установлен 1-успешно 2- ошибка
                case 0:
                    Cmd_answer_status.BackColor = SystemColors.ControlLight;
                    Cmd_answer_status.ForeColor = Color.Black;
                    Cmd_answer_status.Text = "Не установлен";
                    break;
                case 1:
                    Cmd_answer_status.BackColor = Color.Green;
                    Cmd_answer_status.ForeColor = Color.White;
                    Cmd_answer_status.Text = "Успешно";
                    break;
                case 2:
                    Cmd_answer_status.BackColor = Color.Red;
                    Cmd_answer_status.ForeColor = Color.Yellow;
                    Cmd_answer_status.Text = "Ошибка";
                    break;
            }
        }

        /// <summary>
        /// Освобождение ресурсов плагин формы
        /// </summary>
        /// <param name="disposing">Состояние показывающее нужно или нет освобождать управляемые ресурсы</param>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the container when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the form and group boxes while controls are placed, and
        /// BeginInit/EndInit let the numeric box take Minimum, Maximum and Value as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.Cmd_answer_status = new System.Windows.Forms.Label();
            this.private_GrSoft = new ZedGraph.ZedGraphCursorControl();
            this.ReceiveStatus = new SpecReceiveStatusControl();
            this.PrmSet_button = new System.Windows.Forms.Button();
            this.Cmd_label = new System.Windows.Forms.Label();
            this.AccTime_specComand = new SpecComand();
            this.StreamSoft_graph = new ZedGraph.ZedGraphCursorControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Fz_value = new Brideno.Controls.ValueItemControl();
            this.Zh_value = new Brideno.Controls.ValueItemControl();
            this.Th_value = new Brideno.Controls.ValueItemControl();
            this.Is_value = new Brideno.Controls.ValueItemControl();
            this.Zm_value = new Brideno.Controls.ValueItemControl();
            this.SrvSw_button = new System.Windows.Forms.Button();
            this.LowLvl_button = new System.Windows.Forms.Button();
            this.Usil_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupSldSrv = new System.Windows.Forms.GroupBox();
            this.PrmSetLbl = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.T_label = new System.Windows.Forms.Label();
            this.U_label = new System.Windows.Forms.Label();
            this.C_label = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Usil_numericUpDown)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Command :";
            // 
            // Cmd_answer_status
            // 
            this.Cmd_answer_status.BackColor = System.Drawing.Color.Gainsboro;
            this.Cmd_answer_status.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Cmd_answer_status.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold);
            this.Cmd_answer_status.Location = new System.Drawing.Point(137, 40);
            this.Cmd_answer_status.Name = "Cmd_answer_status";
            this.Cmd_answer_status.Size = new System.Drawing.Size(151, 23);
            this.Cmd_answer_status.TabIndex = 6;
            this.Cmd_answer_status.Text = "Not set";
            this.Cmd_answer_status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // private_GrSoft
            // 
            this.private_GrSoft.IsAntiAlias = true;
            this.private_GrSoft.Location = new System.Drawing.Point(6, 12);
            this.private_GrSoft.Name = "private_GrSoft";
            this.private_GrSoft.ScrollGrace = 0D;
            this.private_GrSoft.ScrollMaxX = 0D;
            this.private_GrSoft.ScrollMaxY = 0D;
            this.private_GrSoft.ScrollMaxY2 = 0D;
            this.private_GrSoft.ScrollMinX = 0D;
            this.private_GrSoft.ScrollMinY = 0D;
            this.private_GrSoft.ScrollMinY2 = 0D;
            this.private_GrSoft.Size = new System.Drawing.Size(400, 181);
            this.private_GrSoft.TabIndex = 15;
            // 
            // ReceiveStatus
            // 
            this.ReceiveStatus.Location = new System.Drawing.Point(298, 67);
            this.ReceiveStatus.MaximumSize = new System.Drawing.Size(182, 67);
            this.ReceiveStatus.MinimumSize = new System.Drawing.Size(182, 67);
            this.ReceiveStatus.Name = "ReceiveStatus";
            this.ReceiveStatus.Size = new System.Drawing.Size(182, 67);
            this.ReceiveStatus.TabIndex = 16;
            // 
            // PrmSet_button
            // 
            this.PrmSet_button.Location = new System.Drawing.Point(15, 20);
            this.PrmSet_button.Name = "PrmSet_button";
            this.PrmSet_button.Size = new System.Drawing.Size(273, 31);
            this.PrmSet_button.TabIndex = 18;
            this.PrmSet_button.Text = "Installation of parameters";
            this.PrmSet_button.UseVisualStyleBackColor = true;
            this.PrmSet_button.Click += new System.EventHandler(this.PrmSet_button_Click);
            // 
            // Cmd_label
            // 
            this.Cmd_label.BackColor = System.Drawing.Color.Gainsboro;
            this.Cmd_label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Cmd_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold);
            this.Cmd_label.Location = new System.Drawing.Point(15, 40);
            this.Cmd_label.Name = "Cmd_label";
            this.Cmd_label.Size = new System.Drawing.Size(116, 23);
            this.Cmd_label.TabIndex = 19;
            this.Cmd_label.Text = "Not set";
            this.Cmd_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AccTime_specComand
            // 
            this.AccTime_specComand.Location = new System.Drawing.Point(15, 118);
            this.AccTime_specComand.Name = "AccTime_specComand";
            this.AccTime_specComand.Size = new System.Drawing.Size(273, 31);
            this.AccTime_specComand.TabIndex = 20;
            // 
            // StreamSoft_graph
            // 
            this.StreamSoft_graph.IsAntiAlias = true;
            this.StreamSoft_graph.Location = new System.Drawing.Point(6, 12);
            this.StreamSoft_graph.Name = "StreamSoft_graph";
            this.StreamSoft_graph.ScrollGrace = 0D;
            this.StreamSoft_graph.ScrollMaxX = 0D;
            this.StreamSoft_graph.ScrollMaxY = 0D;
            this.StreamSoft_graph.ScrollMaxY2 = 0D;
            this.StreamSoft_graph.ScrollMinX = 0D;
            this.StreamSoft_graph.ScrollMinY = 0D;
            this.StreamSoft_graph.ScrollMinY2 = 0D;
            this.StreamSoft_graph.Size = new System.Drawing.Size(400, 172);
            this.StreamSoft_graph.TabIndex = 24;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Fz_value);
            this.groupBox1.Controls.Add(this.Zh_value);
            this.groupBox1.Controls.Add(this.Th_value);
            this.groupBox1.Controls.Add(this.Is_value);
            this.groupBox1.Controls.Add(this.Zm_value);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(179, 199);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Feebacks";
            // 
            // Fz_value
            // 
            this.Fz_value.BackColor = System.Drawing.SystemColors.Control;
            this.Fz_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Fz_value.ItemName = "Fz";
            this.Fz_value.Location = new System.Drawing.Point(6, 131);
            this.Fz_value.Margin = new System.Windows.Forms.Padding(5);
            this.Fz_value.Name = "Fz_value";
            this.Fz_value.Size = new System.Drawing.Size(173, 30);
            this.Fz_value.TabIndex = 27;
            // 
            // Zh_value
            // 
            this.Zh_value.BackColor = System.Drawing.SystemColors.Control;
            this.Zh_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Zh_value.ItemName = "Zh";
            this.Zh_value.Location = new System.Drawing.Point(6, 53);
            this.Zh_value.Margin = new System.Windows.Forms.Padding(5);
            this.Zh_value.Name = "Zh_value";
            this.Zh_value.Size = new System.Drawing.Size(173, 30);
            this.Zh_value.TabIndex = 26;
            // 
            // Th_value
            // 
            this.Th_value.BackColor = System.Drawing.SystemColors.Control;
            this.Th_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Th_value.ItemName = "Th";
            this.Th_value.Location = new System.Drawing.Point(6, 96);
            this.Th_value.Margin = new System.Windows.Forms.Padding(5);
            this.Th_value.Name = "Th_value";
            this.Th_value.Size = new System.Drawing.Size(173, 30);
            this.Th_value.TabIndex = 26;
            // 
            // Is_value
            // 
            this.Is_value.BackColor = System.Drawing.SystemColors.Control;
            this.Is_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Is_value.ItemName = "Is";
            this.Is_value.Location = new System.Drawing.Point(6, 166);
            this.Is_value.Margin = new System.Windows.Forms.Padding(5);
            this.Is_value.Name = "Is_value";
            this.Is_value.Size = new System.Drawing.Size(173, 30);
            this.Is_value.TabIndex = 27;
            // 
            // Zm_value
            // 
            this.Zm_value.BackColor = System.Drawing.SystemColors.Control;
            this.Zm_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Zm_value.ItemName = "Zm";
            this.Zm_value.Location = new System.Drawing.Point(6, 19);
            this.Zm_value.Margin = new System.Windows.Forms.Padding(5);
            this.Zm_value.Name = "Zm_value";
            this.Zm_value.Size = new System.Drawing.Size(173, 30);
            this.Zm_value.TabIndex = 26;
            // 
            // SrvSw_button
            // 
            this.SrvSw_button.Location = new System.Drawing.Point(15, 192);
            this.SrvSw_button.Name = "SrvSw_button";
            this.SrvSw_button.Size = new System.Drawing.Size(273, 31);
            this.SrvSw_button.TabIndex = 29;
            this.SrvSw_button.Text = "Mirror cleaning is disabled";
            this.SrvSw_button.UseVisualStyleBackColor = true;
            this.SrvSw_button.Visible = false;
            // 
            // LowLvl_button
            // 
            this.LowLvl_button.Location = new System.Drawing.Point(15, 229);
            this.LowLvl_button.Name = "LowLvl_button";
            this.LowLvl_button.Size = new System.Drawing.Size(273, 31);
            this.LowLvl_button.TabIndex = 31;
            this.LowLvl_button.Text = "Sensitivity threshold";
            this.LowLvl_button.UseVisualStyleBackColor = true;
            this.LowLvl_button.Click += new System.EventHandler(this.LowLvl_button_Click);
            // 
            // Usil_numericUpDown
            // 
            this.Usil_numericUpDown.Location = new System.Drawing.Point(226, 232);
            this.Usil_numericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.Usil_numericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Usil_numericUpDown.Name = "Usil_numericUpDown";
            this.Usil_numericUpDown.Size = new System.Drawing.Size(62, 26);
            this.Usil_numericUpDown.TabIndex = 32;
            this.Usil_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // groupSldSrv
            // 
            this.groupSldSrv.Location = new System.Drawing.Point(6, 9);
            this.groupSldSrv.Name = "groupSldSrv";
            this.groupSldSrv.Size = new System.Drawing.Size(282, 179);
            this.groupSldSrv.TabIndex = 33;
            this.groupSldSrv.TabStop = false;
            this.groupSldSrv.Text = "Slide server";
            // 
            // PrmSetLbl
            // 
            this.PrmSetLbl.BackColor = System.Drawing.SystemColors.ControlLight;
            this.PrmSetLbl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PrmSetLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold);
            this.PrmSetLbl.Location = new System.Drawing.Point(15, 1);
            this.PrmSetLbl.Name = "PrmSetLbl";
            this.PrmSetLbl.Size = new System.Drawing.Size(273, 20);
            this.PrmSetLbl.TabIndex = 34;
            this.PrmSetLbl.Text = "No installation";
            this.PrmSetLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.T_label);
            this.groupBox4.Controls.Add(this.U_label);
            this.groupBox4.Controls.Add(this.C_label);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox4.Location = new System.Drawing.Point(6, 14);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(279, 51);
            this.groupBox4.TabIndex = 33;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Settings";
            // 
            // T_label
            // 
            this.T_label.BackColor = System.Drawing.SystemColors.Control;
            this.T_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.T_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.T_label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.T_label.Location = new System.Drawing.Point(54, 20);
            this.T_label.Margin = new System.Windows.Forms.Padding(0);
            this.T_label.Name = "T_label";
            this.T_label.Size = new System.Drawing.Size(55, 23);
            this.T_label.TabIndex = 28;
            this.T_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // U_label
            // 
            this.U_label.BackColor = System.Drawing.SystemColors.Control;
            this.U_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.U_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.U_label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.U_label.Location = new System.Drawing.Point(180, 20);
            this.U_label.Margin = new System.Windows.Forms.Padding(0);
            this.U_label.Name = "U_label";
            this.U_label.Size = new System.Drawing.Size(55, 23);
            this.U_label.TabIndex = 30;
            this.U_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // C_label
            // 
            this.C_label.BackColor = System.Drawing.SystemColors.Control;
            this.C_label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.C_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.C_label.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.C_label.Location = new System.Drawing.Point(117, 20);
            this.C_label.Margin = new System.Windows.Forms.Padding(0);
            this.C_label.Name = "C_label";
            this.C_label.Size = new System.Drawing.Size(55, 23);
            this.C_label.TabIndex = 28;
            this.C_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SGK_1024PluginForm
            // 
            this.ClientSize = new System.Drawing.Size(493, 272);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Cmd_answer_status);
            this.Controls.Add(this.private_GrSoft);
            this.Controls.Add(this.ReceiveStatus);
            this.Controls.Add(this.PrmSet_button);
            this.Controls.Add(this.Cmd_label);
            this.Controls.Add(this.AccTime_specComand);
            this.Controls.Add(this.StreamSoft_graph);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupSldSrv);
            this.Controls.Add(this.LowLvl_button);
            this.Controls.Add(this.SrvSw_button);
            this.Controls.Add(this.PrmSetLbl);
            this.Controls.Add(this.Usil_numericUpDown);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "SGK_1024PluginForm";
            this.Text = "SGK-1024-Form";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Usil_numericUpDown)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Нажали кнопку "Slide-server switch on"
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void SrvSw_button_Click(object a, EventArgs b)
        {
            // Works only with server index 0; if there is none the click does nothing.
            Srv tmp = AnalyzerTaskManager.GetMngr().SldSrv.GetSrv(0);
            if (tmp == null) return;
            // Flips Connected each click.
            if (tmp.Connected == true) tmp.Connected = false;
            else tmp.Connected = true;
        }

        /// <summary>
        /// Нажали кнопку "Установить чувствительность" 
        /// для изменения величины порога чувствительности
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void LowLvl_button_Click(object a, EventArgs b)
        {
            // The decimal is truncated to int; the 10..10000 range always fits.
            AnalyzerTaskManager.GetMngr().InvokeChangeProgress((int)Usil_numericUpDown.Value);
        }

        /// <summary>
        /// Returns 1 when no table form exists or its station number is 0, 1 or 11 and above;
        /// otherwise 0, for example station 5 or -1 gives 0.
        /// </summary>
        private int StationMode
        {
            get
            {
                SpecTblForm form = (SpecTblForm.GetInstance());
                if (form == null) return 1;
                int s = form.StationNumber;
                if (s == 0 || s == 1 || s >= 11) return 1;
                return 0;
            }
        }
    }
}
