using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    /// <summary>
    /// Base of the planshet's drawing controls (graph, table, rulers, depth scale): they draw into
    /// Image through Graphics, and the control shows Image.
    /// </summary>
    public class GraphicsControl : UserControl
    {
        private Image _Image;

        public GraphicsControl()
        {
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// The picture the control shows. Setting it makes Graphics draw into it.
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get { return _Image; }
            set
            {
                _Image = value;
                Graphics = value == null ? null : Graphics.FromImage(value);
                Invalidate();
            }
        }

        [Browsable(false)]
        public Graphics Graphics { get; set; }

        [Browsable(false)]
        public virtual UnitConvert UnitConvert { get; set; }

        /// <summary>
        /// Shows what was drawn into Image since the last paint.
        /// </summary>
        public void InvalidateGrapthics()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_Image != null)
                e.Graphics.DrawImageUnscaled(_Image, 0, 0);
        }
    }
}
