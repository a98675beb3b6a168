namespace Brideno.Plugins {
    partial class KrotForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KrotForm));
            this.pictureBoxSensors = new System.Windows.Forms.PictureBox();
            this.groupBoxDril = new System.Windows.Forms.GroupBox();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelDrilTime = new System.Windows.Forms.Label();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.buttonStop = new System.Windows.Forms.Button();
            this.labelDrilDepth = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.labelDepth = new System.Windows.Forms.Label();
            this.buttonSetDepth = new System.Windows.Forms.Button();
            this.contextMenuResults = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemClear = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSavePicture = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxMoveCursor = new System.Windows.Forms.CheckBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.buttonHideWarning = new System.Windows.Forms.Button();
            this.checkBoxTopMost = new System.Windows.Forms.CheckBox();
            this.drilResultControl = new Brideno.Plugins.DrilresultControl();
            this.gridSensorData = new System.Windows.Forms.DataGridView();
            this.buttonAcknowledge = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSensors)).BeginInit();
            this.groupBoxDril.SuspendLayout();
            this.contextMenuResults.SuspendLayout();
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSensorData)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxSensors
            // 
            this.pictureBoxSensors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxSensors.Location = new System.Drawing.Point(822, 19);
            this.pictureBoxSensors.Name = "pictureBoxSensors";
            this.pictureBoxSensors.Size = new System.Drawing.Size(58, 547);
            this.pictureBoxSensors.TabIndex = 4;
            this.pictureBoxSensors.TabStop = false;
            // 
            // groupBoxDril
            // 
            this.groupBoxDril.Controls.Add(this.labelSpeed);
            this.groupBoxDril.Controls.Add(this.labelDrilTime);
            this.groupBoxDril.Controls.Add(this.labelStartTime);
            this.groupBoxDril.Controls.Add(this.buttonStop);
            this.groupBoxDril.Controls.Add(this.labelDrilDepth);
            this.groupBoxDril.Controls.Add(this.buttonStart);
            this.groupBoxDril.Location = new System.Drawing.Point(23, 122);
            this.groupBoxDril.Name = "groupBoxDril";
            this.groupBoxDril.Size = new System.Drawing.Size(233, 182);
            this.groupBoxDril.TabIndex = 5;
            this.groupBoxDril.TabStop = false;
            this.groupBoxDril.Text = "Управление бурением";
            // 
            // labelSpeed
            // 
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSpeed.Location = new System.Drawing.Point(12, 118);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(77, 16);
            this.labelSpeed.TabIndex = 3;
            this.labelSpeed.Text = "Урбокоэф.";
            // 
            // labelDrilTime
            // 
            this.labelDrilTime.AutoSize = true;
            this.labelDrilTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelDrilTime.Location = new System.Drawing.Point(13, 94);
            this.labelDrilTime.Name = "labelDrilTime";
            this.labelDrilTime.Size = new System.Drawing.Size(54, 16);
            this.labelDrilTime.TabIndex = 3;
            this.labelDrilTime.Text = "00:00:00";
            // 
            // labelStartTime
            // 
            this.labelStartTime.AutoSize = true;
            this.labelStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStartTime.Location = new System.Drawing.Point(13, 69);
            this.labelStartTime.Name = "labelStartTime";
            this.labelStartTime.Size = new System.Drawing.Size(64, 16);
            this.labelStartTime.TabIndex = 2;
            this.labelStartTime.Text = "Без ввода";
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(97, 146);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 1;
            this.buttonStop.Text = "Предв.";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // labelDrilDepth
            // 
            this.labelDrilDepth.AutoSize = true;
            this.labelDrilDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDrilDepth.ForeColor = System.Drawing.Color.Red;
            this.labelDrilDepth.Location = new System.Drawing.Point(9, 16);
            this.labelDrilDepth.Name = "labelDrilDepth";
            this.labelDrilDepth.Size = new System.Drawing.Size(154, 39);
            this.labelDrilDepth.TabIndex = 1;
            this.labelDrilDepth.Text = "0.00";
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(15, 146);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 0;
            this.buttonStart.Text = "Пуск";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // labelDepth
            // 
            this.labelDepth.AutoSize = true;
            this.labelDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDepth.Location = new System.Drawing.Point(16, 14);
            this.labelDepth.Name = "labelDepth";
            this.labelDepth.Size = new System.Drawing.Size(177, 55);
            this.labelDepth.TabIndex = 1;
            this.labelDepth.Text = "0.00";
            // 
            // buttonSetDepth
            // 
            this.buttonSetDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonSetDepth.Location = new System.Drawing.Point(23, 76);
            this.buttonSetDepth.Name = "buttonSetDepth";
            this.buttonSetDepth.Size = new System.Drawing.Size(145, 40);
            this.buttonSetDepth.TabIndex = 0;
            this.buttonSetDepth.Text = "Задать";
            this.buttonSetDepth.UseVisualStyleBackColor = true;
            this.buttonSetDepth.Click += new System.EventHandler(this.buttonSetDepth_Click);
            // 
            // contextMenuResults
            // 
            this.contextMenuResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemClear,
            this.toolStripSeparator1,
            this.menuItemOpen,
            this.menuItemSave,
            this.menuItemSettings,
            this.toolStripSeparator2,
            this.menuItemSavePicture,
            this.menuItemExcel});
            this.contextMenuResults.Name = "contextMenuResults";
            this.contextMenuResults.Size = new System.Drawing.Size(210, 148);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Name = "menuItemClear";
            this.menuItemClear.Size = new System.Drawing.Size(209, 22);
            this.menuItemClear.Text = "Очистить все данные";
            this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(206, 6);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Name = "menuItemOpen";
            this.menuItemOpen.Size = new System.Drawing.Size(209, 22);
            this.menuItemOpen.Text = "Открыть измерения";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Name = "menuItemSave";
            this.menuItemSave.Size = new System.Drawing.Size(209, 22);
            this.menuItemSave.Text = "Сохранить измерения";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Name = "menuItemSettings";
            this.menuItemSettings.Size = new System.Drawing.Size(209, 22);
            this.menuItemSettings.Text = "Настройки отображения";
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(206, 6);
            // 
            // menuItemSavePicture
            // 
            this.menuItemSavePicture.Name = "menuItemSavePicture";
            this.menuItemSavePicture.Size = new System.Drawing.Size(209, 22);
            this.menuItemSavePicture.Text = "Сохранить картинку";
            this.menuItemSavePicture.Click += new System.EventHandler(this.menuItemSavePicture_Click);
            // 
            // menuItemExcel
            // 
            this.menuItemExcel.Name = "menuItemExcel";
            this.menuItemExcel.Size = new System.Drawing.Size(209, 22);
            this.menuItemExcel.Text = "Протом в Exscel";
            this.menuItemExcel.Click += new System.EventHandler(this.menuItemExcel_Click);
            // 
            // checkBoxMoveCursor
            // 
            this.checkBoxMoveCursor.AutoSize = true;
            this.checkBoxMoveCursor.Location = new System.Drawing.Point(23, 317);
            this.checkBoxMoveCursor.Name = "checkBoxMoveCursor";
            this.checkBoxMoveCursor.Size = new System.Drawing.Size(117, 17);
            this.checkBoxMoveCursor.TabIndex = 8;
            this.checkBoxMoveCursor.Text = "Без ввода";
            this.checkBoxMoveCursor.UseVisualStyleBackColor = true;
            this.checkBoxMoveCursor.CheckedChanged += new System.EventHandler(this.checkBoxMoveCursor_CheckedChanged);
            // 
            // labelWarning
            // 
            this.labelWarning.AutoSize = true;
            this.labelWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Location = new System.Drawing.Point(3, 0);
            this.labelWarning.Name = "labelWarning";
            this.labelWarning.Size = new System.Drawing.Size(201, 50);
            this.labelWarning.TabIndex = 9;
            this.labelWarning.Text = "Включить Протом в Excel";
            // 
            // panelWarning
            // 
            this.panelWarning.Controls.Add(this.buttonHideWarning);
            this.panelWarning.Controls.Add(this.labelWarning);
            this.panelWarning.Location = new System.Drawing.Point(12, 340);
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Size = new System.Drawing.Size(244, 56);
            this.panelWarning.TabIndex = 10;
            this.panelWarning.Visible = false;
            // 
            // buttonHideWarning
            // 
            this.buttonHideWarning.Location = new System.Drawing.Point(108, 27);
            this.buttonHideWarning.Name = "buttonHideWarning";
            this.buttonHideWarning.Size = new System.Drawing.Size(75, 23);
            this.buttonHideWarning.TabIndex = 10;
            this.buttonHideWarning.Text = "Сохранить";
            this.buttonHideWarning.UseVisualStyleBackColor = true;
            this.buttonHideWarning.Click += new System.EventHandler(this.buttonHideWarning_Click);
            // 
            // checkBoxTopMost
            // 
            this.checkBoxTopMost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxTopMost.AutoSize = true;
            this.checkBoxTopMost.Location = new System.Drawing.Point(12, 673);
            this.checkBoxTopMost.Name = "checkBoxTopMost";
            this.checkBoxTopMost.Size = new System.Drawing.Size(116, 17);
            this.checkBoxTopMost.TabIndex = 11;
            this.checkBoxTopMost.Text = "Без ввода";
            this.checkBoxTopMost.UseVisualStyleBackColor = true;
            this.checkBoxTopMost.Visible = false;
            this.checkBoxTopMost.CheckedChanged += new System.EventHandler(this.checkBoxTopMost_CheckedChanged);
            // 
            // drilResultControl
            // 
            this.drilResultControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.drilResultControl.AutoScroll = true;
            this.drilResultControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.drilResultControl.ContextMenuStrip = this.contextMenuResults;
            this.drilResultControl.Location = new System.Drawing.Point(262, 19);
            this.drilResultControl.MoveCursorToBur = false;
            this.drilResultControl.Name = "drilResultControl";
            this.drilResultControl.Size = new System.Drawing.Size(554, 671);
            this.drilResultControl.TabIndex = 7;
            // 
            // gridSensorData
            // 
            this.gridSensorData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gridSensorData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSensorData.ColumnHeadersVisible = false;
            this.gridSensorData.Location = new System.Drawing.Point(12, 452);
            this.gridSensorData.Name = "gridSensorData";
            this.gridSensorData.ReadOnly = true;
            this.gridSensorData.RowHeadersVisible = false;
            this.gridSensorData.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gridSensorData.Size = new System.Drawing.Size(244, 216);
            this.gridSensorData.TabIndex = 12;
            this.gridSensorData.VirtualMode = true;
            this.gridSensorData.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.gridSensorData_CellValueNeeded);
            // 
            // buttonAcknowledge
            // 
            this.buttonAcknowledge.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAcknowledge.ForeColor = System.Drawing.Color.Red;
            this.buttonAcknowledge.Location = new System.Drawing.Point(15, 411);
            this.buttonAcknowledge.Name = "buttonAcknowledge";
            this.buttonAcknowledge.Size = new System.Drawing.Size(133, 35);
            this.buttonAcknowledge.TabIndex = 13;
            this.buttonAcknowledge.Text = "Задать глубину";
            this.buttonAcknowledge.UseVisualStyleBackColor = true;
            this.buttonAcknowledge.Visible = false;
            this.buttonAcknowledge.Click += new System.EventHandler(this.buttonAcknowledge_Click);
            // 
            // KrotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 702);
            this.Controls.Add(this.buttonAcknowledge);
            this.Controls.Add(this.gridSensorData);
            this.Controls.Add(this.checkBoxTopMost);
            this.Controls.Add(this.panelWarning);
            this.Controls.Add(this.checkBoxMoveCursor);
            this.Controls.Add(this.drilResultControl);
            this.Controls.Add(this.buttonSetDepth);
            this.Controls.Add(this.pictureBoxSensors);
            this.Controls.Add(this.labelDepth);
            this.Controls.Add(this.groupBoxDril);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "KrotForm";
            this.Text = "Управление бурением";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KrotForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.KrotForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSensors)).EndInit();
            this.groupBoxDril.ResumeLayout(false);
            this.groupBoxDril.PerformLayout();
            this.contextMenuResults.ResumeLayout(false);
            this.panelWarning.ResumeLayout(false);
            this.panelWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSensorData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxSensors;
        private System.Windows.Forms.GroupBox groupBoxDril;
        private System.Windows.Forms.Label labelDepth;
        private System.Windows.Forms.Button buttonSetDepth;
        private DrilresultControl drilResultControl;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Label labelDrilDepth;
        private System.Windows.Forms.ContextMenuStrip contextMenuResults;
        private System.Windows.Forms.ToolStripMenuItem menuItemClear;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemSave;
        private System.Windows.Forms.ToolStripMenuItem menuItemSavePicture;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuItemOpen;
        private System.Windows.Forms.ToolStripMenuItem menuItemSettings;
        private System.Windows.Forms.Label labelStartTime;
        private System.Windows.Forms.CheckBox checkBoxMoveCursor;
        private System.Windows.Forms.ToolStripMenuItem menuItemExcel;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Button buttonHideWarning;
        private System.Windows.Forms.CheckBox checkBoxTopMost;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelDrilTime;
        private System.Windows.Forms.DataGridView gridSensorData;
        private System.Windows.Forms.Button buttonAcknowledge;
    }
}
