/*
 * Shows a read-only, colour-coded event log in a rich text box that fills the control. Each entry
 * is a blue timestamp followed by its text in the entry's own colour. Entries arrive one at a
 * time, as a list, or from a text-message event handler.
 */
namespace Brideno.Controls
{
    using Brideno;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class RegistratorEventsControl : UserControl
    {
        private IContainer components;
        private RichTextBox logsOut;

        public RegistratorEventsControl()
        {
            this.InitializeComponent();
        }

        public void AddOutput(RegEvent e)
        {
            // Past 100000 characters the whole log is cleared before appending, which caps its
            // size but discards every earlier entry.
            if (this.logsOut.Text.Length > 100000)
            {
                this.logsOut.Text = "";
            }
            // SelectionColor colours the text appended next, so it is set before each AppendText.
            this.logsOut.SelectionColor = Color.Blue;
            this.logsOut.AppendText(e.Time.ToLongTimeString() + "   ");
            this.logsOut.SelectionColor = e.Color;
            this.logsOut.AppendText(e.Text + "\r\n");
            // Moving the caret to the end lets ScrollToCaret bring the newest entry into view.
            this.logsOut.SelectionStart = this.logsOut.Text.Length;
            this.logsOut.ScrollToCaret();
        }

        public void SetEvents(List<RegEvent> events)
        {
            foreach (RegEvent event2 in events)
            {
                this.AddOutput(event2);
            }
        }

        public void V3_TextMessage(object sender, TextMessageEventArgs e)
        {
            // The event can still fire after the control is disposed, and this check keeps it from
            // writing to the disposed text box.
            if (base.IsDisposed)
            {
                return;
            }
            this.AddOutput(new RegEvent(e.Message, e.Icon));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.logsOut = new RichTextBox();
            this.SuspendLayout();
            this.logsOut.Dock = DockStyle.Fill;
            this.logsOut.Font = new Font("Bookman Old Style", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.logsOut.Location = new Point(0, 0);
            this.logsOut.Name = "logsOut";
            this.logsOut.ReadOnly = true;
            this.logsOut.Size = new Size(0x27d, 0x1c6);
            this.logsOut.TabIndex = 8;
            this.logsOut.Text = "";
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logsOut);
            this.Name = "RegistratorEventsControl";
            this.Size = new Size(0x27d, 0x1c6);
            this.ResumeLayout(false);
        }
    }
}
