namespace ZendaRo.KSP_GK
{
    partial class UploadForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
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

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.DateRow = new System.Windows.Forms.ComboBox();
            this.DateCol = new System.Windows.Forms.ComboBox();
            this.DateOutCB = new System.Windows.Forms.CheckBox();
            this.SourceRow = new System.Windows.Forms.ComboBox();
            this.SourceCol = new System.Windows.Forms.ComboBox();
            this.ToolRow = new System.Windows.Forms.ComboBox();
            this.ToolCol = new System.Windows.Forms.ComboBox();
            this.OperatorRow = new System.Windows.Forms.ComboBox();
            this.OperatorCol = new System.Windows.Forms.ComboBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.SourceOutCB = new System.Windows.Forms.CheckBox();
            this.ToolOutCB = new System.Windows.Forms.CheckBox();
            this.OperatorOutCB = new System.Windows.Forms.CheckBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.PatternPage = new System.Windows.Forms.ComboBox();
            this.PorogDiffCell = new System.Windows.Forms.Label();
            this.PorogIntCell = new System.Windows.Forms.Label();
            this.PorogCell = new System.Windows.Forms.Label();
            this.CountsCell = new System.Windows.Forms.Label();
            this.VoltageCell = new System.Windows.Forms.Label();
            this.PorogDiffRowCOMB = new System.Windows.Forms.ComboBox();
            this.PorogIntRowCOMB = new System.Windows.Forms.ComboBox();
            this.PorogRowCOMB = new System.Windows.Forms.ComboBox();
            this.CountsRowCOMB = new System.Windows.Forms.ComboBox();
            this.VoltageRowCOMB = new System.Windows.Forms.ComboBox();
            this.PorogDiffColCOMB = new System.Windows.Forms.ComboBox();
            this.PorogIntColCOMB = new System.Windows.Forms.ComboBox();
            this.PorogColCOMB = new System.Windows.Forms.ComboBox();
            this.CountsColCOMB = new System.Windows.Forms.ComboBox();
            this.PorogDiffByColCB = new System.Windows.Forms.CheckBox();
            this.PorogIntByColCB = new System.Windows.Forms.CheckBox();
            this.PorogDiffByRowCB = new System.Windows.Forms.CheckBox();
            this.PorogIntByRowCB = new System.Windows.Forms.CheckBox();
            this.PorogByColCB = new System.Windows.Forms.CheckBox();
            this.PorogByRowCB = new System.Windows.Forms.CheckBox();
            this.CountsByRowCB = new System.Windows.Forms.CheckBox();
            this.VoltageByRowCB = new System.Windows.Forms.CheckBox();
            this.VoltageByColCB = new System.Windows.Forms.CheckBox();
            this.CountsByColCB = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.PorogDiffCB = new System.Windows.Forms.CheckBox();
            this.PorogIntCB = new System.Windows.Forms.CheckBox();
            this.PorogCB = new System.Windows.Forms.CheckBox();
            this.CountsOutCB = new System.Windows.Forms.CheckBox();
            this.VoltageOutCB = new System.Windows.Forms.CheckBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.PatternTB = new System.Windows.Forms.TextBox();
            this.OpenPatternBtn = new System.Windows.Forms.Button();
            this.CheckPatternCB = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.HV_RatioNI = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.Porog_SumNI = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.HV_SumNI = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Porog_CountNI = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.Porog_StartNI = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.HV_CountNI = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.HV_StartNI = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.PorogGraph = new Spectr.Graphs.GraphControl();
            this.HiVoltageGraph = new Spectr.Graphs.GraphControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.VoltageColCOMB = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HV_RatioNI)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_SumNI)).BeginInit();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HV_SumNI)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_CountNI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_StartNI)).BeginInit();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HV_CountNI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HV_StartNI)).BeginInit();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 15;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11004F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.550501F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.550501F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.554971F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.55497F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.559461F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.55946F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.11005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.559954F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 5.559954F));
            this.tableLayoutPanel1.Controls.Add(this.DateRow, 13, 17);
            this.tableLayoutPanel1.Controls.Add(this.DateCol, 12, 17);
            this.tableLayoutPanel1.Controls.Add(this.DateOutCB, 11, 17);
            this.tableLayoutPanel1.Controls.Add(this.SourceRow, 13, 16);
            this.tableLayoutPanel1.Controls.Add(this.SourceCol, 12, 16);
            this.tableLayoutPanel1.Controls.Add(this.ToolRow, 13, 14);
            this.tableLayoutPanel1.Controls.Add(this.ToolCol, 12, 14);
            this.tableLayoutPanel1.Controls.Add(this.OperatorRow, 13, 13);
            this.tableLayoutPanel1.Controls.Add(this.OperatorCol, 12, 13);
            this.tableLayoutPanel1.Controls.Add(this.panel11, 9, 12);
            this.tableLayoutPanel1.Controls.Add(this.SourceOutCB, 11, 16);
            this.tableLayoutPanel1.Controls.Add(this.ToolOutCB, 11, 14);
            this.tableLayoutPanel1.Controls.Add(this.OperatorOutCB, 11, 13);
            this.tableLayoutPanel1.Controls.Add(this.label21, 13, 12);
            this.tableLayoutPanel1.Controls.Add(this.label20, 12, 12);
            this.tableLayoutPanel1.Controls.Add(this.label19, 11, 11);
            this.tableLayoutPanel1.Controls.Add(this.PatternPage, 12, 11);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffCell, 8, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntCell, 8, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogCell, 8, 16);
            this.tableLayoutPanel1.Controls.Add(this.CountsCell, 8, 14);
            this.tableLayoutPanel1.Controls.Add(this.VoltageCell, 8, 13);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffRowCOMB, 6, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntRowCOMB, 6, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogRowCOMB, 6, 16);
            this.tableLayoutPanel1.Controls.Add(this.CountsRowCOMB, 6, 14);
            this.tableLayoutPanel1.Controls.Add(this.VoltageRowCOMB, 6, 13);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffColCOMB, 4, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntColCOMB, 4, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogColCOMB, 4, 16);
            this.tableLayoutPanel1.Controls.Add(this.CountsColCOMB, 4, 14);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffByColCB, 2, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntByColCB, 2, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffByRowCB, 1, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntByRowCB, 1, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogByColCB, 2, 16);
            this.tableLayoutPanel1.Controls.Add(this.PorogByRowCB, 1, 16);
            this.tableLayoutPanel1.Controls.Add(this.CountsByRowCB, 1, 14);
            this.tableLayoutPanel1.Controls.Add(this.VoltageByRowCB, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.VoltageByColCB, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.CountsByColCB, 2, 14);
            this.tableLayoutPanel1.Controls.Add(this.label18, 8, 12);
            this.tableLayoutPanel1.Controls.Add(this.label17, 2, 12);
            this.tableLayoutPanel1.Controls.Add(this.label16, 6, 12);
            this.tableLayoutPanel1.Controls.Add(this.label15, 4, 12);
            this.tableLayoutPanel1.Controls.Add(this.label14, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.label13, 0, 12);
            this.tableLayoutPanel1.Controls.Add(this.panel9, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this.PorogDiffCB, 0, 18);
            this.tableLayoutPanel1.Controls.Add(this.PorogIntCB, 0, 17);
            this.tableLayoutPanel1.Controls.Add(this.PorogCB, 0, 16);
            this.tableLayoutPanel1.Controls.Add(this.CountsOutCB, 0, 14);
            this.tableLayoutPanel1.Controls.Add(this.VoltageOutCB, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.panel8, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 7, 8);
            this.tableLayoutPanel1.Controls.Add(this.panel6, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.panel10, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 7, 7);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.label11, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label10, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel7, 0, 20);
            this.tableLayoutPanel1.Controls.Add(this.PorogGraph, 7, 1);
            this.tableLayoutPanel1.Controls.Add(this.HiVoltageGraph, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 19);
            this.tableLayoutPanel1.Controls.Add(this.VoltageColCOMB, 4, 13);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 21;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.181572F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.30307F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1414, 885);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // DateRow
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.DateRow, 2);
            this.DateRow.FormattingEnabled = true;
            this.DateRow.Location = new System.Drawing.Point(1260, 742);
            this.DateRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.DateRow.Name = "DateRow";
            this.DateRow.Size = new System.Drawing.Size(145, 28);
            this.DateRow.TabIndex = 113;
            // 
            // DateCol
            // 
            this.DateCol.FormattingEnabled = true;
            this.DateCol.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.DateCol.Location = new System.Drawing.Point(1104, 742);
            this.DateCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.DateCol.Name = "DateCol";
            this.DateCol.Size = new System.Drawing.Size(145, 28);
            this.DateCol.TabIndex = 112;
            // 
            // DateOutCB
            // 
            this.DateOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DateOutCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DateOutCB.Location = new System.Drawing.Point(948, 742);
            this.DateOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.DateOutCB.Name = "DateOutCB";
            this.DateOutCB.Size = new System.Drawing.Size(148, 28);
            this.DateOutCB.TabIndex = 111;
            this.DateOutCB.Text = "Дата";
            this.DateOutCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SourceRow
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.SourceRow, 2);
            this.SourceRow.FormattingEnabled = true;
            this.SourceRow.Location = new System.Drawing.Point(1260, 704);
            this.SourceRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SourceRow.Name = "SourceRow";
            this.SourceRow.Size = new System.Drawing.Size(145, 28);
            this.SourceRow.TabIndex = 110;
            // 
            // SourceCol
            // 
            this.SourceCol.FormattingEnabled = true;
            this.SourceCol.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.SourceCol.Location = new System.Drawing.Point(1104, 704);
            this.SourceCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SourceCol.Name = "SourceCol";
            this.SourceCol.Size = new System.Drawing.Size(145, 28);
            this.SourceCol.TabIndex = 109;
            // 
            // ToolRow
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.ToolRow, 2);
            this.ToolRow.FormattingEnabled = true;
            this.ToolRow.Location = new System.Drawing.Point(1260, 661);
            this.ToolRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ToolRow.Name = "ToolRow";
            this.ToolRow.Size = new System.Drawing.Size(145, 28);
            this.ToolRow.TabIndex = 108;
            // 
            // ToolCol
            // 
            this.ToolCol.FormattingEnabled = true;
            this.ToolCol.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.ToolCol.Location = new System.Drawing.Point(1104, 661);
            this.ToolCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ToolCol.Name = "ToolCol";
            this.ToolCol.Size = new System.Drawing.Size(145, 28);
            this.ToolCol.TabIndex = 107;
            // 
            // OperatorRow
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.OperatorRow, 2);
            this.OperatorRow.FormattingEnabled = true;
            this.OperatorRow.Location = new System.Drawing.Point(1260, 623);
            this.OperatorRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OperatorRow.Name = "OperatorRow";
            this.OperatorRow.Size = new System.Drawing.Size(145, 28);
            this.OperatorRow.TabIndex = 106;
            // 
            // OperatorCol
            // 
            this.OperatorCol.FormattingEnabled = true;
            this.OperatorCol.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.OperatorCol.Location = new System.Drawing.Point(1104, 623);
            this.OperatorCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OperatorCol.Name = "OperatorCol";
            this.OperatorCol.Size = new System.Drawing.Size(145, 28);
            this.OperatorCol.TabIndex = 105;
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(944, 585);
            this.panel11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel11.Name = "panel11";
            this.tableLayoutPanel1.SetRowSpan(this.panel11, 7);
            this.panel11.Size = new System.Drawing.Size(1, 223);
            this.panel11.TabIndex = 104;
            // 
            // SourceOutCB
            // 
            this.SourceOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SourceOutCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SourceOutCB.Location = new System.Drawing.Point(948, 704);
            this.SourceOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SourceOutCB.Name = "SourceOutCB";
            this.SourceOutCB.Size = new System.Drawing.Size(148, 28);
            this.SourceOutCB.TabIndex = 103;
            this.SourceOutCB.Text = "Источник";
            this.SourceOutCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ToolOutCB
            // 
            this.ToolOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ToolOutCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ToolOutCB.Location = new System.Drawing.Point(948, 661);
            this.ToolOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ToolOutCB.Name = "ToolOutCB";
            this.ToolOutCB.Size = new System.Drawing.Size(148, 28);
            this.ToolOutCB.TabIndex = 102;
            this.ToolOutCB.Text = "Прибор";
            this.ToolOutCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OperatorOutCB
            // 
            this.OperatorOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OperatorOutCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.OperatorOutCB.Location = new System.Drawing.Point(948, 623);
            this.OperatorOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OperatorOutCB.Name = "OperatorOutCB";
            this.OperatorOutCB.Size = new System.Drawing.Size(148, 28);
            this.OperatorOutCB.TabIndex = 101;
            this.OperatorOutCB.Text = "Оператор";
            this.OperatorOutCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label21
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label21, 2);
            this.label21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label21.Location = new System.Drawing.Point(1260, 585);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(150, 28);
            this.label21.TabIndex = 100;
            this.label21.Text = "Строка";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label20
            // 
            this.label20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label20.Location = new System.Drawing.Point(1104, 585);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(148, 28);
            this.label20.TabIndex = 99;
            this.label20.Text = "Cтолбец";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label19
            // 
            this.label19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label19.Location = new System.Drawing.Point(948, 547);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(148, 28);
            this.label19.TabIndex = 98;
            this.label19.Text = "Страница";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PatternPage
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PatternPage, 3);
            this.PatternPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PatternPage.FormattingEnabled = true;
            this.PatternPage.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PatternPage.Location = new System.Drawing.Point(1104, 547);
            this.PatternPage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PatternPage.Name = "PatternPage";
            this.PatternPage.Size = new System.Drawing.Size(306, 28);
            this.PatternPage.TabIndex = 97;
            // 
            // PorogDiffCell
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogDiffCell, 2);
            this.PorogDiffCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogDiffCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PorogDiffCell.Location = new System.Drawing.Point(788, 780);
            this.PorogDiffCell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffCell.Name = "PorogDiffCell";
            this.PorogDiffCell.Size = new System.Drawing.Size(148, 28);
            this.PorogDiffCell.TabIndex = 96;
            this.PorogDiffCell.Text = "адр";
            this.PorogDiffCell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PorogIntCell
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogIntCell, 2);
            this.PorogIntCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogIntCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PorogIntCell.Location = new System.Drawing.Point(788, 742);
            this.PorogIntCell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntCell.Name = "PorogIntCell";
            this.PorogIntCell.Size = new System.Drawing.Size(148, 28);
            this.PorogIntCell.TabIndex = 95;
            this.PorogIntCell.Text = "адр";
            this.PorogIntCell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PorogCell
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogCell, 2);
            this.PorogCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PorogCell.Location = new System.Drawing.Point(788, 704);
            this.PorogCell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogCell.Name = "PorogCell";
            this.PorogCell.Size = new System.Drawing.Size(148, 28);
            this.PorogCell.TabIndex = 94;
            this.PorogCell.Text = "адр";
            this.PorogCell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CountsCell
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CountsCell, 2);
            this.CountsCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CountsCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CountsCell.Location = new System.Drawing.Point(788, 661);
            this.CountsCell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsCell.Name = "CountsCell";
            this.CountsCell.Size = new System.Drawing.Size(148, 28);
            this.CountsCell.TabIndex = 93;
            this.CountsCell.Text = "адр";
            this.CountsCell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // VoltageCell
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.VoltageCell, 2);
            this.VoltageCell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VoltageCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.VoltageCell.Location = new System.Drawing.Point(788, 623);
            this.VoltageCell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageCell.Name = "VoltageCell";
            this.VoltageCell.Size = new System.Drawing.Size(148, 28);
            this.VoltageCell.TabIndex = 92;
            this.VoltageCell.Text = "адр";
            this.VoltageCell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PorogDiffRowCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogDiffRowCOMB, 2);
            this.PorogDiffRowCOMB.FormattingEnabled = true;
            this.PorogDiffRowCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogDiffRowCOMB.Location = new System.Drawing.Point(632, 780);
            this.PorogDiffRowCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffRowCOMB.Name = "PorogDiffRowCOMB";
            this.PorogDiffRowCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogDiffRowCOMB.TabIndex = 91;
            this.PorogDiffRowCOMB.SelectedValueChanged += new System.EventHandler(this.PorogDiffRowCOMB_SelectedValueChanged);
            // 
            // PorogIntRowCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogIntRowCOMB, 2);
            this.PorogIntRowCOMB.FormattingEnabled = true;
            this.PorogIntRowCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogIntRowCOMB.Location = new System.Drawing.Point(632, 742);
            this.PorogIntRowCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntRowCOMB.Name = "PorogIntRowCOMB";
            this.PorogIntRowCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogIntRowCOMB.TabIndex = 90;
            this.PorogIntRowCOMB.SelectedValueChanged += new System.EventHandler(this.PorogIntRowCOMB_SelectedValueChanged);
            // 
            // PorogRowCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogRowCOMB, 2);
            this.PorogRowCOMB.FormattingEnabled = true;
            this.PorogRowCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogRowCOMB.Location = new System.Drawing.Point(632, 704);
            this.PorogRowCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogRowCOMB.Name = "PorogRowCOMB";
            this.PorogRowCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogRowCOMB.TabIndex = 89;
            this.PorogRowCOMB.SelectedValueChanged += new System.EventHandler(this.PorogColCOMB_SelectedValueChanged);
            // 
            // CountsRowCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CountsRowCOMB, 2);
            this.CountsRowCOMB.FormattingEnabled = true;
            this.CountsRowCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.CountsRowCOMB.Location = new System.Drawing.Point(632, 661);
            this.CountsRowCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsRowCOMB.Name = "CountsRowCOMB";
            this.CountsRowCOMB.Size = new System.Drawing.Size(145, 28);
            this.CountsRowCOMB.TabIndex = 88;
            this.CountsRowCOMB.SelectedValueChanged += new System.EventHandler(this.CountsRowCOMB_SelectedValueChanged);
            // 
            // VoltageRowCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.VoltageRowCOMB, 2);
            this.VoltageRowCOMB.FormattingEnabled = true;
            this.VoltageRowCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.VoltageRowCOMB.Location = new System.Drawing.Point(632, 623);
            this.VoltageRowCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageRowCOMB.Name = "VoltageRowCOMB";
            this.VoltageRowCOMB.Size = new System.Drawing.Size(145, 28);
            this.VoltageRowCOMB.TabIndex = 87;
            this.VoltageRowCOMB.SelectedValueChanged += new System.EventHandler(this.VoltageRowCOMB_SelectedValueChanged);
            // 
            // PorogDiffColCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogDiffColCOMB, 2);
            this.PorogDiffColCOMB.FormattingEnabled = true;
            this.PorogDiffColCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogDiffColCOMB.Location = new System.Drawing.Point(476, 780);
            this.PorogDiffColCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffColCOMB.Name = "PorogDiffColCOMB";
            this.PorogDiffColCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogDiffColCOMB.TabIndex = 86;
            this.PorogDiffColCOMB.SelectedValueChanged += new System.EventHandler(this.PorogDiffRowCOMB_SelectedValueChanged);
            // 
            // PorogIntColCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogIntColCOMB, 2);
            this.PorogIntColCOMB.FormattingEnabled = true;
            this.PorogIntColCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogIntColCOMB.Location = new System.Drawing.Point(476, 742);
            this.PorogIntColCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntColCOMB.Name = "PorogIntColCOMB";
            this.PorogIntColCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogIntColCOMB.TabIndex = 85;
            this.PorogIntColCOMB.SelectedValueChanged += new System.EventHandler(this.PorogIntRowCOMB_SelectedValueChanged);
            // 
            // PorogColCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.PorogColCOMB, 2);
            this.PorogColCOMB.FormattingEnabled = true;
            this.PorogColCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.PorogColCOMB.Location = new System.Drawing.Point(476, 704);
            this.PorogColCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogColCOMB.Name = "PorogColCOMB";
            this.PorogColCOMB.Size = new System.Drawing.Size(145, 28);
            this.PorogColCOMB.TabIndex = 84;
            this.PorogColCOMB.SelectedValueChanged += new System.EventHandler(this.PorogColCOMB_SelectedValueChanged);
            // 
            // CountsColCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CountsColCOMB, 2);
            this.CountsColCOMB.FormattingEnabled = true;
            this.CountsColCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.CountsColCOMB.Location = new System.Drawing.Point(476, 661);
            this.CountsColCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsColCOMB.Name = "CountsColCOMB";
            this.CountsColCOMB.Size = new System.Drawing.Size(145, 28);
            this.CountsColCOMB.TabIndex = 83;
            this.CountsColCOMB.SelectedValueChanged += new System.EventHandler(this.CountsRowCOMB_SelectedValueChanged);
            // 
            // PorogDiffByColCB
            // 
            this.PorogDiffByColCB.AutoSize = true;
            this.PorogDiffByColCB.Checked = true;
            this.PorogDiffByColCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogDiffByColCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogDiffByColCB.Location = new System.Drawing.Point(442, 780);
            this.PorogDiffByColCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffByColCB.Name = "PorogDiffByColCB";
            this.PorogDiffByColCB.Size = new System.Drawing.Size(22, 28);
            this.PorogDiffByColCB.TabIndex = 81;
            this.PorogDiffByColCB.UseVisualStyleBackColor = true;
            this.PorogDiffByColCB.Click += new System.EventHandler(this.PorogDiffByColCB_Click);
            // 
            // PorogIntByColCB
            // 
            this.PorogIntByColCB.AutoSize = true;
            this.PorogIntByColCB.Checked = true;
            this.PorogIntByColCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogIntByColCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogIntByColCB.Location = new System.Drawing.Point(442, 742);
            this.PorogIntByColCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntByColCB.Name = "PorogIntByColCB";
            this.PorogIntByColCB.Size = new System.Drawing.Size(22, 28);
            this.PorogIntByColCB.TabIndex = 80;
            this.PorogIntByColCB.UseVisualStyleBackColor = true;
            this.PorogIntByColCB.Click += new System.EventHandler(this.PorogIntByColCB_Click);
            // 
            // PorogDiffByRowCB
            // 
            this.PorogDiffByRowCB.AutoSize = true;
            this.PorogDiffByRowCB.Checked = true;
            this.PorogDiffByRowCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogDiffByRowCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogDiffByRowCB.Location = new System.Drawing.Point(286, 780);
            this.PorogDiffByRowCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffByRowCB.Name = "PorogDiffByRowCB";
            this.PorogDiffByRowCB.Size = new System.Drawing.Size(22, 28);
            this.PorogDiffByRowCB.TabIndex = 79;
            this.PorogDiffByRowCB.UseVisualStyleBackColor = true;
            this.PorogDiffByRowCB.Click += new System.EventHandler(this.PorogDiffByRowCB_Click);
            // 
            // PorogIntByRowCB
            // 
            this.PorogIntByRowCB.AutoSize = true;
            this.PorogIntByRowCB.Checked = true;
            this.PorogIntByRowCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogIntByRowCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogIntByRowCB.Location = new System.Drawing.Point(286, 742);
            this.PorogIntByRowCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntByRowCB.Name = "PorogIntByRowCB";
            this.PorogIntByRowCB.Size = new System.Drawing.Size(22, 28);
            this.PorogIntByRowCB.TabIndex = 78;
            this.PorogIntByRowCB.UseVisualStyleBackColor = true;
            this.PorogIntByRowCB.Click += new System.EventHandler(this.PorogIntByRowCB_Click);
            // 
            // PorogByColCB
            // 
            this.PorogByColCB.AutoSize = true;
            this.PorogByColCB.Checked = true;
            this.PorogByColCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogByColCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogByColCB.Location = new System.Drawing.Point(442, 704);
            this.PorogByColCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogByColCB.Name = "PorogByColCB";
            this.PorogByColCB.Size = new System.Drawing.Size(22, 28);
            this.PorogByColCB.TabIndex = 77;
            this.PorogByColCB.UseVisualStyleBackColor = true;
            this.PorogByColCB.Click += new System.EventHandler(this.PorogByColCB_Click);
            // 
            // PorogByRowCB
            // 
            this.PorogByRowCB.AutoSize = true;
            this.PorogByRowCB.Checked = true;
            this.PorogByRowCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogByRowCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.PorogByRowCB.Location = new System.Drawing.Point(286, 704);
            this.PorogByRowCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogByRowCB.Name = "PorogByRowCB";
            this.PorogByRowCB.Size = new System.Drawing.Size(22, 28);
            this.PorogByRowCB.TabIndex = 76;
            this.PorogByRowCB.UseVisualStyleBackColor = true;
            this.PorogByRowCB.Click += new System.EventHandler(this.PorogByRowCB_Click);
            // 
            // CountsByRowCB
            // 
            this.CountsByRowCB.AutoSize = true;
            this.CountsByRowCB.Checked = true;
            this.CountsByRowCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CountsByRowCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.CountsByRowCB.Location = new System.Drawing.Point(286, 661);
            this.CountsByRowCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsByRowCB.Name = "CountsByRowCB";
            this.CountsByRowCB.Size = new System.Drawing.Size(22, 28);
            this.CountsByRowCB.TabIndex = 75;
            this.CountsByRowCB.UseVisualStyleBackColor = true;
            this.CountsByRowCB.Click += new System.EventHandler(this.CountsByRowCB_Click);
            // 
            // VoltageByRowCB
            // 
            this.VoltageByRowCB.AutoSize = true;
            this.VoltageByRowCB.Checked = true;
            this.VoltageByRowCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.VoltageByRowCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.VoltageByRowCB.Location = new System.Drawing.Point(286, 623);
            this.VoltageByRowCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageByRowCB.Name = "VoltageByRowCB";
            this.VoltageByRowCB.Size = new System.Drawing.Size(22, 28);
            this.VoltageByRowCB.TabIndex = 74;
            this.VoltageByRowCB.UseVisualStyleBackColor = true;
            this.VoltageByRowCB.Click += new System.EventHandler(this.VoltageByRowCB_Click);
            // 
            // VoltageByColCB
            // 
            this.VoltageByColCB.AutoSize = true;
            this.VoltageByColCB.Checked = true;
            this.VoltageByColCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.VoltageByColCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.VoltageByColCB.Location = new System.Drawing.Point(442, 623);
            this.VoltageByColCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageByColCB.Name = "VoltageByColCB";
            this.VoltageByColCB.Size = new System.Drawing.Size(22, 28);
            this.VoltageByColCB.TabIndex = 73;
            this.VoltageByColCB.UseVisualStyleBackColor = true;
            this.VoltageByColCB.Click += new System.EventHandler(this.VoltageByColCB_Click);
            // 
            // CountsByColCB
            // 
            this.CountsByColCB.AutoSize = true;
            this.CountsByColCB.Checked = true;
            this.CountsByColCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CountsByColCB.Dock = System.Windows.Forms.DockStyle.Right;
            this.CountsByColCB.Location = new System.Drawing.Point(442, 661);
            this.CountsByColCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsByColCB.Name = "CountsByColCB";
            this.CountsByColCB.Size = new System.Drawing.Size(22, 28);
            this.CountsByColCB.TabIndex = 71;
            this.CountsByColCB.UseVisualStyleBackColor = true;
            this.CountsByColCB.Click += new System.EventHandler(this.CountsByColCB_Click);
            // 
            // label18
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label18, 2);
            this.label18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label18.Location = new System.Drawing.Point(788, 585);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(148, 28);
            this.label18.TabIndex = 70;
            this.label18.Text = "Ячейка";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label17.Location = new System.Drawing.Point(316, 585);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(148, 28);
            this.label17.TabIndex = 69;
            this.label17.Text = "Столбцом";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label16, 2);
            this.label16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label16.Location = new System.Drawing.Point(632, 585);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(148, 28);
            this.label16.TabIndex = 68;
            this.label16.Text = "Со строки";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.label15, 2);
            this.label15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label15.Location = new System.Drawing.Point(476, 585);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(148, 28);
            this.label15.TabIndex = 67;
            this.label15.Text = "Со столбца";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label14.Location = new System.Drawing.Point(160, 585);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(148, 28);
            this.label14.TabIndex = 66;
            this.label14.Text = "Строкой";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label13.Location = new System.Drawing.Point(4, 585);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(148, 28);
            this.label13.TabIndex = 65;
            this.label13.Text = "Данные";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanel1.SetColumnSpan(this.panel9, 10);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(4, 699);
            this.panel9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(932, 1);
            this.panel9.TabIndex = 64;
            // 
            // PorogDiffCB
            // 
            this.PorogDiffCB.Checked = true;
            this.PorogDiffCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogDiffCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogDiffCB.Location = new System.Drawing.Point(4, 780);
            this.PorogDiffCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogDiffCB.Name = "PorogDiffCB";
            this.PorogDiffCB.Size = new System.Drawing.Size(148, 28);
            this.PorogDiffCB.TabIndex = 63;
            this.PorogDiffCB.Text = "Дифференц.";
            this.PorogDiffCB.UseVisualStyleBackColor = true;
            // 
            // PorogIntCB
            // 
            this.PorogIntCB.Checked = true;
            this.PorogIntCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogIntCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogIntCB.Location = new System.Drawing.Point(4, 742);
            this.PorogIntCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogIntCB.Name = "PorogIntCB";
            this.PorogIntCB.Size = new System.Drawing.Size(148, 28);
            this.PorogIntCB.TabIndex = 62;
            this.PorogIntCB.Text = "Интеграл";
            this.PorogIntCB.UseVisualStyleBackColor = true;
            // 
            // PorogCB
            // 
            this.PorogCB.Checked = true;
            this.PorogCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.PorogCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PorogCB.Location = new System.Drawing.Point(4, 704);
            this.PorogCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PorogCB.Name = "PorogCB";
            this.PorogCB.Size = new System.Drawing.Size(148, 28);
            this.PorogCB.TabIndex = 61;
            this.PorogCB.Text = "Делитель";
            this.PorogCB.UseVisualStyleBackColor = true;
            // 
            // CountsOutCB
            // 
            this.CountsOutCB.Checked = true;
            this.CountsOutCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CountsOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CountsOutCB.Location = new System.Drawing.Point(4, 661);
            this.CountsOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CountsOutCB.Name = "CountsOutCB";
            this.CountsOutCB.Size = new System.Drawing.Size(148, 28);
            this.CountsOutCB.TabIndex = 60;
            this.CountsOutCB.Text = "Счет";
            this.CountsOutCB.UseVisualStyleBackColor = true;
            // 
            // VoltageOutCB
            // 
            this.VoltageOutCB.Checked = true;
            this.VoltageOutCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.VoltageOutCB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VoltageOutCB.Location = new System.Drawing.Point(4, 623);
            this.VoltageOutCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageOutCB.Name = "VoltageOutCB";
            this.VoltageOutCB.Size = new System.Drawing.Size(148, 28);
            this.VoltageOutCB.TabIndex = 59;
            this.VoltageOutCB.Text = "Напряжение";
            this.VoltageOutCB.UseVisualStyleBackColor = true;
            // 
            // panel8
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel8, 10);
            this.panel8.Controls.Add(this.PatternTB);
            this.panel8.Controls.Add(this.OpenPatternBtn);
            this.panel8.Controls.Add(this.CheckPatternCB);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(4, 547);
            this.panel8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(932, 28);
            this.panel8.TabIndex = 58;
            // 
            // PatternTB
            // 
            this.PatternTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PatternTB.Location = new System.Drawing.Point(94, 0);
            this.PatternTB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.PatternTB.Name = "PatternTB";
            this.PatternTB.Size = new System.Drawing.Size(804, 26);
            this.PatternTB.TabIndex = 1;
            // 
            // OpenPatternBtn
            // 
            this.OpenPatternBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.OpenPatternBtn.Location = new System.Drawing.Point(898, 0);
            this.OpenPatternBtn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.OpenPatternBtn.Name = "OpenPatternBtn";
            this.OpenPatternBtn.Size = new System.Drawing.Size(34, 28);
            this.OpenPatternBtn.TabIndex = 2;
            this.OpenPatternBtn.Text = "...";
            this.OpenPatternBtn.UseVisualStyleBackColor = true;
            this.OpenPatternBtn.Click += new System.EventHandler(this.OpenPatternBtn_Click);
            // 
            // CheckPatternCB
            // 
            this.CheckPatternCB.AutoSize = true;
            this.CheckPatternCB.Checked = true;
            this.CheckPatternCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckPatternCB.Dock = System.Windows.Forms.DockStyle.Left;
            this.CheckPatternCB.Location = new System.Drawing.Point(0, 0);
            this.CheckPatternCB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.CheckPatternCB.Name = "CheckPatternCB";
            this.CheckPatternCB.Size = new System.Drawing.Size(94, 28);
            this.CheckPatternCB.TabIndex = 0;
            this.CheckPatternCB.Text = "Шаблон";
            this.CheckPatternCB.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel3, 7);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.HV_RatioNI);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(4, 496);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(698, 36);
            this.panel3.TabIndex = 57;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Left;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(363, 0);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(183, 36);
            this.label8.TabIndex = 47;
            this.label8.Text = "каналов";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HV_RatioNI
            // 
            this.HV_RatioNI.DecimalPlaces = 2;
            this.HV_RatioNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.HV_RatioNI.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.HV_RatioNI.Location = new System.Drawing.Point(183, 0);
            this.HV_RatioNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.HV_RatioNI.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.HV_RatioNI.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HV_RatioNI.Name = "HV_RatioNI";
            this.HV_RatioNI.Size = new System.Drawing.Size(180, 26);
            this.HV_RatioNI.TabIndex = 46;
            this.HV_RatioNI.Value = new decimal(new int[] {
            644,
            0,
            0,
            131072});
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Left;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label9.Location = new System.Drawing.Point(0, 0);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(183, 36);
            this.label9.TabIndex = 45;
            this.label9.Text = "Пересчет в V";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.Porog_SumNI);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(710, 450);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(700, 36);
            this.panel2.TabIndex = 56;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Left;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(363, 0);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(183, 36);
            this.label7.TabIndex = 47;
            this.label7.Text = "каналов";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Porog_SumNI
            // 
            this.Porog_SumNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.Porog_SumNI.Location = new System.Drawing.Point(183, 0);
            this.Porog_SumNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Porog_SumNI.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Porog_SumNI.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Porog_SumNI.Name = "Porog_SumNI";
            this.Porog_SumNI.Size = new System.Drawing.Size(180, 26);
            this.Porog_SumNI.TabIndex = 46;
            this.Porog_SumNI.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Porog_SumNI.ValueChanged += new System.EventHandler(this.Porog_SumNI_ValueChanged);
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Left;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(183, 36);
            this.label4.TabIndex = 45;
            this.label4.Text = "Суммировать по ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel6
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel6, 7);
            this.panel6.Controls.Add(this.label6);
            this.panel6.Controls.Add(this.HV_SumNI);
            this.panel6.Controls.Add(this.label5);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(4, 450);
            this.panel6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(698, 36);
            this.panel6.TabIndex = 55;
            // 
            // label6
            // 
            this.label6.Dock = System.Windows.Forms.DockStyle.Left;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(363, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(183, 36);
            this.label6.TabIndex = 47;
            this.label6.Text = "каналов";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HV_SumNI
            // 
            this.HV_SumNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.HV_SumNI.Location = new System.Drawing.Point(183, 0);
            this.HV_SumNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.HV_SumNI.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.HV_SumNI.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HV_SumNI.Name = "HV_SumNI";
            this.HV_SumNI.Size = new System.Drawing.Size(180, 26);
            this.HV_SumNI.TabIndex = 46;
            this.HV_SumNI.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HV_SumNI.ValueChanged += new System.EventHandler(this.HV_SumNI_ValueChanged);
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Left;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(183, 36);
            this.label5.TabIndex = 45;
            this.label5.Text = "Суммировать по ";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanel1.SetColumnSpan(this.panel10, 15);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(4, 542);
            this.panel10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(1406, 1);
            this.panel10.TabIndex = 52;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 8);
            this.panel1.Controls.Add(this.Porog_CountNI);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.Porog_StartNI);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(710, 404);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 36);
            this.panel1.TabIndex = 51;
            // 
            // Porog_CountNI
            // 
            this.Porog_CountNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.Porog_CountNI.Location = new System.Drawing.Point(448, 0);
            this.Porog_CountNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Porog_CountNI.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.Porog_CountNI.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Porog_CountNI.Name = "Porog_CountNI";
            this.Porog_CountNI.Size = new System.Drawing.Size(180, 26);
            this.Porog_CountNI.TabIndex = 48;
            this.Porog_CountNI.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.Porog_CountNI.ValueChanged += new System.EventHandler(this.Porog_CountNI_ValueChanged);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(314, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(134, 36);
            this.label2.TabIndex = 47;
            this.label2.Text = "Количество";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Porog_StartNI
            // 
            this.Porog_StartNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.Porog_StartNI.Location = new System.Drawing.Point(134, 0);
            this.Porog_StartNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Porog_StartNI.Maximum = new decimal(new int[] {
            126,
            0,
            0,
            0});
            this.Porog_StartNI.Name = "Porog_StartNI";
            this.Porog_StartNI.Size = new System.Drawing.Size(180, 26);
            this.Porog_StartNI.TabIndex = 46;
            this.Porog_StartNI.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Porog_StartNI.ValueChanged += new System.EventHandler(this.Porog_StartNI_ValueChanged);
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Left;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(134, 36);
            this.label3.TabIndex = 45;
            this.label3.Text = "Старт";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel5, 7);
            this.panel5.Controls.Add(this.HV_CountNI);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.HV_StartNI);
            this.panel5.Controls.Add(this.label12);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(4, 404);
            this.panel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(698, 36);
            this.panel5.TabIndex = 50;
            // 
            // HV_CountNI
            // 
            this.HV_CountNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.HV_CountNI.Location = new System.Drawing.Point(448, 0);
            this.HV_CountNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.HV_CountNI.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.HV_CountNI.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.HV_CountNI.Name = "HV_CountNI";
            this.HV_CountNI.Size = new System.Drawing.Size(180, 26);
            this.HV_CountNI.TabIndex = 48;
            this.HV_CountNI.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.HV_CountNI.ValueChanged += new System.EventHandler(this.HV_CountNI_ValueChanged);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(314, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 36);
            this.label1.TabIndex = 47;
            this.label1.Text = "Количество";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HV_StartNI
            // 
            this.HV_StartNI.Dock = System.Windows.Forms.DockStyle.Left;
            this.HV_StartNI.Location = new System.Drawing.Point(134, 0);
            this.HV_StartNI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.HV_StartNI.Maximum = new decimal(new int[] {
            126,
            0,
            0,
            0});
            this.HV_StartNI.Name = "HV_StartNI";
            this.HV_StartNI.Size = new System.Drawing.Size(180, 26);
            this.HV_StartNI.TabIndex = 46;
            this.HV_StartNI.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.HV_StartNI.ValueChanged += new System.EventHandler(this.HV_StartNI_ValueChanged);
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Left;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(134, 36);
            this.label12.TabIndex = 45;
            this.label12.Text = "Старт";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label11, 7);
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label11.Location = new System.Drawing.Point(4, 5);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(698, 23);
            this.label11.TabIndex = 49;
            this.label11.Text = "Высокое напряжение";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label10, 8);
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label10.Location = new System.Drawing.Point(710, 5);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(700, 23);
            this.label10.TabIndex = 48;
            this.label10.Text = "Порог";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel7
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel7, 15);
            this.panel7.Controls.Add(this.button2);
            this.panel7.Controls.Add(this.button1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(4, 823);
            this.panel7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1406, 57);
            this.panel7.TabIndex = 47;
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button2.Location = new System.Drawing.Point(1168, 2);
            this.button2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(225, 54);
            this.button2.TabIndex = 39;
            this.button2.Text = "В Excell";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(14, 2);
            this.button1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(225, 54);
            this.button1.TabIndex = 38;
            this.button1.Text = "Назад";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // PorogGraph
            // 
            this.PorogGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.PorogGraph, 8);
            this.PorogGraph.ControlPanelVisible = true;
            this.PorogGraph.CurveList = ((ZedGraph.CurveList)(resources.GetObject("PorogGraph.CurveList")));
            this.PorogGraph.IsVertical = false;
            this.PorogGraph.Location = new System.Drawing.Point(712, 41);
            this.PorogGraph.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.PorogGraph.Name = "PorogGraph";
            this.tableLayoutPanel1.SetRowSpan(this.PorogGraph, 6);
            this.PorogGraph.Size = new System.Drawing.Size(696, 350);
            this.PorogGraph.TabIndex = 31;
            this.PorogGraph.XLabelsVisible = true;
            this.PorogGraph.YLabelsVisible = true;
            // 
            // HiVoltageGraph
            // 
            this.HiVoltageGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.HiVoltageGraph, 7);
            this.HiVoltageGraph.ControlPanelVisible = true;
            this.HiVoltageGraph.CurveList = ((ZedGraph.CurveList)(resources.GetObject("HiVoltageGraph.CurveList")));
            this.HiVoltageGraph.IsVertical = false;
            this.HiVoltageGraph.Location = new System.Drawing.Point(6, 41);
            this.HiVoltageGraph.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.HiVoltageGraph.Name = "HiVoltageGraph";
            this.tableLayoutPanel1.SetRowSpan(this.HiVoltageGraph, 6);
            this.HiVoltageGraph.Size = new System.Drawing.Size(694, 350);
            this.HiVoltageGraph.TabIndex = 30;
            this.HiVoltageGraph.XLabelsVisible = true;
            this.HiVoltageGraph.YLabelsVisible = true;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.tableLayoutPanel1.SetColumnSpan(this.panel4, 15);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(4, 818);
            this.panel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1406, 1);
            this.panel4.TabIndex = 38;
            // 
            // VoltageColCOMB
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.VoltageColCOMB, 2);
            this.VoltageColCOMB.FormattingEnabled = true;
            this.VoltageColCOMB.Items.AddRange(new object[] {
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.VoltageColCOMB.Location = new System.Drawing.Point(476, 623);
            this.VoltageColCOMB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.VoltageColCOMB.Name = "VoltageColCOMB";
            this.VoltageColCOMB.Size = new System.Drawing.Size(145, 28);
            this.VoltageColCOMB.TabIndex = 82;
            this.VoltageColCOMB.SelectedValueChanged += new System.EventHandler(this.VoltageRowCOMB_SelectedValueChanged);
            // 
            // UploadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1414, 885);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UploadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UploadForm";
            this.VisibleChanged += new System.EventHandler(this.UploadForm_VisibleChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HV_RatioNI)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Porog_SumNI)).EndInit();
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HV_SumNI)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Porog_CountNI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog_StartNI)).EndInit();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HV_CountNI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HV_StartNI)).EndInit();
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        protected Spectr.Graphs.GraphControl PorogGraph;
        protected Spectr.Graphs.GraphControl HiVoltageGraph;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NumericUpDown Porog_CountNI;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown Porog_StartNI;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.NumericUpDown HV_CountNI;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown HV_StartNI;
        private System.Windows.Forms.Panel panel7;
        protected System.Windows.Forms.Button button2;
        protected System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown Porog_SumNI;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown HV_SumNI;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown HV_RatioNI;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Button OpenPatternBtn;
        private System.Windows.Forms.TextBox PatternTB;
        private System.Windows.Forms.CheckBox CheckPatternCB;
        private System.Windows.Forms.CheckBox PorogDiffCB;
        private System.Windows.Forms.CheckBox PorogIntCB;
        private System.Windows.Forms.CheckBox PorogCB;
        private System.Windows.Forms.CheckBox CountsOutCB;
        private System.Windows.Forms.CheckBox VoltageOutCB;
        private System.Windows.Forms.CheckBox PorogDiffByColCB;
        private System.Windows.Forms.CheckBox PorogIntByColCB;
        private System.Windows.Forms.CheckBox PorogDiffByRowCB;
        private System.Windows.Forms.CheckBox PorogIntByRowCB;
        private System.Windows.Forms.CheckBox PorogByColCB;
        private System.Windows.Forms.CheckBox PorogByRowCB;
        private System.Windows.Forms.CheckBox CountsByRowCB;
        private System.Windows.Forms.CheckBox VoltageByRowCB;
        private System.Windows.Forms.CheckBox VoltageByColCB;
        private System.Windows.Forms.CheckBox CountsByColCB;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox CountsColCOMB;
        private System.Windows.Forms.ComboBox VoltageColCOMB;
        private System.Windows.Forms.ComboBox PorogDiffColCOMB;
        private System.Windows.Forms.ComboBox PorogIntColCOMB;
        private System.Windows.Forms.ComboBox PorogColCOMB;
        private System.Windows.Forms.ComboBox CountsRowCOMB;
        private System.Windows.Forms.ComboBox VoltageRowCOMB;
        private System.Windows.Forms.ComboBox PorogDiffRowCOMB;
        private System.Windows.Forms.ComboBox PorogIntRowCOMB;
        private System.Windows.Forms.ComboBox PorogRowCOMB;
        private System.Windows.Forms.Label PorogDiffCell;
        private System.Windows.Forms.Label PorogIntCell;
        private System.Windows.Forms.Label PorogCell;
        private System.Windows.Forms.Label CountsCell;
        private System.Windows.Forms.Label VoltageCell;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox PatternPage;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.CheckBox SourceOutCB;
        private System.Windows.Forms.CheckBox OperatorOutCB;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox OperatorRow;
        private System.Windows.Forms.ComboBox OperatorCol;
        private System.Windows.Forms.ComboBox SourceRow;
        private System.Windows.Forms.ComboBox SourceCol;
        private System.Windows.Forms.ComboBox ToolRow;
        private System.Windows.Forms.ComboBox ToolCol;
        private System.Windows.Forms.ComboBox DateRow;
        private System.Windows.Forms.ComboBox DateCol;
        private System.Windows.Forms.CheckBox DateOutCB;
        private System.Windows.Forms.CheckBox ToolOutCB;
    }
}
