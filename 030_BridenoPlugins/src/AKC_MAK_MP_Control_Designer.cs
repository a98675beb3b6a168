/*
 * Builds the layout of two group boxes, each holding a label and a button, and wires the button
 * clicks and the second box's Enter event to BtnWaves_Click, BtnModes_Click and GbStartStop_Enter.
 * Both buttons start disabled and both labels read "No connection", so nothing can be edited until
 * SetState supplies data.
 */
namespace Brideno.Plugins
{
    partial class AKC_MAK_MP_Control
    {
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
            // InitializeComponent never assigns components, so with this layout only base.Dispose
            // does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный в конструкторе компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnWaves = new System.Windows.Forms.Button();
            this.gbStartStop = new System.Windows.Forms.GroupBox();
            this.btnModes = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblModes = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.gbStartStop.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblStatus);
            this.groupBox1.Controls.Add(this.btnWaves);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 139);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры";
            // 
            // btnWaves
            // 
            this.btnWaves.Enabled = false;
            this.btnWaves.Location = new System.Drawing.Point(6, 106);
            this.btnWaves.Name = "btnWaves";
            this.btnWaves.Size = new System.Drawing.Size(75, 23);
            this.btnWaves.TabIndex = 0;
            this.btnWaves.Text = "Радиоволны";
            this.btnWaves.UseVisualStyleBackColor = true;
            this.btnWaves.Click += new System.EventHandler(this.BtnWaves_Click);
            // 
            // gbStartStop
            // 
            this.gbStartStop.Controls.Add(this.lblModes);
            this.gbStartStop.Controls.Add(this.btnModes);
            this.gbStartStop.Location = new System.Drawing.Point(3, 148);
            this.gbStartStop.Name = "gbStartStop";
            this.gbStartStop.Size = new System.Drawing.Size(285, 137);
            this.gbStartStop.TabIndex = 0;
            this.gbStartStop.TabStop = false;
            this.gbStartStop.Text = "Запуск/Останов";
            this.gbStartStop.Enter += new System.EventHandler(this.GbStartStop_Enter);
            // 
            // btnModes
            // 
            this.btnModes.Enabled = false;
            this.btnModes.Location = new System.Drawing.Point(6, 108);
            this.btnModes.Name = "btnModes";
            this.btnModes.Size = new System.Drawing.Size(75, 23);
            this.btnModes.TabIndex = 0;
            this.btnModes.Text = "Режимы";
            this.btnModes.UseVisualStyleBackColor = true;
            this.btnModes.Click += new System.EventHandler(this.BtnModes_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(6, 26);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(13, 13);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "No connection";
            // 
            // lblModes
            // 
            this.lblModes.AutoSize = true;
            this.lblModes.Location = new System.Drawing.Point(6, 27);
            this.lblModes.Name = "lblModes";
            this.lblModes.Size = new System.Drawing.Size(13, 13);
            this.lblModes.TabIndex = 1;
            this.lblModes.Text = "No connection";
            // 
            // AKC_MAK_MP_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbStartStop);
            this.Controls.Add(this.groupBox1);
            this.Name = "AKC_MAK_MP_Control";
            this.Size = new System.Drawing.Size(297, 299);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbStartStop.ResumeLayout(false);
            this.gbStartStop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnWaves;
        private System.Windows.Forms.GroupBox gbStartStop;
        private System.Windows.Forms.Button btnModes;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblModes;
    }
}
