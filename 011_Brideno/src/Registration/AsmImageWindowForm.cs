/*
 * Shows a given image stretched across a maximized tool window, with a brightness trackbar whose
 * value is displayed in a label and a close button. Clicking the picture switches it between half
 * size and full image size, centred on the click.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Brideno.Registration
{
	/// <summary>
	/// Summary description for AsmImageWindowForm.
	/// </summary>
	public class AsmImageWindowForm : System.Windows.Forms.Form
	{
        private IContainer components;
        private PictureBox pBox;
        private Panel panel1;
        private TrackBar tBar_B;
        private Label lbl_2;
        private Label lbl_1;
        private Button btn_Exit;
		public AsmImageWindowForm(Image image)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            Icon = Properties.Resources.ApplicationIcon;
            pBox.Image = image;
            // Format "000" pads to three digits, so the initial value 63 shows as "063". The
            // trackbar range is 0–127.
            lbl_2.Text = "Яркость:" + tBar_B.Value.ToString("000");
		}

        private void InitializeComponent()
        {
            this.components = new Container();
            this.pBox = new PictureBox();
            this.panel1 = new Panel();
            this.tBar_B = new TrackBar();
            this.lbl_2 = new Label();
            this.lbl_1 = new Label();
            this.btn_Exit = new Button();
            this.pBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pBox.BorderStyle = BorderStyle.FixedSingle;
            this.pBox.BackColor = Color.Black;
            this.pBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pBox.MouseDown += this.PBox_MouseDown;
            ((ISupportInitialize)this.tBar_B).BeginInit();
            this.panel1.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(792, 430);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pBox);
            this.Name = nameof(AsmImageWindowForm);
            this.Text = "Image";
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.WindowState = FormWindowState.Maximized;
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tBar_B);
            this.panel1.Controls.Add(this.lbl_2);
            this.panel1.Controls.Add(this.lbl_1);
            this.panel1.Controls.Add(this.btn_Exit);
            this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tBar_B.Minimum = 0;
            this.tBar_B.Maximum = 127;
            this.tBar_B.Value = 63;
            this.tBar_B.TickFrequency = 10;
            this.tBar_B.Scroll += this.tBar_B_Scroll;
            this.lbl_1.Text = "Линии датчика в веритикальном плане";
            this.lbl_1.ForeColor = Color.Blue;
            this.lbl_1.BackColor = SystemColors.Control;
            this.btn_Exit.BackColor = SystemColors.Control;
            this.btn_Exit.Text = "Закрыть";
            this.btn_Exit.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_Exit.BackgroundImage = Properties.Resources.icon_display_status_background_invalid;
            this.btn_Exit.Click += this.btn_Exit_Click;
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.tBar_B).EndInit();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		void tBar_B_Scroll(object sender, EventArgs e)
		{
			lbl_2.Text = "Яркость:" + tBar_B.Value.ToString("000");
		}

		private void btn_Exit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void PBox_MouseDown(object sender, MouseEventArgs e)
		{
			// Converted to form client coordinates, not the picture's own coordinates in e,
			// because pBox.Location is set in the form's coordinates.
			Point point = this.PointToClient(MousePosition);
			// The box starts in StretchImage, so the first click takes the else branch to
			// half-size Zoom.
			if (pBox.SizeMode == PictureBoxSizeMode.Zoom)
			{
				pBox.SizeMode = PictureBoxSizeMode.AutoSize;
				pBox.Size = new Size(pBox.Image.Width,pBox.Image.Height);
	
			
			} else {
				pBox.SizeMode = PictureBoxSizeMode.Zoom;
				pBox.Size = new Size(pBox.Image.Width/2,pBox.Image.Height/2);
				
			}
			// An 800x600 image at half size is 400x300. Clicked at (500,400), it is placed at
			// (300,250).
			pBox.Location = new Point(point.X-pBox.Width/2,point.Y-pBox.Height/2);
		}
    }
}
