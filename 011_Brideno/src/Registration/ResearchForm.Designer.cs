namespace Brideno.Registration
{
    partial class ResearchForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ProgressBar progressTime;
        private Controls.ItemsListConrtol itemsListConrtol;
        private System.Windows.Forms.PropertyGrid propertyGridResearch;
        private System.Windows.Forms.GroupBox grpResearch;
        private System.Windows.Forms.GroupBox grpItem;
        private System.Windows.Forms.Button btnAddRecord;
        private System.Windows.Forms.Label lblTimePassed;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TabControl tcMethods;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnReinitialize;
        private System.Windows.Forms.Button btn_automode;
        private System.Windows.Forms.Panel Panel_1;
        private System.Windows.Forms.Button btnExport;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnAddRecord = new System.Windows.Forms.Button();
            this.labelProgress = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.progressTime = new System.Windows.Forms.ProgressBar();
            this.itemsListConrtol = new Brideno.Controls.ItemsListConrtol();
            this.propertyGridResearch = new System.Windows.Forms.PropertyGrid();
            this.grpResearch = new System.Windows.Forms.GroupBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.grpItem = new System.Windows.Forms.GroupBox();
            this.lblTimePassed = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tcMethods = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.Panel_1 = new System.Windows.Forms.Panel();
            this.btnReinitialize = new System.Windows.Forms.Button();
            this.btn_automode = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.SuspendLayout();

            // === progressTime ===
            this.progressTime.Location = new System.Drawing.Point(10, 50);
            this.progressTime.Name = "progressTime";
            this.progressTime.Size = new System.Drawing.Size(140, 15);
            this.progressTime.Style = System.Windows.Forms.ProgressBarStyle.Continuous;

            // === btnStart ===
            this.btnStart.Location = new System.Drawing.Point(10, 13);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(140, 30);
            this.btnStart.Text = "Начать";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);

            // === btnAddRecord ===
            this.btnAddRecord.Location = new System.Drawing.Point(600, 350);
            this.btnAddRecord.Name = "btnAddRecord";
            this.btnAddRecord.Size = new System.Drawing.Size(160, 30);
            this.btnAddRecord.Text = "Добавить запись";
            this.btnAddRecord.Click += new System.EventHandler(this.btnAddRecord_Click);

            // === btnSave ===
            this.btnSave.Location = new System.Drawing.Point(910, 620);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(140, 30);
            this.btnSave.Text = "Сохранить результат";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

            // === labelProgress ===
            this.labelProgress.Location = new System.Drawing.Point(7, 30);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(260, 20);
            this.labelProgress.Text = "Обследование до конца: [ч:мм:сс]";

            // === lblTimePassed ===
            this.lblTimePassed.Location = new System.Drawing.Point(7, 70);
            this.lblTimePassed.Name = "lblTimePassed";
            this.lblTimePassed.Size = new System.Drawing.Size(260, 20);
            this.lblTimePassed.Text = "Обследование осталось завершить: [ч:мм:сс]";

            // === btnExport ===
            this.btnExport.Location = new System.Drawing.Point(420, 620);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(140, 30);
            this.btnExport.Text = "Экспорт результата";
            this.btnExport.UseVisualStyleBackColor = true;

            // === itemsListConrtol ===
            this.itemsListConrtol.AddBackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.itemsListConrtol.ButtonAddSize = new System.Drawing.Size(100, 23);
            this.itemsListConrtol.ButtonColsAddText = "Колонки";
            this.itemsListConrtol.ButtonColsDeleteText = "Удалить колонки";
            this.itemsListConrtol.ButtonColumnRenameText = "Перименовать колонку";
            this.itemsListConrtol.ButtonDeleteClickText = "Удалить ВСЕ данные";
            this.itemsListConrtol.ButtonDeleteSize = new System.Drawing.Size(130, 23);
            this.itemsListConrtol.ButtonDeleteText = "Удалить записи";
            this.itemsListConrtol.ButtonsSize = new System.Drawing.Size(130, 23);
            this.itemsListConrtol.ButtonsVisible = true;
            this.itemsListConrtol.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.itemsListConrtol.ItemsSource = null;
            this.itemsListConrtol.LabelText = "Колонки";
            this.itemsListConrtol.LabelTextSize = new System.Drawing.Size(100, 21);
            this.itemsListConrtol.Location = new System.Drawing.Point(0, 652);
            this.itemsListConrtol.Name = "itemsListConrtol";
            this.itemsListConrtol.ReadOnly = false;
            this.itemsListConrtol.Size = new System.Drawing.Size(1062, 28);
            this.itemsListConrtol.TabIndex = 12;
            this.itemsListConrtol.AddItem += new System.EventHandler<Brideno.Controls.AddItemEventArgs>(this.itemsListConrtol_AddItem);
            this.itemsListConrtol.ButtonColsAddClick += new System.EventHandler(this.itemsListConrtol_ButtonColsAddClick);
            this.itemsListConrtol.ButtonColsDeleteClick += new System.EventHandler(this.itemsListConrtol_ButtonColsDeleteClick);
            this.itemsListConrtol.ButtonColumnRenameClick += new System.EventHandler(this.itemsListConrtol_ButtonColumnRenameClick);
            this.itemsListConrtol.ButtonDeleteClick += new System.EventHandler(this.itemsListConrtol_ButtonDeleteClick);
            this.itemsListConrtol.ReplaceBackColor = System.Drawing.Color.Aqua;

            // === Panel_1 ===
            this.Panel_1.Location = new System.Drawing.Point(590, 149);
            this.Panel_1.Name = "Panel_1";
            this.Panel_1.Size = new System.Drawing.Size(444, 183);

            // === btnReinitialize ===
            this.btnReinitialize.Location = new System.Drawing.Point(600, 530);
            this.btnReinitialize.Name = "btnReinitialize";
            this.btnReinitialize.Size = new System.Drawing.Size(140, 30);
            this.btnReinitialize.Text = "Переинициализация";
            this.btnReinitialize.UseVisualStyleBackColor = true;
            this.btnReinitialize.Click += new System.EventHandler(this.btnReinitialize_Click);

            // === btn_automode ===
            this.btn_automode.Location = new System.Drawing.Point(600, 575);
            this.btn_automode.Name = "btn_automode";
            this.btn_automode.Size = new System.Drawing.Size(140, 30);
            this.btn_automode.UseVisualStyleBackColor = true;

            // === propertyGridResearch ===
            this.propertyGridResearch.Location = new System.Drawing.Point(10, 140);
            this.propertyGridResearch.Name = "propertyGridResearch";
            this.propertyGridResearch.Size = new System.Drawing.Size(280, 490);

            // === grpResearch ===
            this.grpResearch.Controls.Add(this.btnStart);
            this.grpResearch.Controls.Add(this.progressTime);
            this.grpResearch.Location = new System.Drawing.Point(2, 1);
            this.grpResearch.Name = "grpResearch";
            this.grpResearch.Size = new System.Drawing.Size(200, 140);
            this.grpResearch.TabStop = false;
            this.grpResearch.Text = "Обследование";

            // === grpItem ===
            this.grpItem.Location = new System.Drawing.Point(600, 1);
            this.grpItem.Name = "grpItem";
            this.grpItem.Size = new System.Drawing.Size(460, 140);
            this.grpItem.TabStop = false;
            this.grpItem.Text = "Элемент";

            // === groupBox4 ===
            this.groupBox4.Controls.Add(this.labelProgress);
            this.groupBox4.Controls.Add(this.lblTimePassed);
            this.groupBox4.Location = new System.Drawing.Point(210, 1);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(360, 140);
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Время";

            // === tcMethods ===
            this.tcMethods.Controls.Add(this.tabPage1);
            this.tcMethods.Controls.Add(this.tabPage2);
            this.tcMethods.Location = new System.Drawing.Point(300, 150);
            this.tcMethods.Name = "tcMethods";
            this.tcMethods.SelectedIndex = 0;
            this.tcMethods.Size = new System.Drawing.Size(250, 490);
            this.tcMethods.Click += new System.EventHandler(this.tcMethods_Click);
            this.tcMethods.SelectedIndexChanged += new System.EventHandler(this.tcMethods_SelectedIndexChanged);

            // === tabPage1 ===
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(242, 461);
            this.tabPage1.Text = "Этапы обследования";
            this.tabPage1.UseVisualStyleBackColor = true;

            // === tabPage2 ===
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(242, 461);
            this.tabPage2.Text = "Другие обследования";
            this.tabPage2.UseVisualStyleBackColor = true;

            // === Topmost / FormClosing / Load ===
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ResearchForm_FormClosing);
            this.Load += new System.EventHandler(this.ResearchForm_Load);

            this.ClientSize = new System.Drawing.Size(1062, 680);
            this.Controls.Add(this.grpResearch);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.grpItem);
            this.Controls.Add(this.propertyGridResearch);
            this.Controls.Add(this.tcMethods);
            this.Controls.Add(this.Panel_1);
            this.Controls.Add(this.btnAddRecord);
            this.Controls.Add(this.btnReinitialize);
            this.Controls.Add(this.btn_automode);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.itemsListConrtol);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
