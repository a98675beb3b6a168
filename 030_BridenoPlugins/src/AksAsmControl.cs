/*
 * A WinForms panel that shows link status, supply voltage and a recording indicator, and passes
 * button clicks to AksAsm.Current when it is non-null. The ASM buttons act on every AKC_OpenClose
 * tool instead. Outside code pushes state in through SetReceiveState, SetState and SetRecording.
 * SetState keeps the last status word in lastState, so the record glyph is redrawn only when that
 * word changes. The constructor reads the open/close tool count once, so the ASM group's
 * visibility does not follow later changes.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Brideno.Plugins
{
    public partial class AksAsmControl : UserControl
    {
        /// <summary>
        /// Last status word passed to SetState. 65535 is a sentinel that forces the next call to
        /// redraw the record glyph; it is set in the constructor and whenever the last receive
        /// failed.
        /// </summary>
        private int lastState;
        private IContainer components;
        private Button readAsmButton;
        private Label receiveStateLabel;
        private Label receiveCaptionLabel;
        private Label voltageCaptionLabel;
        private Label recordStateLabel;
        private Button disableModuleButton;
        private Button enableAllButton;
        private GroupBox moduleGroupBox;
        private Button asmModeButton1;
        private Button asmModeButton2;
        private Button asmModeButton3;
        private GroupBox asmGroupBox;
        private Label recordCaptionLabel;
        public Panel Buttons_panel;
        private RichTextBox voltageTextBox;
        private Button readClbsButton;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AksAsmControl()
        {
            InitializeComponent();
            lastState = 65535;
            asmGroupBox.Visible = AKC_OpenClose.OpenCloseControls.Count > 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readAsmButton_Click(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                AksAsm.Current.ReadAsm();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetReceiveState(bool ok)
        {
            // One flag enables the read button and both group boxes together, so the module and
            // ASM commands stay unavailable until a receive succeeds. On failure the label text is
            // cleared and only its colour changes to red.
            moduleGroupBox.Enabled = (asmGroupBox.Enabled = (readAsmButton.Enabled = ok));
            receiveStateLabel.Text = (ok ? "OK" : "");
            receiveStateLabel.ForeColor = (ok ? System.Drawing.Color.Green : System.Drawing.Color.Red);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetState(double u, int rs, bool ok)
        {
            // Bits 5, 6 and 8 of the status word choose the glyph. For example, rs = 0x100 has bit
            // 5 clear and bit 8 set, so the bit-8 branch below overwrites the green glyph with a
            // red one.
            bool bit5Clear = (rs >> 5 & 1) == 0;
            bool bit6Set = (rs >> 6 & 1) == 1;
            bool bit8Set = (rs >> 8 & 1) == 1;
            if (lastState != rs)
            {
                recordStateLabel.ForeColor = System.Drawing.Color.Black;
                if (bit5Clear)
                {
                    recordStateLabel.Text = "▮";
                    recordStateLabel.ForeColor = System.Drawing.Color.Green;
                }
                else
                {
                    recordStateLabel.Text = "";
                }
                if (bit8Set)
                {
                    recordStateLabel.Text = "▐";
                    recordStateLabel.ForeColor = System.Drawing.Color.Red;
                }
                // This test runs last, so bit 6 wins over both earlier cases.
                if (bit6Set)
                {
                    recordStateLabel.Text = "◢";
                    recordStateLabel.ForeColor = System.Drawing.Color.Red;
                }
            }
            lastState = rs;
            string text;
            if (ok)
            {
                // The cast truncates toward zero, so 229.9 is shown as "229 V".
                int volts = (int)u;
                text = string.Concat(volts.ToString(), " V");
            }
            else
            {
                text = "";
            }
            Color color = System.Drawing.Color.Black;
            // The colour bands are: red below 160, yellow-green from 160 to under 180, green from
            // 180 to 240 inclusive, and red above 240. For example, 175.0 fails the first test and
            // passes the second. The colour is set even when ok is false, though the text is then
            // empty.
            if (u < 160.0)
            {
                color = System.Drawing.Color.Red;
            }
            else if (u < 180.0)
            {
                color = System.Drawing.Color.YellowGreen;
            }
            else if (u > 240.0)
            {
                color = System.Drawing.Color.Red;
            }
            else
            {
                color = System.Drawing.Color.Green;
            }
            // This runs after the change test, so it overrides any glyph drawn above. A failed
            // receive clears both displays and resets lastState to the sentinel, so the glyph is
            // redrawn on the next good receive even if the status word is unchanged.
            if (!AksAsm.LastReceiveOK)
            {
                recordStateLabel.Text = "";
                text = "";
                lastState = 65535;
            }
            else if (AksAsm.Recording && !bit5Clear)
            {
                // While recording with bit 5 set, the dots replace the chosen glyph on every call,
                // not only when the word changes.
                recordStateLabel.Text = "...";
                recordStateLabel.ForeColor = System.Drawing.Color.Red;
            }
            voltageTextBox.Text = text;
            voltageTextBox.ForeColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void disableModuleButton_Click(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                AksAsm.Current.DisableModule();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void enableAllButton_Click(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                AksAsm.Current.EnableAll();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void asmModeButton1_Click(object sender, EventArgs e)
        {
            SetAsm(AsmMode.Mode1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void asmModeButton2_Click(object sender, EventArgs e)
        {
            SetAsm(AsmMode.Mode2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void asmModeButton3_Click(object sender, EventArgs e)
        {
            SetAsm(AsmMode.Mode3);
        }

        public enum AsmMode { Mode1, Mode2, Mode3 }

        /// <summary>
        /// The ASM buttons 1..3 (shown with more than one open/close tool) open, close or cancel
        /// every AKC_OpenClose tool.
        /// </summary>
        void SetAsm(AsmMode mode)
        {
            foreach (var oc in AKC_OpenClose.OpenCloseControls.Values)
            {
                // Mode1 opens, Mode2 closes and any other value cancels. Each tool gets the same
                // command, in the dictionary's enumeration order.
                if (mode == AsmMode.Mode1) oc.Open();
                else if (mode == AsmMode.Mode2) oc.Close();
                else oc.Cancel();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readClbsButton_Click(object sender, EventArgs e)
        {
            if (AksAsm.Current != null)
            {
                AksAsm.Current.ReadClbs();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRecording(bool rec)
        {
            // Reading clbs is blocked while a recording is running.
            readClbsButton.Enabled = !rec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it can be null here;
            // base.Dispose still runs either way.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The read button and both group boxes start disabled, so they stay inert until
        /// SetReceiveState(true) is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            readAsmButton = new Button();
            receiveStateLabel = new Label();
            receiveCaptionLabel = new Label();
            voltageCaptionLabel = new Label();
            recordStateLabel = new Label();
            disableModuleButton = new Button();
            enableAllButton = new Button();
            moduleGroupBox = new GroupBox();
            asmModeButton1 = new Button();
            asmModeButton2 = new Button();
            asmModeButton3 = new Button();
            asmGroupBox = new GroupBox();
            recordCaptionLabel = new Label();
            Buttons_panel = new Panel();
            voltageTextBox = new RichTextBox();
            readClbsButton = new Button();
            moduleGroupBox.SuspendLayout();
            asmGroupBox.SuspendLayout();
            Buttons_panel.SuspendLayout();
            SuspendLayout();
            // readAsmButton
            readAsmButton.Enabled = false;
            readAsmButton.Location = new Point(3, 3);
            readAsmButton.Name = "readAsmButton";
            readAsmButton.Size = new Size(93, 50);
            readAsmButton.TabIndex = 0;
            readAsmButton.TabStop = false;
            readAsmButton.Text = "Read";
            readAsmButton.UseVisualStyleBackColor = true;
            readAsmButton.Click += new EventHandler(readAsmButton_Click);
            // receiveStateLabel
            receiveStateLabel.AutoSize = true;
            receiveStateLabel.CausesValidation = false;
            receiveStateLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            receiveStateLabel.Location = new Point(49, 0);
            receiveStateLabel.Name = "receiveStateLabel";
            receiveStateLabel.Size = new Size(18, 16);
            receiveStateLabel.TabIndex = 8;
            receiveStateLabel.Text = "";
            // receiveCaptionLabel
            receiveCaptionLabel.AutoSize = true;
            receiveCaptionLabel.CausesValidation = false;
            receiveCaptionLabel.Location = new Point(3, 0);
            receiveCaptionLabel.Name = "receiveCaptionLabel";
            receiveCaptionLabel.Size = new Size(44, 13);
            receiveCaptionLabel.TabIndex = 7;
            receiveCaptionLabel.Text = "Receive:";
            // voltageCaptionLabel
            voltageCaptionLabel.AutoSize = true;
            voltageCaptionLabel.CausesValidation = false;
            voltageCaptionLabel.Location = new Point(9, 165);
            voltageCaptionLabel.Name = "voltageCaptionLabel";
            voltageCaptionLabel.Size = new Size(113, 13);
            voltageCaptionLabel.TabIndex = 9;
            voltageCaptionLabel.Text = "Supply voltage:";
            // recordStateLabel
            recordStateLabel.AutoSize = true;
            recordStateLabel.CausesValidation = false;
            recordStateLabel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            recordStateLabel.Location = new Point(11, 200);
            recordStateLabel.Name = "recordStateLabel";
            recordStateLabel.Size = new Size(17, 15);
            recordStateLabel.TabIndex = 11;
            recordStateLabel.Text = "";
            // disableModuleButton
            disableModuleButton.Location = new Point(6, 15);
            disableModuleButton.Name = "disableModuleButton";
            disableModuleButton.Size = new Size(93, 41);
            disableModuleButton.TabIndex = 12;
            disableModuleButton.TabStop = false;
            disableModuleButton.Text = "Disable module";
            disableModuleButton.UseVisualStyleBackColor = true;
            disableModuleButton.Click += new EventHandler(disableModuleButton_Click);
            // enableAllButton
            enableAllButton.Location = new Point(6, 57);
            enableAllButton.Name = "enableAllButton";
            enableAllButton.Size = new Size(93, 23);
            enableAllButton.TabIndex = 13;
            enableAllButton.TabStop = false;
            enableAllButton.Text = "Enable all";
            enableAllButton.UseVisualStyleBackColor = true;
            enableAllButton.Click += new EventHandler(enableAllButton_Click);
            // moduleGroupBox
            moduleGroupBox.Controls.Add(enableAllButton);
            moduleGroupBox.Controls.Add(disableModuleButton);
            moduleGroupBox.Enabled = false;
            moduleGroupBox.Location = new Point(-3, 59);
            moduleGroupBox.Name = "moduleGroupBox";
            moduleGroupBox.Size = new Size(107, 87);
            moduleGroupBox.TabIndex = 14;
            moduleGroupBox.TabStop = false;
            // asmModeButton1
            asmModeButton1.CausesValidation = false;
            asmModeButton1.Location = new Point(6, 19);
            asmModeButton1.Name = "asmModeButton1";
            asmModeButton1.Size = new Size(72, 36);
            asmModeButton1.TabIndex = 15;
            asmModeButton1.TabStop = false;
            asmModeButton1.Text = "1";
            asmModeButton1.UseVisualStyleBackColor = true;
            asmModeButton1.Click += new EventHandler(asmModeButton1_Click);
            // asmModeButton2
            asmModeButton2.CausesValidation = false;
            asmModeButton2.Location = new Point(83, 19);
            asmModeButton2.Name = "asmModeButton2";
            asmModeButton2.Size = new Size(72, 36);
            asmModeButton2.TabIndex = 16;
            asmModeButton2.TabStop = false;
            asmModeButton2.Text = "2";
            asmModeButton2.UseVisualStyleBackColor = true;
            asmModeButton2.Click += new EventHandler(asmModeButton2_Click);
            // asmModeButton3
            asmModeButton3.CausesValidation = false;
            asmModeButton3.Location = new Point(166, 19);
            asmModeButton3.Name = "asmModeButton3";
            asmModeButton3.Size = new Size(72, 36);
            asmModeButton3.TabIndex = 17;
            asmModeButton3.TabStop = false;
            asmModeButton3.Text = "3";
            asmModeButton3.UseVisualStyleBackColor = true;
            asmModeButton3.Click += new EventHandler(asmModeButton3_Click);
            // asmGroupBox
            asmGroupBox.CausesValidation = false;
            asmGroupBox.Controls.Add(asmModeButton1);
            asmGroupBox.Controls.Add(asmModeButton3);
            asmGroupBox.Controls.Add(asmModeButton2);
            asmGroupBox.Enabled = false;
            asmGroupBox.Location = new Point(6, 230);
            asmGroupBox.Name = "asmGroupBox";
            asmGroupBox.Size = new Size(245, 62);
            asmGroupBox.TabIndex = 18;
            asmGroupBox.TabStop = false;
            asmGroupBox.Text = "ASM";
            // recordCaptionLabel
            recordCaptionLabel.AutoSize = true;
            recordCaptionLabel.CausesValidation = false;
            recordCaptionLabel.Location = new Point(10, 186);
            recordCaptionLabel.Name = "recordCaptionLabel";
            recordCaptionLabel.Size = new Size(95, 13);
            recordCaptionLabel.TabIndex = 19;
            recordCaptionLabel.Text = "Recording:";
            // Buttons_panel
            Buttons_panel.CausesValidation = false;
            Buttons_panel.Controls.Add(readAsmButton);
            Buttons_panel.Controls.Add(moduleGroupBox);
            Buttons_panel.Location = new Point(6, 16);
            Buttons_panel.Name = "Buttons_panel";
            Buttons_panel.Size = new Size(116, 143);
            Buttons_panel.TabIndex = 20;
            // voltageTextBox
            voltageTextBox.BorderStyle = BorderStyle.None;
            voltageTextBox.HideSelection = false;
            voltageTextBox.Location = new Point(128, 165);
            voltageTextBox.Multiline = false;
            voltageTextBox.Name = "voltageTextBox";
            voltageTextBox.ReadOnly = true;
            voltageTextBox.Size = new Size(74, 13);
            voltageTextBox.TabIndex = 21;
            voltageTextBox.TabStop = false;
            voltageTextBox.Text = "";
            // readClbsButton
            readClbsButton.Location = new Point(138, 19);
            readClbsButton.Name = "readClbsButton";
            readClbsButton.Size = new Size(75, 50);
            readClbsButton.TabIndex = 22;
            readClbsButton.Text = "Read clbs";
            readClbsButton.UseVisualStyleBackColor = true;
            readClbsButton.Click += new EventHandler(readClbsButton_Click);
            // AksAsmControl
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CausesValidation = false;
            Controls.Add(readClbsButton);
            Controls.Add(voltageTextBox);
            Controls.Add(Buttons_panel);
            Controls.Add(recordCaptionLabel);
            Controls.Add(asmGroupBox);
            Controls.Add(recordStateLabel);
            Controls.Add(voltageCaptionLabel);
            Controls.Add(receiveStateLabel);
            Controls.Add(receiveCaptionLabel);
            Name = "AksAsmControl";
            Size = new Size(260, 299);
            Tag = "AksAsm";
            moduleGroupBox.ResumeLayout(false);
            asmGroupBox.ResumeLayout(false);
            Buttons_panel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
