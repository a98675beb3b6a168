using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    /// <summary>
    /// Base of the planshet's drawing controls (graph, table, rulers, depth scale): they draw into
    /// Image through Graphics, and pictureBox, which fills the control, shows Image. Mouse events of
    /// the picture are wired by the derived controls' designers.
    /// </summary>
    public class GraphicsControl : UserControl
    {
        protected PictureBox pictureBox;

        public GraphicsControl()
        {
            pictureBox = new PictureBox() { Dock = DockStyle.Fill, Margin = new Padding(0), Name = "pictureBox" };
            Controls.Add(pictureBox);
        }

        /// <summary>
        /// The picture the control shows. Setting it makes Graphics draw into it.
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get { return pictureBox.Image; }
            set
            {
                pictureBox.Image = value;
                Graphics = value == null ? null : Graphics.FromImage(value);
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
            pictureBox.Invalidate();
        }
    }
}
