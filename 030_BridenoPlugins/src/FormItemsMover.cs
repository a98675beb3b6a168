using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Controls
{
    /// <summary>
    /// Lets the user drag a form by its items: a left-button drag on the form or on any of its
    /// controls (labels, panels, group boxes) moves the whole form.
    /// </summary>
    public class FormItemsMover
    {
        readonly Form form;
        Point dragStart;
        bool dragging;

        public FormItemsMover(Form form)
        {
            this.form = form;
            Attach(form);
        }

        void Attach(Control c)
        {
            c.MouseDown += OnMouseDown;
            c.MouseMove += OnMouseMove;
            c.MouseUp += (s, e) => dragging = false;
            foreach (Control child in c.Controls)
                Attach(child);
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            dragging = true;
            dragStart = Control.MousePosition;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!dragging)
                return;
            var p = Control.MousePosition;
            form.Location = new Point(form.Left + p.X - dragStart.X, form.Top + p.Y - dragStart.Y);
            dragStart = p;
        }
    }
}
