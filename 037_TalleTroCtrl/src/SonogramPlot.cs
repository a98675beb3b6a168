using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalleTro.Foundation;

namespace TalleTro.Ctrl
{
    /// <summary>
    /// Depth-time sonogram: the last HistoryCount noise spectra side by side (newest on the
    /// right), frequency upwards, each point colored by the color scale.
    /// </summary>
    class SonogramPlot : Control
    {
        private readonly LinkedList<double[]> _history = new LinkedList<double[]>();
        private int _historyCount = 100;
        private ColorScaleModel _colorScale = ColorScaleModel.Default();
        private IColorScale _palette;

        public SonogramPlot()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// Number of spectra shown.
        /// </summary>
        public int HistoryCount
        {
            get { return _historyCount; }
            set
            {
                _historyCount = Math.Max(1, value);
                while (_history.Count > _historyCount)
                    _history.RemoveFirst();
                Invalidate();
            }
        }

        /// <summary>
        /// Number of frequency rows kept from each spectrum.
        /// </summary>
        public int Samples { get; set; } = 512;

        public ColorScaleModel ColorScale
        {
            get { return _colorScale; }
            set
            {
                if (_colorScale != null)
                    _colorScale.PropertyChanged -= ColorScaleChanged;
                _colorScale = value;
                if (_colorScale != null)
                    _colorScale.PropertyChanged += ColorScaleChanged;
                ColorScaleChanged(this, EventArgs.Empty);
            }
        }

        private void ColorScaleChanged(object sender, EventArgs e)
        {
            _palette = null;
            Invalidate();
        }

        public void Append(Noise noise)
        {
            if (noise == null)
                throw new ArgumentNullException(nameof(noise));
            _history.AddLast(noise.Spectrum.Take(Samples).ToArray());
            while (_history.Count > _historyCount)
                _history.RemoveFirst();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            if (_history.Count == 0 || _colorScale == null || Width <= 0 || Height <= 0)
                return;
            if (_palette == null)
                _palette = _colorScale.ToDescreteScale(256);

            float columnWidth = (float)Width / _historyCount;
            float x = Width - _history.Count * columnWidth;
            foreach (double[] spectrum in _history)
            {
                if (spectrum.Length > 0)
                {
                    float rowHeight = (float)Height / spectrum.Length;
                    for (int i = 0; i < spectrum.Length; i++)
                    {
                        using (var brush = new SolidBrush(_palette.ToColor(spectrum[i])))
                            e.Graphics.FillRectangle(brush, x, Height - (i + 1) * rowHeight, columnWidth + 1, rowHeight + 1);
                    }
                }
                x += columnWidth;
            }
        }
    }
}
