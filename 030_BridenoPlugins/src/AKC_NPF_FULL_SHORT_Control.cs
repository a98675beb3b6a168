/*
 * Shows the state and full/short mode of one addressed device from registered channel data, and
 * lets the user switch that mode by sending text commands through the registrator. SetData
 * refreshes the labels from channels named after Mnem. The buttons send a command, block for a
 * fixed delay, then ask the current AksAsm to read back. Pressing Full first asks every other
 * control in the shared FullShortControls map to drop to short mode.
 */
using Brideno.Plugins;
using Brideno;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_NPF_FULL_SHORT_Control : UserControl
    {
        /// <summary>
        /// Formatted as three digits in each command, so address 7 with "CM" sends "ADR007,CM".
        /// </summary>
        public int Adress;
        public string ToolName;
        public string Mnem;
        bool _currentFullMode;
        IContainer components;
        Label labelModeCaption;
        Panel panel1;
        Button button3;
        Button button1;
        Label labelMode;
        Label labelStatus;
        Label labelStatusCaption;

        public bool CurrentFullMode
        {
            get { return _currentFullMode;}
            set 
            { _currentFullMode = value;
            }
        }
        /// <summary>
        /// Sends "CC" and waits one second only when the last read mode was full, so the other
        /// devices are switched one after another.
        /// </summary>
        public void MakeShortMode()
        {
            if (CurrentFullMode)
            {
                WriteAsm("CC");
                Thread.Sleep(1000);
            }
        }
        public AKC_NPF_FULL_SHORT_Control()
        {
            InitializeComponent();
           
        }


        public void SetData(RegistredData data)
        {
            Enabled = AksAsm.LastReceiveOK;
            UpdateMode(data);
            string mnem = "AKC_" + Mnem + "_STATE";
            if (!data.Chanels.ContainsKey(mnem))
            {
                labelStatus.ForeColor = Color.Black;
                labelStatus.Text = "";
                return;
            }
            // State 0 with a good last receive shows OK; any other value, or a failed receive,
            // shows the number, e.g. ERR(3).
            int state = (int)data.Chanels[mnem];
            if (state == 0 && AksAsm.LastReceiveOK)
            {
                labelStatus.ForeColor = Color.Green;
                labelStatus.Text = "OK";
            }
            else
            {
                labelStatus.ForeColor = Color.Red;
                labelStatus.Text = "ERR(" + state.ToString() + ")";
            }
        }
        void UpdateMode(RegistredData data)
        {
            string mnem = "AKC_" + Mnem + "_MODE";
            int mode = -1;
            if (data.Chanels.ContainsKey(mnem))
            {
                mode = (int)data.Chanels[mnem];
                // Mode 0 means full. The buttons change only when the channel is present and
                // otherwise keep their previous state.
                CurrentFullMode = mode == 0;
                button1.Enabled = CurrentFullMode;
                button3.Enabled = !CurrentFullMode;
            }
            if ((mode == 0 || mode == 1) && AksAsm.LastReceiveOK)
                labelMode.Text = mode == 0 ? "Full" : "Short";
            else
                labelMode.Text = "";
        }
        void SetState(string a)
        {
            // The panel stays disabled through the three-second wait so the buttons can't be
            // clicked again; DoEvents lets pending UI messages run before the read-back.
            panel1.Enabled = false;
            WriteAsm(a);
            Thread.Sleep(3000);
            Application.DoEvents();
            if (AksAsm.Current != null)
                AksAsm.Current.ReadAsm();
            panel1.Enabled = true;
        }
        public void SetMode(bool full)
        {
            if (full)
                SetState("CM");
            else
                SetState("CC");
        }
        void button3_Click(object sender, EventArgs e)
        {
            // ToArray takes the keys other than this control's own address before any of those
            // controls are called.
            foreach (var k in AKC_NPF_FULL_SHORT.FullShortControls.Keys.Where(a=>a!=Adress).ToArray()) AKC_NPF_FULL_SHORT.FullShortControls[k].MakeShortMode();
            SetMode(true);
        }
        void button1_Click(object sender, EventArgs e)
        {
            SetMode(false);
        }
        void WriteAsm(string asm)
        {
            // Does nothing when not connected or when the registrator isn't a VulcanRegistrator.
            if(!Registrator.CurrentConnected) return;
            if (Registrator.Current is VulcanRegistrator)
                Registrator.SendRegComand(new RegCommand("ADR" + Adress.ToString("000")+","+asm), this);
        }
        public void SetRegistringState(bool on)
        {
            // Mode buttons are locked while registering is on.
            panel1.Enabled = !on;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            labelModeCaption = new Label();
            panel1 = new Panel();
            button3 = new Button();
            button1 = new Button();
            labelMode = new Label();
            labelStatus = new Label();
            labelStatusCaption = new Label();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // labelModeCaption
            // 
            labelModeCaption.AutoSize = true;
            labelModeCaption.Location = new Point(3, 21);
            labelModeCaption.Name = "labelModeCaption";
            labelModeCaption.Size = new Size(45, 13);
            labelModeCaption.TabIndex = 13;
            labelModeCaption.Text = "Mode:";
            // 
            // panel1
            // 
            panel1.Controls.Add(button3);
            panel1.Controls.Add(button1);
            panel1.Location = new Point(1, 38);
            panel1.Name = "panel1";
            panel1.Size = new Size(174, 30);
            panel1.TabIndex = 12;
            // 
            // button3
            // 
            button3.Location = new Point(90, 3);
            button3.Name = "button3";
            button3.Size = new Size(79, 23);
            button3.TabIndex = 4;
            button3.Text = "Full";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // 
            // button1
            // 
            button1.Location = new Point(3, 3);
            button1.Name = "button1";
            button1.Size = new Size(81, 23);
            button1.TabIndex = 3;
            button1.Text = "Short";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // labelMode
            // 
            labelMode.AutoSize = true;
            labelMode.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            labelMode.Location = new Point(49, 19);
            labelMode.Name = "labelMode";
            labelMode.Size = new Size(18, 16);
            labelMode.TabIndex = 10;
            labelMode.Text = "";
            // 
            // labelStatus
            // 
            labelStatus.AutoSize = true;
            labelStatus.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            labelStatus.Location = new Point(49, 0);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(18, 16);
            labelStatus.TabIndex = 11;
            labelStatus.Text = "";
            // 
            // labelStatusCaption
            // 
            labelStatusCaption.AutoSize = true;
            labelStatusCaption.Location = new Point(3, 0);
            labelStatusCaption.Name = "labelStatusCaption";
            labelStatusCaption.Size = new Size(44, 13);
            labelStatusCaption.TabIndex = 9;
            labelStatusCaption.Text = "State:";
            // 
            // AKC_NPF_FULL_SHORT_Control
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelModeCaption);
            Controls.Add(panel1);
            Controls.Add(labelMode);
            Controls.Add(labelStatus);
            Controls.Add(labelStatusCaption);
            Name = "AKC_NPF_FULL_SHORT_Control";
            Size = new Size(179, 71);
            Tag = "FULL_SHORT";
            panel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
