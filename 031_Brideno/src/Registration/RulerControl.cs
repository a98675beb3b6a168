/*
 * Base for ruler controls: holds the pen, digit font and text color that derived rulers draw with,
 * a border inset, and a spare bitmap field. Assigning UnitConvert resizes the digit font to fit
 * the conversion.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public partial class RulerControl : GraphicsControl
    {
        public RulerControl()
        {
            InitializeComponent();

            this.BackColor = Color.White;
            
        }

        /// <summary>
        /// Derived rulers keep a clean copy of the drawn image here, so a moving cursor can be
        /// erased by copying pixels back.
        /// </summary>
        protected System.Drawing.Bitmap Empty;

        protected int BorderOffset
        {
            get
            {
                // A Fixed3D border takes 4 pixels, which derived controls add to their size; other
                // styles add none.
                if (this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                {
                    return 4;
                }
                else
                {
                    return 0;
                }
            }
        }

        protected Pen _LinesPen = Pens.Black;

        public Color LinesColor
        {
            get
            {
                return _LinesPen.Color;
            }
            set
            {
                // Replaces the pen with a new 1-pixel pen, so any earlier width is dropped.
                _LinesPen = new Pen(value, 1);                
            }
        }

        protected Font _DigitFont = new Font("Tahoma", 10);
        public Font DigitFont
        {
            get
            {
                return _DigitFont;
            }
            set
            {
                _DigitFont = value; 
            }
        }

        private Color _TextColor = Color.Black;
        public Color TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                _TextColor = value;
            }
        }

        public override UnitConvert UnitConvert
        {
            get
            {
                return base.UnitConvert;
            }
            set
            {
                base.UnitConvert = value;
                // Font size is Resolution / 3.5 / ScaleFactor; Resolution 35 with ScaleFactor 1
                // gives 10. A null converter keeps the previous font.
                if (UnitConvert != null)
                {
                    this._DigitFont = new Font("Tahoma", UnitConvert.Resolution / 3.5f / (float)UnitConvert.ScaleFactor);
                }
            }
        }
    }
}
