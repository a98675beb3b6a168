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
        static string TempFile(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "wpflogic2_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        // The KIP list shows each interval's date, device and well from the item's Info, and the
        // scan leaves out items without it: the item reads the info from its file; an unreadable
        // file throws (the Syvetia export offers such files for deletion).
        [Fact]
        public void KipIntervalItemReadsTheIntervalsInfoAndRejectsABadFile()
        {
            var plt = new Planshet { Name = "gk" };
            plt.Roads.Add(new Road("1", 0, 6));
            plt.Curves.Add(new LineCurve { Name = "GK", Road = 1, ValueCost = 5 });
            var session = new RecSession(10);
            session.Start(TempFile("session.dat"), false);
            for (long d = 1000; d <= 2000; d += 10)
            {
                var rec = new OneStepRecord(d);
                rec.CurvesData["GK"] = d / 100.0;
                session.AddRecord(rec);
            }
            var file = TempFile("well.interval");
            RecordInterval.WriteInterval(session, new IntervalInfo(plt, new DepthDiapason(1000, 2000), session), file, false, false);
            session.Close();

            var item = new KipIntervalItem(file);

            Assert.NotNull(item.Info);
            Assert.Equal(1000, item.Info.Diapason.Up);
            Assert.Equal(2000, item.Info.Diapason.Down);

            var bad = TempFile("bad.interval");
            File.WriteAllText(bad, "not an interval");
            Assert.ThrowsAny<Exception>(() => new KipIntervalItem(bad));
        }
    }
}
