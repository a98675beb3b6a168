using System;
using System.IO;
using Brideno;
using Brideno.Chart;
using CyUSB;
using Xunit;

namespace Tests
{
    /// <summary>Finds of issue 54, group C: the Horiz USB link, the chart's zoom box.</summary>
    public class Slips54CTests
    {
        /// <summary>A Cypress link whose every bulk write fails, as a lost device's does.</summary>
        class FailingHoriz : HorizCyUSB
        {
            public override void OpenDevice() => _Device = (CyUSBDevice)Activator.CreateInstance(typeof(CyUSBDevice), true);
            public void Write() => bulk_out(0, new byte[4]);
        }

        // Writes that keep failing are reported once the reconnect limit is passed.
        [Fact]
        public void HorizWriteFailureIsReportedAfterTheReconnectLimit()
        {
            Directory.CreateDirectory(RegPaths.BackUpPath);
            var h = new FailingHoriz();
            h.OpenDevice();
            Assert.Throws<UsbExchangeException>(() => { for (int i = 0; i < 30; i++) h.Write(); });
        }

        // An Alt-drag along one line gives a zoom box with no height: the scales keep a range.
        [Fact]
        public void ChartZoomBoxWithNoHeightLeavesTheScalesARange()
        {
            var model = new ChartViewModel();
            model.OnSizeChanged(200, 100);
            model.PointerPressed(50, 40, ChartCursorModiferKey.Alt);
            model.PointerMove(150, 40, true);
            model.PonterReleased();
            Assert.True(model.YScale.Range > 0 && model.XScale.Range > 0);
        }
    }
}
