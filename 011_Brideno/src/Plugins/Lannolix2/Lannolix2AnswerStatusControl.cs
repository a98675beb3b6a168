/*
 * A WinForms panel that shows a caption line and three coloured status lines inside a group box
 * that fills the control. Callers either set each line directly with SetStatus1..3 and Caption, or
 * pass reply counters to SetReceiveStatus, which turns them into text and colours. Clear resets
 * everything, and SetSerial writes to the same label as Caption, so whichever is called last wins.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Plugins.Lannolix2
{
    public class Lannolix2AnswerStatusControl : UserControl
    {
        /// <summary>
        /// Backing field for StatusVisible; setting it does not change the control's own Visible
        /// property.
        /// </summary>
        private bool _visible = false;
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox;
        private Label captionLabel;
        private Label label1;
        private Label label2;
        private Label status2Label;
        private Label status3Label;
        private Label status1Label;

        public Lannolix2AnswerStatusControl()
        {
            InitializeComponent();
        }
        public bool StatusVisible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public string Caption
        {
            get
            {
                return captionLabel.Text;
            }
            set
            {
                captionLabel.Text = value;
            }
        }

        /// <summary>
        /// Resets all three status colours to black, so a later SetReceiveStatus starts from a
        /// neutral look.
        /// </summary>
        public void Clear()
        {
            status1Label.Text = "";
            status2Label.Text = "";
            status3Label.Text = "";
            status1Label.ForeColor = Color.FromArgb(0, 0, 0);
            status2Label.ForeColor = Color.FromArgb(0, 0, 0);
            status3Label.ForeColor = Color.FromArgb(0, 0, 0);
            captionLabel.Text = "";
        }
        public void SetStatus1(string status, Color color)
        {
            status1Label.Text = status;
            status1Label.ForeColor = color;
        }

        public void SetStatus2(string status, Color color)
        {
            status2Label.Text = status;
            status2Label.ForeColor = color;
        }
        public void SetStatus3(string status, Color color)
        {
            status3Label.Text = status;
            status3Label.ForeColor = color;
        }
        /// <summary>
        /// Replaces any caption text; for example, 17 shows as "№: 17".
        /// </summary>
        public void SetSerial(int ser)
        {
            captionLabel.Text = "№: " + ser;
        }
        /// <summary>
        /// Returns false and leaves every label untouched when the control is disabled. Otherwise
        /// st sets the first line's colour: 1 is green, 2 is orange and 3 is red. Any other value
        /// leaves that line as it was. The second and third lines turn red whenever their count is
        /// non-zero. Example: st 2, ok 5, noAns 0 and err 3 give an orange line with 5, a black
        /// line with 0 and a red line with 3.
        /// </summary>
        public bool SetReceiveStatus(ushort st,
                                        byte ok, byte noAns, byte err, ushort deviceDataErr)
        {
            if (!this.Enabled)
            {
                return false;
            }
            if (st == 1)
            {
                SetStatus1("Готово " + ok, Color.Green);
            }
            if (st == 2)
            {
                SetStatus1("Предупреждение " + ok, Color.Orange);
            }
            if (st == 3)
            {
                SetStatus1("Ошибка " + ok, Color.Red);
            }
            if (noAns == 0)
            {
                SetStatus2("Неответы " + noAns, Color.Black);
            }
            else
            {
                SetStatus2("Неответы " + noAns, Color.Red);
            }
            if (err == 0)
            {
                SetStatus3("Ошибки " + err, Color.Black);
            }
            else
            {
                SetStatus3("Ошибки " + err, Color.Red);
            }
            return true;
        }

        /// <summary>
        /// Uses the same mapping from st, ok, noAns and err as the overload above, including the
        /// false return when the control is disabled.
        /// </summary>
        public bool SetReceiveStatus(ushort st,
                                        byte ok, byte noAns, byte err)
        {
            if (!this.Enabled)
            {
                return false;
            }
            if (st == 1)
            {
                SetStatus1("Готово " + ok, Color.Green);
            }
            if (st == 2)
            {
                SetStatus1("Предупреждение " + ok, Color.Orange);
            }if (st== 3)
            {
                SetStatus1("Ошибка " + ok, Color.Red);
            }
            if (noAns == 0)
            {
                SetStatus2("Неответы " + noAns, Color.Black);
            }
            else
            {
                SetStatus2("Неответы " + noAns, Color.Red);
            }
            if (err == 0)
            {
                SetStatus3("Ошибки " + err, Color.Black);
            }
            else
            {
                SetStatus3("Ошибки " + err, Color.Red);
            }
            return true;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.groupBox = new GroupBox();
            this.captionLabel = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.status2Label = new Label();
            this.status3Label = new Label();
            this.status1Label = new Label();
            this.groupBox.SuspendLayout();
            base.SuspendLayout();
            this.groupBox.Controls.Add(this.captionLabel);
            this.groupBox.Controls.Add(this.label1);
            this.groupBox.Controls.Add(this.label2);
            this.groupBox.Controls.Add(this.status2Label);
            this.groupBox.Controls.Add(this.status3Label);
            this.groupBox.Controls.Add(this.status1Label);
            this.groupBox.Dock = DockStyle.Fill;
            this.groupBox.Location = new Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(430, 115);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.captionLabel.AutoSize = true;
            this.captionLabel.Location = new Point(6, 16);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = new Size(0, 13);
            this.captionLabel.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 36);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 13);
            this.label1.TabIndex = 1;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(220, 36);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0, 13);
            this.label2.TabIndex = 2;
            this.status1Label.AutoSize = true;
            this.status1Label.Location = new Point(6, 56);
            this.status1Label.Name = "status1Label";
            this.status1Label.Size = new Size(0, 13);
            this.status1Label.TabIndex = 3;
            this.status2Label.AutoSize = true;
            this.status2Label.Location = new Point(6, 76);
            this.status2Label.Name = "status2Label";
            this.status2Label.Size = new Size(0, 13);
            this.status2Label.TabIndex = 4;
            this.status3Label.AutoSize = true;
            this.status3Label.Location = new Point(6, 96);
            this.status3Label.Name = "status3Label";
            this.status3Label.Size = new Size(0, 13);
            this.status3Label.TabIndex = 5;
            this.Controls.Add(this.groupBox);
            this.Name = "Lannolix2AnswerStatusControl";
            this.Size = new Size(430, 115);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
