/*
 * Draws a horizontal centimetre ruler into the inherited image. Render sizes the control to the
 * requested length plus the border, and reuses the bitmap or allocates a new one. It then clears
 * the bitmap, draws a tick every quarter of UnitConvert.Resolution points, labels every second
 * long tick, and keeps a copy of the result in Empty.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
	public class HorRulerControl : RulerControl
	{
		private System.ComponentModel.IContainer components;
		private Label label1;

		public HorRulerControl()
		{
			this.InitializeComponent();
		}

		private decimal Height_CM = 1;
		private decimal Length_CM = 1;

		/// <summary>
		///  расстояние в сантиметрах, для которого нанесены метки на линейку.
		/// </summary>
		public decimal StartCM { get; set; }
        
		public void Render(decimal length_CM)
		{
			var font_height = (float)(UnitConvert.Resolution/4f/(float)Registration.UnitConvert.ScaleFactor);
            DigitFont = new Font("Tahoma", font_height);

            Height = UnitConvert.CmToPoints(Height_CM) + BorderOffset;
			Length_CM = length_CM;

			int Length_Points = UnitConvert.CmToPoints(length_CM);
			int Height_Points = UnitConvert.CmToPoints(Height_CM);
            
            // A zero-width Bitmap throws, so the width is kept at least 1.
            if (Length_Points == 0) Length_Points = 1;

			Width = Length_Points + BorderOffset;
			Height = Height_Points + BorderOffset;

			if((Image == null) || Image.Size != new Size(Length_Points, Height_Points))
				Image = new Bitmap(Length_Points, Height_Points);

			Graphics.Clear(BackColor);

			// There are four ticks per unit. For example, length_CM 2.5 gives ticks i = 0..9: long
			// at 0, 4 and 8, medium at 2 and 6. Only i = 8 is labelled, with 2 + StartCM, because
			// i/4 is integer division.
			int dCount = (int)(Length_CM * 4);

			int H1 = (15*UnitConvert.Resolution/32);
			int H2 = (10*UnitConvert.Resolution/32);
			int H3 = (5*UnitConvert.Resolution/32);

            var text_brush = new SolidBrush(TextColor);
			for(int i=0; i<dCount; ++i)
			{
				int x = i*UnitConvert.Resolution/4;
				int height = H3;

				if(i % 4 == 0) 
				{
					height = H1;
					//Измерения
					if(i > 0)
					{
						// Labels start one Resolution of points above the bottom edge.
						int y = Height_Points - (32 * UnitConvert.Resolution/32);
						string s = (i/4+StartCM).ToString();

						if(i % 8 == 0)
						{
							Graphics.DrawString(s, DigitFont, text_brush, x, y, new StringFormat() { Alignment = StringAlignment.Center });
						}
					}
				}
				else if(i % 4 == 2)
				{
					height = H2;
				}

				Graphics.DrawLine(_LinesPen, x, Height_Points, x, Height_Points-height);
			}
			// Empty keeps the finished ruler as a bitmap separate from Image.
			Empty = (Bitmap)Image.Clone();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(103, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Horizontal Ruler";
            this.label1.Visible = false;
            // 
            // HorRulerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.label1);
            this.Name = "HorRulerControl";
            this.Size = new System.Drawing.Size(392, 54);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
