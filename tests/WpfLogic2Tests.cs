using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The non-WPF work behind the KIP send window (SendToKipWindow, SendToKIP_QUAREVAN.Window).
    /// </summary>
    public class WpfLogic2Tests
    {
        // The KIP list shows each interval's date, device and well from the item's Info, and the
        // scan leaves out items without it: the item reads the info from its file; an unreadable
        // file throws (the Syvetia export offers such files for deletion).
        [Fact]
        public void KipIntervalItemReadsTheIntervalsInfoAndRejectsABadFile()
        {
            var file = Made.GkInterval();

            var item = new KipIntervalItem(file);

            Assert.NotNull(item.Info);
            Assert.Equal(1000, item.Info.Diapason.Up);
            Assert.Equal(2000, item.Info.Diapason.Down);

            var bad = Made.TempFile("bad.interval");
            File.WriteAllText(bad, "not an interval");
            Assert.ThrowsAny<Exception>(() => new KipIntervalItem(bad));
        }
    }
}
