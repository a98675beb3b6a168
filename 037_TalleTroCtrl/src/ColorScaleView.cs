/*
 * Draws a horizontal or vertical WinForms strip showing the colour scale of a ColorScaleModel, and
 * lets the user edit the model's colour stops with mouse and keyboard. A click position becomes an
 * offset, the fraction of the strip's length. A press selects the stop under the pointer, a double
 * click either adds a randomly coloured stop or opens a colour dialog for the selected one, a
 * left-button drag moves the selected stop, and Delete removes it. The gradient comes from a
 * cached palette that OnPaint builds lazily; a model swap or any model property change drops that
 * cache and repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TalleTro.Foundation;

namespace TalleTro.Ctrl
{
    internal sealed class ColorScaleView : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// A marker attribute handed to BindingHelper.AutoCall in the constructor together with
        /// Invalidate.
        /// </summary>
        internal class AffectsPaintAttribute : Attribute
        {
        }

        private class AffectsPaletteAttribute : Attribute
        {
        }

        /// <summary>
        /// Number of entries in the palette that EnsurePalette builds; OnPaint separately draws a
        /// fixed 100 bands using the literal 100.
        /// </summary>
        private const int PaletteSize = 100;

        private Orientation OrientationField;

        private ColorScaleModel _model;

        private int MarkerSizeField;

        /// <summary>
        /// Cached colour lookup. Null means stale, and EnsurePalette rebuilds it at the next paint.
        /// </summary>
        private IColorScale _palette;

        [Browsable(true)]
        public Orientation Orientation
        {
            get
            {
                return OrientationField;
            }
            set
            {
                if (OrientationField != value)
                {
                    OrientationField = value;
                    OnPropertyChanged("Orientation");
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ColorScaleModel Model
        {
            get
            {
                // The first read creates a default model through the setter, so the new model is
                // subscribed, the palette is dropped and PropertyChanged is raised.
                return _model ?? (Model = new ColorScaleModel());
            }
            set
            {
                if (_model == value)
                {
                    return;
                }
                // The old model is detached first so its later changes no longer reach this view;
                // the palette is dropped because it was built from the old stops.
                if (_model != null)
                {
                    UnsubscribeModel(_model);
                }
                _model = value;
                InvalidatePalette();
                OnPropertyChanged("Model");
                if (_model != null)
                {
                    SubscribeModel(_model);
                }
            }
        }

        public int MarkerSize
        {
            get
            {
                return MarkerSizeField;
            }
            set
            {
                if (MarkerSizeField != value)
                {
                    MarkerSizeField = value;
                    OnPropertyChanged("MarkerSize");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ColorScaleView()
        {
            // Default marker length in pixels; the same amount is kept free along the far edge of
            // the strip for the triangles.
            MarkerSizeField = 10;
            SetStyle(ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, value: true);
            // Labels use a font two points smaller than the system message box font.
            base.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, SystemFonts.MessageBoxFont.SizeInPoints - 2f);
            BindingHelper.AutoCall<AffectsPaintAttribute>(this, base.Invalidate, null);
            BindingHelper.AutoCall<AffectsPaletteAttribute>(this, InvalidatePalette, null);
            // Reading Model here creates a model if none was ever set, so a model always exists to
            // detach from.
            base.Disposed += delegate
            {
                UnsubscribeModel(Model);
            };
        }

        private void SubscribeModel(ColorScaleModel model)
        {
            if (model != null)
            {
                model.PropertyChanged += ModelPropertyChanged;
            }
        }

        private void UnsubscribeModel(ColorScaleModel model)
        {
            if (model != null)
            {
                model.PropertyChanged -= ModelPropertyChanged;
            }
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            InvalidatePalette();
        }

        /// <summary>
        /// Every press first selects the stop under the pointer or clears the selection, so on a
        /// double click HasSelection tells whether an existing stop was hit.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.Focus();
            SelectStop(e.Location);
            if (e.Clicks == 2)
            {
                if (Model.HasSelection)
                {
                    ColorDialog colorDialog = new ColorDialog
                    {
                        Color = Model.SelectedColor
                    };
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        Model.SelectedColor = colorDialog.Color;
                    }
                    return;
                }
                // No stop was hit, so a new one is added at the clicked offset with a random
                // opaque colour and then selected; Random.Next(255) gives 0 to 254 per channel.
                Random random = new Random();
                Model.Select(Model.Add(PointToOffset(e.Location), Color.FromArgb(255, random.Next(255), random.Next(255), random.Next(255))));
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && Model.HasSelection)
            {
                Model.Remove(Model.SelectedIndex);
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        private void SelectStop(Point p)
        {
            // The search window is the marker size in offset units, centred on the click. A 10 px
            // marker on a 200 px wide strip gives 0.05, so a click at x=100 (offset 0.5) looks for
            // a stop between 0.475 and 0.525.
            double markerWidth = MarkerSizeAsOffset();
            Offset low = Offset.Safe((double)PointToOffset(p) - markerWidth / 2.0);
            Offset high = Offset.Safe((double)PointToOffset(p) + markerWidth / 2.0);
            if (Model.FindOffsetInRange(low, high, out int index))
            {
                Model.Select(index);
            }
            else
            {
                Model.ClearSelection();
            }
        }

        private double MarkerSizeAsOffset()
        {
            // Divides by the strip's length on the current orientation; a zero size gives an
            // infinite or NaN result rather than an exception, because the arithmetic is double.
            if (Orientation != Orientation.Horizontal)
            {
                return (double)MarkerSize / (double)base.Height;
            }
            return (double)MarkerSize / (double)base.Width;
        }

        private Offset PointToOffset(PointF p)
        {
            // The point's fraction of the length: X over Width when horizontal, otherwise Y over
            // Height. For example, y=50 on a 200 px tall vertical strip gives 0.25.
            return Offset.Safe(Orientation == Orientation.Horizontal ? p.X / (float)base.Width : p.Y / (float)base.Height);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A left-button drag moves whichever stop the preceding OnMouseDown selected.
            if (Model.HasSelection && e.Button == MouseButtons.Left)
            {
                Model.SelectedOffset = PointToOffset(e.Location);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            EnsurePalette();
            pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // The gradient is drawn as 100 equal bands. Band i is sampled at 0.01*i, so the last
            // band uses 0.99. A 250 px wide strip gives 2.5 px bands.
            float bandSize = Orientation == Orientation.Horizontal ? ((float)base.Width / 100f) : ((float)base.Height / 100f);
            SolidBrush solidBrush = new SolidBrush(Color.Black);
            for (int i = 0; i < 100; i++)
            {
                solidBrush.Color = _palette.ToColor(0.01 * (double)i);
                RectangleF rect = new RectangleF(default(PointF), default(SizeF));
                if (Orientation == Orientation.Horizontal)
                {
                    // The strip's depth leaves MarkerSize pixels free at the bottom, or at the
                    // right when vertical, for the triangles.
                    rect.Height = base.Height - MarkerSize;
                    // Each band is widened by half a pixel so that fractional band edges leave no
                    // gaps between neighbours.
                    rect.Width = bandSize + 0.5f;
                    rect.X = (float)i * bandSize;
                    rect.Y = 0f;
                }
                else
                {
                    rect.Height = bandSize + 0.5f;
                    rect.Width = base.Width - MarkerSize;
                    rect.X = 0f;
                    rect.Y = (float)i * bandSize;
                }
                pe.Graphics.FillRectangle(solidBrush, rect);
            }
            Pen pen = new Pen(Color.Black);
            SolidBrush labelBrush = new SolidBrush(Color.Black);
            foreach (ColorStop<Offset> model in Model)
            {
                // The stop's offset scaled to pixels along the strip; offset 0.25 on a 400 px wide
                // strip puts the marker at x=100.
                int markerPos = (int)((double)model.Value * (double)((Orientation == Orientation.Horizontal) ? base.Width : base.Height));
                solidBrush.Color = model.Color;
                pe.Graphics.FillPolygon(solidBrush, Marker(markerPos));
                labelBrush.Color = InvertColor(model.Color);
                // The label shows the stop's value mapped through ToValue, centred across the
                // strip's depth at the marker position.
                GraphicsExtensions.DrawText(pe.Graphics, ToValue((double)model.Value).ToString("F1"), Font, labelBrush, (Orientation == Orientation.Horizontal) ? markerPos : ((base.Width - MarkerSize) / 2), (Orientation == Orientation.Vertical) ? markerPos : ((base.Height - MarkerSize) / 2), ContentAlignment.MiddleCenter);
            }
            if (Model.HasSelection)
            {
                // The selected stop is outlined in black over its filled marker.
                pe.Graphics.DrawLines(pen, Marker((int)((double)Model.SelectedOffset * (double)((Orientation == Orientation.Horizontal) ? base.Width : base.Height))));
            }
            // The end labels show MinValue and MaxValue at the strip's start and end, each
            // coloured to contrast with that end's colour.
            labelBrush.Color = InvertColor(Model.MinColor);
            GraphicsExtensions.DrawText(pe.Graphics, Model.MinValue.ToString("F1"), Font, labelBrush, (Orientation == Orientation.Horizontal) ? 0 : ((base.Width - MarkerSize) / 2), (Orientation == Orientation.Vertical) ? 0 : ((base.Height - MarkerSize) / 2), ((Orientation == Orientation.Horizontal) ? ContentAlignment.MiddleLeft : ContentAlignment.TopCenter));
            labelBrush.Color = InvertColor(Model.MaxColor);
            GraphicsExtensions.DrawText(pe.Graphics, Model.MaxValue.ToString("F1"), Font, labelBrush, (Orientation == Orientation.Horizontal) ? base.Width : ((base.Width - MarkerSize) / 2), (Orientation == Orientation.Vertical) ? base.Height : ((base.Height - MarkerSize) / 2), (Orientation == Orientation.Horizontal) ? ContentAlignment.MiddleRight : ContentAlignment.BottomCenter);
            solidBrush.Dispose();
            labelBrush.Dispose();
            pen.Dispose();
        }

        private static Color InvertColor(Color color)
        {
            // Chooses white text on dark colours and black on light ones by channel sum; 381 is
            // about half of the maximum 765. For example, (200,100,50) sums to 350 and gets white.
            if (color.R + color.G + color.B < 381)
            {
                return Color.White;
            }
            return Color.Black;
        }

        private PointF[] Marker(int xy)
        {
            // A triangle with its tip where the strip ends and its base on the control's outer
            // edge, spreading MarkerSize/2 to each side. Repeating the first point lets DrawLines
            // close the outline.
            if (Orientation == Orientation.Horizontal)
            {
                return new PointF[4]
                {
                    new PointF(xy, base.Height - MarkerSize + 1),
                    new PointF(xy + MarkerSize / 2, base.Height - 1),
                    new PointF(xy - MarkerSize / 2, base.Height - 1),
                    new PointF(xy, base.Height - MarkerSize + 1)
                };
            }
            return new PointF[4]
            {
                new PointF(base.Width - MarkerSize, xy),
                new PointF(base.Width - 1, xy - MarkerSize / 2),
                new PointF(base.Width - 1, xy + MarkerSize / 2),
                new PointF(base.Width - MarkerSize, xy)
            };
        }

        private void EnsurePalette()
        {
            if (_palette == null)
            {
                // The palette spans offsets 0 to 1 with the model's end colours, and the model's
                // stops are passed in through Offsets.
                _palette = new DiscreteColorScale.Builder(PaletteSize).Min(0.0, Model.MinColor).Max(1.0, Model.MaxColor)
                    .Offsets(Model)
                    .Build();
            }
        }

        public double ToValue(double offset)
        {
            // A linear map from offset to data value: with MinValue 10 and MaxValue 30, offset
            // 0.25 gives 15.
            return (Model.MaxValue - Model.MinValue) * offset + Model.MinValue;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        private void InvalidatePalette()
        {
            // Only the cache is dropped here; rebuilding waits until EnsurePalette runs during the
            // next OnPaint.
            _palette = null;
            base.Invalidate();
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
