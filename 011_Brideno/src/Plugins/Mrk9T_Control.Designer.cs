namespace Brideno.Plugins
{
    partial class Mrk9T_Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GB_IKI_SRK142 = new System.Windows.Forms.GroupBox();
            this.L_GB_Stab = new System.Windows.Forms.Label();
            this.L_VBS_Stab = new System.Windows.Forms.Label();
            this.L_BL_Stab = new System.Windows.Forms.Label();
            this.L_CA_Stab = new System.Windows.Forms.Label();
            this.L_Prd = new System.Windows.Forms.Label();
            this.L_Sinhr = new System.Windows.Forms.Label();
            this.L_UA1CorSko = new System.Windows.Forms.Label();
            this.L_C1K70Brk = new System.Windows.Forms.Label();
            this.L_UCBnd = new System.Windows.Forms.Label();
            this.L_USUTM = new System.Windows.Forms.Label();
            this.L_CA_Sync = new System.Windows.Forms.Label();
            this.L_CA_Ready = new System.Windows.Forms.Label();
            this.L_VBS = new System.Windows.Forms.Label();
            this.L_ACC_Cntrl = new System.Windows.Forms.Label();
            this.L_BL = new System.Windows.Forms.Label();
            this.L_GB_Range = new System.Windows.Forms.Label();
            this.L_Strt = new System.Windows.Forms.Label();
            this.L_Ready = new System.Windows.Forms.Label();
            this.pnl_Status = new System.Windows.Forms.Panel();
            this.GB_IKI_SRK142.SuspendLayout();
            this.SuspendLayout();
            // 
            // GB_IKI_SRK142
            // 
            this.GB_IKI_SRK142.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.GB_IKI_SRK142.BackgroundImage = null;
            this.GB_IKI_SRK142.Controls.Add(this.L_GB_Stab);
            this.GB_IKI_SRK142.Controls.Add(this.L_VBS_Stab);
            this.GB_IKI_SRK142.Controls.Add(this.L_BL_Stab);
            this.GB_IKI_SRK142.Controls.Add(this.L_CA_Stab);
            this.GB_IKI_SRK142.Controls.Add(this.L_Prd);
            this.GB_IKI_SRK142.Controls.Add(this.L_Sinhr);
            this.GB_IKI_SRK142.Controls.Add(this.L_UA1CorSko);
            this.GB_IKI_SRK142.Controls.Add(this.L_C1K70Brk);
            this.GB_IKI_SRK142.Controls.Add(this.L_UCBnd);
            this.GB_IKI_SRK142.Controls.Add(this.L_USUTM);
            this.GB_IKI_SRK142.Controls.Add(this.L_CA_Sync);
            this.GB_IKI_SRK142.Controls.Add(this.L_CA_Ready);
            this.GB_IKI_SRK142.Controls.Add(this.L_VBS);
            this.GB_IKI_SRK142.Controls.Add(this.L_ACC_Cntrl);
            this.GB_IKI_SRK142.Controls.Add(this.L_BL);
            this.GB_IKI_SRK142.Controls.Add(this.L_GB_Range);
            this.GB_IKI_SRK142.Controls.Add(this.L_Strt);
            this.GB_IKI_SRK142.Controls.Add(this.L_Ready);
            this.GB_IKI_SRK142.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GB_IKI_SRK142.Location = new System.Drawing.Point(7, 26);
            this.GB_IKI_SRK142.Margin = new System.Windows.Forms.Padding(0);
            this.GB_IKI_SRK142.Name = "GB_IKI_SRK142";
            this.GB_IKI_SRK142.Padding = new System.Windows.Forms.Padding(0);
            this.GB_IKI_SRK142.Size = new System.Drawing.Size(682, 44);
            this.GB_IKI_SRK142.TabIndex = 1;
            this.GB_IKI_SRK142.TabStop = false;
            this.GB_IKI_SRK142.Text = "Свойства системы";
            // 
            // L_GB_Stab
            // 
            this.L_GB_Stab.AutoSize = true;
            this.L_GB_Stab.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_GB_Stab.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_GB_Stab.Location = new System.Drawing.Point(309, 12);
            this.L_GB_Stab.Name = "L_GB_Stab";
            this.L_GB_Stab.Size = new System.Drawing.Size(117, 23);
            this.L_GB_Stab.TabIndex = 130;
            this.L_GB_Stab.Text = "Нет стабилизации";
            this.L_GB_Stab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_VBS_Stab
            // 
            this.L_VBS_Stab.AutoSize = true;
            this.L_VBS_Stab.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_VBS_Stab.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_VBS_Stab.Location = new System.Drawing.Point(166, 12);
            this.L_VBS_Stab.Name = "L_VBS_Stab";
            this.L_VBS_Stab.Size = new System.Drawing.Size(117, 23);
            this.L_VBS_Stab.TabIndex = 127;
            this.L_VBS_Stab.Text = "Нет стабилизации";
            this.L_VBS_Stab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_BL_Stab
            // 
            this.L_BL_Stab.AutoSize = true;
            this.L_BL_Stab.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_BL_Stab.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_BL_Stab.Location = new System.Drawing.Point(170, 20);
            this.L_BL_Stab.Name = "L_BL_Stab";
            this.L_BL_Stab.Size = new System.Drawing.Size(117, 23);
            this.L_BL_Stab.TabIndex = 124;
            this.L_BL_Stab.Text = "Нет стабилизации";
            this.L_BL_Stab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_CA_Stab
            // 
            this.L_CA_Stab.AutoSize = true;
            this.L_CA_Stab.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_CA_Stab.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_CA_Stab.Location = new System.Drawing.Point(540, 12);
            this.L_CA_Stab.Name = "L_CA_Stab";
            this.L_CA_Stab.Size = new System.Drawing.Size(117, 23);
            this.L_CA_Stab.TabIndex = 131;
            this.L_CA_Stab.Text = "Нет стабилизации";
            this.L_CA_Stab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_Prd
            // 
            this.L_Prd.AutoSize = true;
            this.L_Prd.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_Prd.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_Prd.Location = new System.Drawing.Point(211, 19);
            this.L_Prd.Name = "L_Prd";
            this.L_Prd.Size = new System.Drawing.Size(113, 23);
            this.L_Prd.TabIndex = 126;
            this.L_Prd.Text = "Прервание ген.";
            this.L_Prd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_Sinhr
            // 
            this.L_Sinhr.AutoSize = true;
            this.L_Sinhr.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_Sinhr.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_Sinhr.Location = new System.Drawing.Point(311, 19);
            this.L_Sinhr.Name = "L_Sinhr";
            this.L_Sinhr.Size = new System.Drawing.Size(107, 23);
            this.L_Sinhr.TabIndex = 125;
            this.L_Sinhr.Text = "Нет синхронизации";
            this.L_Sinhr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_UA1CorSko
            // 
            this.L_UA1CorSko.AutoSize = true;
            this.L_UA1CorSko.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_UA1CorSko.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_UA1CorSko.Location = new System.Drawing.Point(191, 13);
            this.L_UA1CorSko.Name = "L_UA1CorSko";
            this.L_UA1CorSko.Size = new System.Drawing.Size(113, 23);
            this.L_UA1CorSko.TabIndex = 122;
            this.L_UA1CorSko.Text = "L_UA1CorSko";
            this.L_UA1CorSko.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.L_UA1CorSko.Visible = false;
            // 
            // L_C1K70Brk
            // 
            this.L_C1K70Brk.AutoSize = true;
            this.L_C1K70Brk.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_C1K70Brk.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_C1K70Brk.Location = new System.Drawing.Point(191, 13);
            this.L_C1K70Brk.Name = "L_C1K70Brk";
            this.L_C1K70Brk.Size = new System.Drawing.Size(85, 23);
            this.L_C1K70Brk.TabIndex = 6;
            this.L_C1K70Brk.Text = "L_C1K70Brk";
            this.L_C1K70Brk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.L_C1K70Brk.Visible = false;
            // 
            // L_UCBnd
            // 
            this.L_UCBnd.AutoSize = true;
            this.L_UCBnd.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_UCBnd.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_UCBnd.Location = new System.Drawing.Point(126, 12);
            this.L_UCBnd.Name = "L_UCBnd";
            this.L_UCBnd.Size = new System.Drawing.Size(63, 23);
            this.L_UCBnd.TabIndex = 5;
            this.L_UCBnd.Text = "L_UCBnd";
            this.L_UCBnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.L_UCBnd.Visible = false;
            // 
            // L_USUTM
            // 
            this.L_USUTM.AutoSize = true;
            this.L_USUTM.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_USUTM.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_USUTM.Location = new System.Drawing.Point(112, 12);
            this.L_USUTM.Name = "L_USUTM";
            this.L_USUTM.Size = new System.Drawing.Size(62, 23);
            this.L_USUTM.TabIndex = 4;
            this.L_USUTM.Text = "L_USUTM";
            this.L_USUTM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.L_USUTM.Visible = false;
            // 
            // L_CA_Sync
            // 
            this.L_CA_Sync.AutoSize = true;
            this.L_CA_Sync.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_CA_Sync.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_CA_Sync.Location = new System.Drawing.Point(244, 9);
            this.L_CA_Sync.Name = "L_CA_Sync";
            this.L_CA_Sync.Size = new System.Drawing.Size(107, 23);
            this.L_CA_Sync.TabIndex = 3;
            this.L_CA_Sync.Text = "Нет синхронизации";
            this.L_CA_Sync.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_CA_Ready
            // 
            this.L_CA_Ready.AutoSize = true;
            this.L_CA_Ready.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_CA_Ready.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_CA_Ready.Location = new System.Drawing.Point(376, 11);
            this.L_CA_Ready.Name = "L_CA_Ready";
            this.L_CA_Ready.Size = new System.Drawing.Size(163, 23);
            this.L_CA_Ready.TabIndex = 2;
            this.L_CA_Ready.Text = "Прервание CA-генератора";
            this.L_CA_Ready.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_VBS
            // 
            this.L_VBS.AutoSize = true;
            this.L_VBS.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_VBS.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_VBS.Location = new System.Drawing.Point(13, 9);
            this.L_VBS.Name = "L_VBS";
            this.L_VBS.Size = new System.Drawing.Size(145, 23);
            this.L_VBS.TabIndex = 1;
            this.L_VBS.Text = "Выбор блоков ВБС";
            this.L_VBS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_ACC_Cntrl
            // 
            this.L_ACC_Cntrl.AutoSize = true;
            this.L_ACC_Cntrl.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_ACC_Cntrl.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_ACC_Cntrl.Location = new System.Drawing.Point(454, 25);
            this.L_ACC_Cntrl.Name = "L_ACC_Cntrl";
            this.L_ACC_Cntrl.Size = new System.Drawing.Size(89, 23);
            this.L_ACC_Cntrl.TabIndex = 7;
            this.L_ACC_Cntrl.Text = "Защита АCС";
            this.L_ACC_Cntrl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_BL
            // 
            this.L_BL.AutoSize = true;
            this.L_BL.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_BL.ForeColor = System.Drawing.Color.Lime;
            this.L_BL.Location = new System.Drawing.Point(9, 22);
            this.L_BL.Name = "L_BL";
            this.L_BL.Size = new System.Drawing.Size(155, 23);
            this.L_BL.TabIndex = 9;
            this.L_BL.Text = "Выбор блоки ISSF";
            this.L_BL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_GB_Range
            // 
            this.L_GB_Range.AutoSize = true;
            this.L_GB_Range.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_GB_Range.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L_GB_Range.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_GB_Range.Location = new System.Drawing.Point(326, 16);
            this.L_GB_Range.Name = "L_GB_Range";
            this.L_GB_Range.Size = new System.Drawing.Size(82, 18);
            this.L_GB_Range.TabIndex = 10;
            this.L_GB_Range.Text = "Диапазон";
            this.L_GB_Range.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_Strt
            // 
            this.L_Strt.AutoSize = true;
            this.L_Strt.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_Strt.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_Strt.Location = new System.Drawing.Point(8, 20);
            this.L_Strt.Name = "L_Strt";
            this.L_Strt.Size = new System.Drawing.Size(36, 23);
            this.L_Strt.TabIndex = 11;
            this.L_Strt.Text = "Старт";
            this.L_Strt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L_Ready
            // 
            this.L_Ready.AutoSize = true;
            this.L_Ready.Cursor = System.Windows.Forms.Cursors.Default;
            this.L_Ready.ForeColor = System.Drawing.Color.OrangeRed;
            this.L_Ready.Location = new System.Drawing.Point(86, 26);
            this.L_Ready.Name = "L_Ready";
            this.L_Ready.Size = new System.Drawing.Size(78, 23);
            this.L_Ready.TabIndex = 12;
            this.L_Ready.Text = "Готовность";
            this.L_Ready.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnl_Status
            // 
            this.pnl_Status.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            this.pnl_Status.Location = new System.Drawing.Point(3, 3);
            this.pnl_Status.Name = "pnl_Status";
            this.pnl_Status.Size = new System.Drawing.Size(20, 20);
            this.pnl_Status.TabIndex = 3;
            // 
            // Mrk9T_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnl_Status);
            this.Controls.Add(this.GB_IKI_SRK142);
            this.Name = "Mrk9T_Control";
            this.Size = new System.Drawing.Size(709, 111);
            this.Load += new System.EventHandler(this.Mrk9T_Control_Load);
            this.GB_IKI_SRK142.ResumeLayout(false);
            this.GB_IKI_SRK142.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox GB_IKI_SRK142;
        private System.Windows.Forms.Label L_GB_Stab;
        private System.Windows.Forms.Label L_VBS_Stab;
        private System.Windows.Forms.Label L_BL_Stab;
        private System.Windows.Forms.Label L_CA_Stab;
        private System.Windows.Forms.Label L_Prd;
        private System.Windows.Forms.Label L_Sinhr;
        private System.Windows.Forms.Label L_UA1CorSko;
        private System.Windows.Forms.Label L_C1K70Brk;
        private System.Windows.Forms.Label L_UCBnd;
        private System.Windows.Forms.Label L_USUTM;
        private System.Windows.Forms.Label L_CA_Sync;
        private System.Windows.Forms.Label L_CA_Ready;
        private System.Windows.Forms.Label L_VBS;
        private System.Windows.Forms.Label L_ACC_Cntrl;
        private System.Windows.Forms.Label L_BL;
        private System.Windows.Forms.Label L_GB_Range;
        private System.Windows.Forms.Label L_Strt;
        private System.Windows.Forms.Label L_Ready;
        private System.Windows.Forms.Panel pnl_Status;

    }
}
