/*
 * Abstract base for every chart curve. It holds the name, color, thickness, visibility, legend
 * flag and tag, and each subclass supplies its own data bounds. IsVisible and ShowInLegend raise
 * PropertyChanged, and subclasses call InvokeDataChanged to raise DataChanged when their data
 * changes. Constructors are expected to call Init, which sets the name, thickness and color and
 * marks the curve as initialized. The default DrawOnBitmap draws nothing, and BitmapRender is
 * false.
 */
using SkiaSharp;
using System;
using System.ComponentModel;

namespace Brideno.Chart
{
    public abstract class ChartCurveBase :  INotifyPropertyChanged
    {
        public SKColor Color { get; set; } = SKColors.Black;

        public double Thickness { get; set; } = 1;

        /// <summary>
        /// Set to true by Init.
        /// </summary>
        protected bool Inited = false;

        public abstract double MaxX { get; }

        public abstract double MaxY { get; }

        public abstract double MinX { get; }

        public abstract double MinY { get; }

        private bool _isVisible = true;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// ToArgb packs the color as 0xAARRGGBB, which is the same layout SKColor takes from a
        /// uint. For example, opaque red is 0xFFFF0000.
        /// </summary>
        public static SKColor DrawingColorToSKColor(System.Drawing.Color color)
        {
            return new SKColor((UInt32)color.ToArgb());
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            // Raises PropertyChanged only when the value actually changes.
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }

        public object Tag { get; set; }

        /// <summary>
        /// Occurs when data changes in the curve.
        /// </summary>
        public event EventHandler<EventArgs> DataChanged;

        public virtual void DrawOnBitmap(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {

        }

        /// <summary>
        /// Unlike IsVisible, the ShowInLegend setter raises PropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        bool _ShowInLegend = true;
        /// <summary>
        /// Gets or sets the show in legend.
        /// </summary>
        public bool ShowInLegend { get { return _ShowInLegend; } set { _ShowInLegend = value; OnPropertyChanged(); } }

        public string ColorStr
        {
            get
            {
                // Computed from Color on each read, and it has no setter.
                return Color.ToString(); ;
            }
        }

        public string CurveName
        {
            get; set;
        }


        /// <summary>
        /// If BitmapRender is true, then the rendering will be based on bitmap. It is especially suited to render a large number of points.
        /// </summary>
        public virtual bool BitmapRender { get { return false; } }

        /// <summary>
        /// Subclasses call this after replacing or appending data.
        /// </summary>
        protected void InvokeDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Stores the name, thickness and color without building any paint; the bitmap base
        /// overrides this to add a paint.
        /// </summary>
        protected virtual void Init(string name, SKColor col, double thickness)
        {
            CurveName = name;
            Thickness = thickness;
            Color = col;
            Inited = true;
        }
    }
}
