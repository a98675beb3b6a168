/*
 * A WinForms user control with a captioned group box holding two buttons, each of which calls the
 * shared DialogAsm.Current.OpenClose. Each call passes the group box caption and the address given
 * at construction. The caption is read back on every click, so changing groupSub.Text later
 * changes the name that is sent.
 */
namespace Brideno.Plugins
{
    using Brideno;
    using Brideno.Plugins;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class DialogAsmItemOpenCloseControl : UserControl
    {
        /// <summary>
        /// Passed unchanged to every OpenClose call; it is set only in the constructor.
        /// </summary>
        private int adress;

        private IContainer components;
        private Button openBut;
        private Button closeBut;
        private GroupBox groupSub;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogAsmItemOpenCloseControl(string name, int adress)
        {
            this.InitializeComponent();
            // The name is kept only as the group box caption, and both click handlers read it from
            // there.
            this.groupSub.Text = name;
            this.adress = adress;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void openBut_Click(object sender, EventArgs e)
        {
            // The open button passes true and the close button passes false; both send the same
            // name and address.
            DialogAsm.Current.OpenClose(this.groupSub.Text, this.adress, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void closeBut_Click(object sender, EventArgs e)
        {
            DialogAsm.Current.OpenClose(this.groupSub.Text, this.adress, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DialogAsmItemOpenCloseControl_Load(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Nothing in InitializeComponent assigns components, so it stays null and this
                // branch does nothing. The child controls are disposed through base.Dispose.
                IContainer container = this.components;
                if (container != null)
                {
                    container.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.openBut = new Button();
            this.closeBut = new Button();
            this.groupSub = new GroupBox();
            this.groupSub.SuspendLayout();
            base.SuspendLayout();
            this.openBut.Location = new Point(6, 19);
            this.openBut.Name = "openBut";
            this.openBut.Size = new Size(114, 23);
            this.openBut.TabIndex = 0;
            this.openBut.Text = "Открыть";
            this.openBut.UseVisualStyleBackColor = true;
            this.openBut.Click += new EventHandler(this.openBut_Click);
            this.closeBut.Location = new Point(6, 48);
            this.closeBut.Name = "closeBut";
            this.closeBut.Size = new Size(114, 23);
            this.closeBut.TabIndex = 1;
            this.closeBut.Text = "Закрыть";
            this.closeBut.UseVisualStyleBackColor = true;
            this.closeBut.Click += new EventHandler(this.closeBut_Click);
            this.groupSub.Controls.Add(this.openBut);
            this.groupSub.Controls.Add(this.closeBut);
            this.groupSub.Dock = DockStyle.Fill;
            this.groupSub.Location = new Point(0, 0);
            this.groupSub.Name = "groupSub";
            this.groupSub.Size = new Size(126, 88);
            this.groupSub.TabIndex = 3;
            this.groupSub.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupSub);
            base.Name = "DialogAsmItemOpenCloseControl";
            base.Size = new Size(126, 88);
            this.groupSub.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
