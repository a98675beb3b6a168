/*
 * Draws a blinking round indicator: a bitmap held by a picture box is painted with a filled
 * ellipse in the current colour. Each call to Tick swaps that colour between Color1 and Color2 and
 * repaints. The Graphics created in the constructor stays bound to that bitmap, so every paint
 * draws into the same image. Drawing reads only Color1, Color2 and BackColor; the other properties
 * just store values for the host.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Controls
{
    public enum ExchangeIndicatorTypeEnum
    {
        LastExternalChange
    }

    /// <summary>The colours of an ExchangeIndicator's states.</summary>
    public class ExchangeIndicatorColors
    {
        public Color ActiveOff2IntCommOnColor { get; set; }
        public Color ActiveOn2IntCommOffColor { get; set; }
        public Color OffIndicatorColor { get; set; }
        public Color Silenc2IntCommOnColor { get; set; }
        public Color SilentOn2ActiveOffColor { get; set; }
    }

    public class ExchangeIndicator : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox Main_pictureBox;

        public ExchangeIndicator()
        {
            InitializeComponent();
            // The bitmap takes the picture box size at construction, which is 24x24 from the
            // designer. Resizing the box later does not resize the image.
            Main_pictureBox.Image = new Bitmap(Main_pictureBox.Width, Main_pictureBox.Height);
            g = Graphics.FromImage(Main_pictureBox.Image);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        Graphics g;

        private void DrawEliplse(Color c)
        {
            g.Clear(this.BackColor);
            // The ellipse is 4 pixels smaller than the box in each direction, so for 24x24 it
            // fills a 20x20 area from the top-left corner.
            g.FillEllipse(new SolidBrush(c),new System.Drawing.Rectangle(0,0,Main_pictureBox.Width-4,Main_pictureBox.Height-4));
            Main_pictureBox.Invalidate();
        }

        Color _Color1 = Color.Green;
        public Color Color1
        {
          get{return _Color1;}
          set{_Color1 = value;}
        }
        Color _Color2 = System.Drawing.Color.YellowGreen;
        public Color Color2 
        {
            get { return _Color2; }
            set { _Color2 = value; }
        }

        /// <summary>
        /// Starts equal to the default Color1, so the first Tick shows Color2.
        /// </summary>
        private Color CurentColor = Color.Green;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawEliplse(CurentColor);
        }

        public void Tick()
        {
            // If the current colour matches neither, for example after Color1 was changed, the
            // next tick switches to Color1. Invalidate then leads to OnPaint, which redraws the
            // ellipse.
            if (CurentColor == Color1)
                CurentColor = Color2;
            else
                CurentColor = Color1;
            this.Invalidate();
            
        }

       


        public void SetBkColor()
        {
        }

        /// <summary>Which activity the indicator follows.</summary>
        public ExchangeIndicatorTypeEnum ActivityIndicatorType { get; set; }

        /// <summary>The colours of the indicator's states.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExchangeIndicatorColors Colors { get; } = new ExchangeIndicatorColors();

        /// <summary>When the last command was sent or received.</summary>
        public System.DateTime LastSendReceiveCommEventTime { get; set; }

        /// <summary>After this many milliseconds without activity the indicator shows OutIndicatorColor.</summary>
        public float NoActivityTimeoutMs { get; set; }

        public Color OutIndicatorColor { get; set; } = Color.Red;

        public bool ShowLastExchangeTimeTitleText { get; set; }

        /// <summary>How often (ms) the indicator is refreshed.</summary>
        public int TimerInterval { get; set; }
        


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
            this.Main_pictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.Main_pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // Main_pictureBox
            // 
            this.Main_pictureBox.Location = new System.Drawing.Point(4, 4);
            this.Main_pictureBox.Name = "Main_pictureBox";
            this.Main_pictureBox.Size = new System.Drawing.Size(24, 24);
            this.Main_pictureBox.TabIndex = 0;
            this.Main_pictureBox.TabStop = false;
            // 
            // ExchangeIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Main_pictureBox);
            this.Name = "ExchangeIndicator";
            this.Size = new System.Drawing.Size(32, 32);
            ((System.ComponentModel.ISupportInitialize)(this.Main_pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion





    }
}
