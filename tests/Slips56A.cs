using System.Drawing;
using Brideno.Plugins;
using Xunit;

namespace Tests
{
    public class Slips56ATests
    {
        // Find 79: on the Marka calibration panel the recording time label lies over the measure
        // group box, so a point on the label finds the label, not the box.
        [Fact]
        public void MarkaCalibrationPanelShowsTheRecordingTimeLabelOverTheMeasureBox()
        {
            var label = new MarkaPluginControl(null, new Brideno.Registration.Planshet()).RecordedFrames_label;
            Assert.Same(label, label.Parent.GetChildAtPoint(new Point(label.Left + 5, label.Top + 5)));
        }
    }
}
