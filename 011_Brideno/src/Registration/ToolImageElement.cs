/*
 * Defines an abstract graphic element in millimetres that draws itself in black onto a Graphics
 * surface through a ToolImageScale. The DisplayName and Browsable attributes control how its
 * properties appear in a property grid. GetNewItem uses reflection to list every concrete subclass
 * in the executing assembly and shows their Description labels in a selection dialog. It then
 * instantiates the chosen type. The rectangle, ellipse, triangle and line subclasses all use Width
 * as the left X coordinate, LineWidth as the horizontal extent and YPosition plus the drawing
 * offset as the top.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Design;
using Brideno.Dialogs;

namespace Brideno.Registration
{
    public abstract class ToolImageElement
    {
        [DisplayName("Имя элемента")]
        public string Name { get; set; }

        [DisplayName("Ширина, мм")]
        public virtual decimal Width { get; set; }
        [DisplayName("Высота, мм")]
        public virtual decimal Height { get; set; }
        [DisplayName("Положение, мм")]
        public decimal YPosition { get; set; }

        [DisplayName("Толщина линии")]
        public virtual decimal LineWidth { get; set; }

        /// <summary>
        /// For YPosition 10 and Height 5 this gives 15.
        /// </summary>
        [Browsable(false)]
        public decimal Bottom { get { return YPosition + Height; } }


        /// <summary>
        /// draws itself
        /// </summary>
        /// <param name="pos">vertical offset</param>
        public abstract void Draw(decimal pos, Graphics g, ToolImageScale s);

        /// <summary>
        /// A new Pen is created on every call, so the caller must dispose it.
        /// </summary>
        public Pen GetPen()
        {
            return new Pen(Brushes.Black, (float)LineWidth);
        }


        #region list of available tools
        /// <summary>
        /// The type list and the name list are built in the same order, so the dialog's
        /// SelectedIndex maps straight back to a type. Activator needs a public parameterless
        /// constructor. Returns null on cancel or when nothing is selected.
        /// </summary>
        public static ToolImageElement GetNewItem()
        {
            List<Type> list = new List<Type>();
            foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (t.IsClass == true && t.IsAbstract == false && t.IsSubclassOf(typeof(ToolImageElement)) == true)
                    list.Add(t);
            }

            List<string> namez = new List<string>();
            foreach (Type t in list) namez.Add(TypeDescription(t));
            OneItemSelectDlg dlg = new OneItemSelectDlg(namez, "Выберите тип добавляемого графического элемента");
            // The dialog is 7/10 of PixelsForm.CalculatedClientWidth wide and 9/10 of
            // CalculatedClientHeight high.
            if (Brideno.Dialogs.MsgFrm.Show("", new Size(PixelsForm.CalculatedClientWidth * 7 / 10, PixelsForm.CalculatedClientHeight * 9 / 10), dlg,
                        FormBorderStyle.Sizable, FormWindowState.Normal, "Выбор данных") != DialogResult.OK)
            { return null; }
            if (dlg.SelectedIndex < 0) { return null; }
            Type tt = list[dlg.SelectedIndex];
            return Activator.CreateInstance(tt) as ToolImageElement;
        }

        /// <summary>
        /// The first DescriptionAttribute found is used; otherwise the bare type name is shown.
        /// </summary>
        static string TypeDescription(Type t)
        {
            foreach (Attribute a in t.GetCustomAttributes(true))
            {
                if (a is DescriptionAttribute) return (a as DescriptionAttribute).Description;
            }
            return t.Name;
        }


        /// <summary>
        /// A DescriptionAttribute on the runtime type takes precedence over Name. Each subclass
        /// shown here has one, so its instances display their type label.
        /// </summary>
        public override string ToString()
        {
            foreach (Attribute a in GetType().GetCustomAttributes(true))
            {
                if (a is DescriptionAttribute) return (a as DescriptionAttribute).Description;
            }

            return Name;
        }
        #endregion
    }

    #region rectangle
    [Description("Прямоугольник")]
    public class RectangleToolImageElement : ToolImageElement
    {
        public override void Draw(decimal pos, Graphics g, ToolImageScale s)
        {
            // Width here is the left X coordinate and LineWidth the horizontal size, while Height
            // sets the vertical size.
            Rectangle r = new Rectangle(
                s.ScaleX(Width), s.ScaleY(YPosition + pos),
                s.ScaleWidth(LineWidth), s.ScaleHeight(Height));
            g.FillRectangle(Brushes.Black, r);
        }
    }
    #endregion

    #region elipse
    [Description("Элипс")]
    public class ElipseToolImageElement : ToolImageElement
    {
        public override void Draw(decimal pos, Graphics g, ToolImageScale s)
        {
            Rectangle r = new Rectangle(
                s.ScaleX(Width), s.ScaleY(YPosition + pos),
                s.ScaleWidth(LineWidth), s.ScaleHeight(Height));
            g.FillEllipse(Brushes.Black, r);
        }

    }
    #endregion

    #region triangle
    [Description("Треугольник")]
    public class TriangleToolImageElement : ToolImageElement
    {
        public bool DirDown { get; set; }


        public override void Draw(decimal pos, Graphics g, ToolImageScale s)
        {
            // Pointing down, the apex sits at the bottom centre and a fourth point repeats the
            // first to close the shape. Pointing up, the apex is at the top centre. For Width 10
            // and LineWidth 4, the base spans 10 to 14 and the apex is at 12.
            Point[] points = new Point[DirDown == true ? 4 : 3];
            if (DirDown == true)
            {
                points[0] = new Point(s.ScaleX(Width), s.ScaleY(YPosition + pos));
                points[1] = new Point(s.ScaleX(Width + LineWidth / 2), s.ScaleY(YPosition + Height + pos));
                points[2] = new Point(s.ScaleX(Width + LineWidth), s.ScaleY(YPosition + pos));
                points[3] = new Point(s.ScaleX(Width), s.ScaleY(YPosition + pos));

            }
            else
            {
                points[0] = new Point(s.ScaleX(Width), s.ScaleY(YPosition + Height + pos));
                points[1] = new Point(s.ScaleX(Width + LineWidth / 2), s.ScaleY(YPosition + pos));
                points[2] = new Point(s.ScaleX(Width + LineWidth), s.ScaleY(YPosition + Height + pos));
            }
            g.FillPolygon(Brushes.Black, points);
        }
    }
    #endregion


    #region line
    [Description("Линия")]
    public class LineToolImageElement : ToolImageElement
    {
        /// <summary>
        /// The line is always drawn 1 pixel high, so Height is hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override decimal Height { get; set; }

        public override void Draw(decimal pos, Graphics g, ToolImageScale s)
        {
            // The width is taken as the difference of two scaled X positions, so it matches the
            // scaled endpoints.
            Rectangle r = new Rectangle(
                s.ScaleX(Width), s.ScaleY(YPosition + pos),
                s.ScaleX(Width + LineWidth) - s.ScaleX(Width), 1);
            g.FillRectangle(Brushes.Black, r);
        }

    }
    #endregion
}
