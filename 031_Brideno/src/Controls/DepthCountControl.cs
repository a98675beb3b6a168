/*
 * Shows five readings from a RegData record (counter, depth, nabeg, speed and mark) as captioned
 * values inside a group box.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Controls
{
    public class DepthCountControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox;
        private Brideno.Controls.ValueItemControl Counter_valueItem;
        private Brideno.Controls.ValueItemControl Nabeg_valueItem;
        private Brideno.Controls.ValueItemControl Depth_valueItem;
        private Brideno.Controls.ValueItemControl MM_valueItem;
        private Brideno.Controls.ValueItemControl Speed_valueItem;

        public DepthCountControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites every displayed value from d on each call. Speed is rounded to one decimal,
        /// so 12.36 shows as "12.4" with the current culture's separator, while the other fields
        /// use their default ToString.
        /// </summary>
        public void SetData(Brideno.RegData d)
        {
            Counter_valueItem.Value = d.Counter.ToString();
            Depth_valueItem.Value = d.Depth_M.ToString();
            Nabeg_valueItem.Value = d.Nabeg.ToString();
            Speed_valueItem.Value = d.Speed.ToString("0.0");
            MM_valueItem.Value = d.Mark.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.MM_valueItem = new Brideno.Controls.ValueItemControl();
            this.Speed_valueItem = new Brideno.Controls.ValueItemControl();
            this.Counter_valueItem = new Brideno.Controls.ValueItemControl();
            this.Nabeg_valueItem = new Brideno.Controls.ValueItemControl();
            this.Depth_valueItem = new Brideno.Controls.ValueItemControl();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.MM_valueItem);
            this.groupBox.Controls.Add(this.Speed_valueItem);
            this.groupBox.Controls.Add(this.Counter_valueItem);
            this.groupBox.Controls.Add(this.Nabeg_valueItem);
            this.groupBox.Controls.Add(this.Depth_valueItem);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(201, 170);
            this.groupBox.TabIndex = 4;
            this.groupBox.TabStop = false;
            // 
            // MM_valueItem
            // 
            this.MM_valueItem.Caption = "Манг. метка";
            this.MM_valueItem.Location = new System.Drawing.Point(6, 128);
            this.MM_valueItem.Name = "MM_valueItem";
            this.MM_valueItem.Size = new System.Drawing.Size(137, 20);
            this.MM_valueItem.TabIndex = 3;
            this.MM_valueItem.Value = "";
            // 
            // Speed_valueItem
            // 
            this.Speed_valueItem.Caption = "Скорость (м/ч)";
            this.Speed_valueItem.Location = new System.Drawing.Point(4, 98);
            this.Speed_valueItem.Name = "Speed_valueItem";
            this.Speed_valueItem.Size = new System.Drawing.Size(139, 20);
            this.Speed_valueItem.TabIndex = 2;
            this.Speed_valueItem.Value = "";
            // 
            // Counter_valueItem
            // 
            this.Counter_valueItem.Caption = "Счётчик";
            this.Counter_valueItem.Location = new System.Drawing.Point(4, 68);
            this.Counter_valueItem.Name = "Counter_valueItem";
            this.Counter_valueItem.Size = new System.Drawing.Size(139, 20);
            this.Counter_valueItem.TabIndex = 1;
            this.Counter_valueItem.Value = "";
            // 
            // Nabeg_valueItem
            // 
            this.Nabeg_valueItem.Caption = "Набег (м)";
            this.Nabeg_valueItem.Location = new System.Drawing.Point(6, 38);
            this.Nabeg_valueItem.Name = "Nabeg_valueItem";
            this.Nabeg_valueItem.Size = new System.Drawing.Size(137, 20);
            this.Nabeg_valueItem.TabIndex = 0;
            this.Nabeg_valueItem.Value = "";
            // 
            // Depth_valueItem
            // 
            this.Depth_valueItem.Caption = "Глубина (м)";
            this.Depth_valueItem.Location = new System.Drawing.Point(6, 8);
            this.Depth_valueItem.Name = "Depth_valueItem";
            this.Depth_valueItem.Size = new System.Drawing.Size(137, 20);
            this.Depth_valueItem.TabIndex = 0;
            this.Depth_valueItem.Value = "";
            // 
            // DepthCountControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "DepthCountControl";
            this.Size = new System.Drawing.Size(201, 170);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
