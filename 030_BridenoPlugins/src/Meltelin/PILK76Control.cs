/*
 * Power panel with two mutually exclusive buttons. It starts with the ПСК-334 button disabled and
 * the red label hidden, so Асин is the first action offered. Each click disables the pressed
 * button and enables the other, shows or hides the label, and raises ON_OFF_Clicked with the new
 * state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins.Meltelin
{
    public class PILK76Control : UserControl
    {
        /// <summary>
        /// Handlers get the state as a boxed bool in the sender argument, not as this control: true
        /// after Асин and false after ПСК-334. The EventArgs is always Empty.
        /// </summary>
        public event EventHandler<EventArgs> ON_OFF_Clicked;
        private IContainer components;
        private GroupBox Power;
        private Button SW_PILK76;
        private Button SW_Ansyn;
        private Label lb_PILK76;

        public PILK76Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because the pressed button is disabled, the same state can't be reported twice in a row.
        /// </summary>
        private void SW_PILK76_Click(object sender, EventArgs e)
        {
            SW_Ansyn.Enabled = true;
            SW_PILK76.Enabled = false;

            lb_PILK76.Visible = false;

            ON_OFF_Clicked?.Invoke(false, EventArgs.Empty);
        }

        private void SW_Ansyn_Click(object sender, EventArgs e)
        {
            SW_Ansyn.Enabled = false;
            SW_PILK76.Enabled = true;

            lb_PILK76.Visible = true;

            ON_OFF_Clicked?.Invoke(true, EventArgs.Empty);
        }

        #region Component Designer generated code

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
            Power = new GroupBox();
            SW_Ansyn = new Button();
            SW_PILK76 = new Button();
            lb_PILK76 = new Label();
            Power.SuspendLayout();
            SuspendLayout();
            // 
            // Power
            // 
            Power.Controls.Add(lb_PILK76);
            Power.Controls.Add(SW_PILK76);
            Power.Controls.Add(SW_Ansyn);
            Power.Dock = DockStyle.Fill;
            Power.Location = new Point(0, 0);
            Power.Name = "Power";
            Power.Size = new Size(89, 102);
            Power.TabIndex = 0;
            Power.TabStop = false;
            Power.Text = "Питание";
            // 
            // SW_Ansyn
            // 
            SW_Ansyn.Location = new Point(6, 37);
            SW_Ansyn.Name = "SW_Ansyn";
            SW_Ansyn.Size = new Size(75, 23);
            SW_Ansyn.TabIndex = 0;
            SW_Ansyn.Text = "Асин";
            SW_Ansyn.UseVisualStyleBackColor = true;
            SW_Ansyn.Click += SW_Ansyn_Click;
            // 
            // SW_PILK76
            // 
            SW_PILK76.Enabled = false;
            SW_PILK76.Location = new Point(6, 66);
            SW_PILK76.Name = "SW_PILK76";
            SW_PILK76.Size = new Size(75, 23);
            SW_PILK76.TabIndex = 0;
            SW_PILK76.Text = "ПСК-334";
            SW_PILK76.UseVisualStyleBackColor = true;
            SW_PILK76.Click += SW_PILK76_Click;
            // 
            // lb_PILK76
            // 
            lb_PILK76.AutoSize = true;
            lb_PILK76.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
            lb_PILK76.ForeColor = Color.Red;
            lb_PILK76.Location = new Point(6, 16);
            lb_PILK76.Name = "lb_PILK76";
            lb_PILK76.Size = new Size(58, 13);
            lb_PILK76.TabIndex = 1;
            lb_PILK76.Text = "ИП вкл.!";
            lb_PILK76.Visible = false;
            // 
            // PILK76Control
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(Power);
            Name = "PILK76Control";
            Size = new Size(89, 102);
            Tag = "ПИЛК-76";
            Power.ResumeLayout(false);
            Power.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        #endregion
    }
}
