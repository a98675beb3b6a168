/*
 * Tracks the depth that the host reports and, once started, keeps a target depth with a ± band
 * around it. While brushing, each SetData call moves the target to the band edge that the depth
 * has reached. PlaceMarker records the new target, fills in the preview labels, shows the warning
 * and starts the cancel timer. A timer tick or Cancel hides the warning and stops the timer.
 * Brushing mode locks the settings and range groups until Cancel.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Column Marker add-in panel.
    /// </summary>
    public partial class ColumnMarkerControl : UserControl
    {
        // Live state from the host
        private double _lastMidDepth = 0;
        private double _startDepth = 0;
        private double _targetDepth = 0;
        private bool _isBrushing = false;

        // --------------------------------------------------------------
        // Preview Helpers
        // --------------------------------------------------------------
        private double GetDeviation() => (double)nudDeviation.Value;
        /// <summary>
        /// The band is the target ± the deviation; with target 300 and deviation 3 it spans
        /// 297–303.
        /// </summary>
        private double GetUpper() => _targetDepth + GetDeviation();
        private double GetLower() => _targetDepth - GetDeviation();

        // --------------------------------------------------------------
        // Constructor
        // --------------------------------------------------------------
        public ColumnMarkerControl()
        {
            InitializeComponent();
        }

        // --------------------------------------------------------------
        // Host entry point
        // --------------------------------------------------------------
        public void SetData(RegData rd)
        {
            lblCurrentDepth.Text = rd.Depth_M.ToString() + " m";
            _lastMidDepth = rd.Depth_M;

            if (_isBrushing)
            {
                // The upper check runs first, and the lower check then uses the band around the
                // new target. Example: target 300, deviation 3, depth 303.2 moves the target to
                // 303; the new lower edge is 300, so no second marker is placed.
                if (!(_lastMidDepth < GetUpper()))
                    PlaceMarker(GetUpper());
                if (!(_lastMidDepth > GetLower()))
                    PlaceMarker(GetLower());
            }
        }

        private void SetBrushing(bool value)
        {
            _isBrushing = value;

            // Settings and range are locked while brushing so the band stays fixed during a run.
            grpSettings.Enabled = !_isBrushing;
            btnPlace.Visible = !_isBrushing;
            btnCancel.Visible = _isBrushing;
            grpPrecise.Visible = _isBrushing;
            grpRange.Enabled = !_isBrushing;
        }

        // --------------------------------------------------------------
        // Event Handlers
        // --------------------------------------------------------------
        private void BtnPlace_Click(object sender, EventArgs e)
        {
            _startDepth = _lastMidDepth;
            PlaceMarker(_lastMidDepth);
            SetBrushing(true);
        }

        private void CancelMarkers(object sender, EventArgs e)
        {
            SetBrushing(false);
            tmrCancel.Stop();
            FinishBrushing();
        }

        private void NudInterval_ValueChanged(object sender, EventArgs e)
        {
            // The value is in seconds and becomes milliseconds, so 0.5 gives 500. A value of 0 is
            // clamped to 1, because a timer interval must be positive.
            tmrCancel.Interval = Math.Max(1, (int)(nudInterval.Value * 1000m));
        }

        private void TmrCancel_Tick(object sender, EventArgs e)
        {
            FinishBrushing();
        }

        // --------------------------------------------------------------
        // Marker placement helpers
        // --------------------------------------------------------------
        private void PlaceMarker(double depth)
        {
            _targetDepth = depth;
            lblPrecisePreview.Text = depth.ToString() + " m";
            lblRange.Text = GetLower().ToString() + " - " + GetUpper().ToString() + " m";

            lblWarning.Visible = true;
            tmrCancel.Start();
        }

        private void FinishBrushing()
        {
            lblWarning.Visible = false;
            tmrCancel.Stop();
        }
    }
}
