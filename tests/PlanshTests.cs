using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    public class PlanshTests
    {
        [Fact]
        public void SetConstDataWritesTheCurveConstantsAndKeepsCalibrationAndLength()
        {
            // The import of constants into a constants file, as Registration3 does it for each read file.
            var file = Path.Combine(Path.GetTempPath(), "pl" + Path.GetRandomFileName() + ".constants");
            var col = new ConstantsCollection();
            var gk = new CurveConstants("GK");
            gk.SetConstant("K1", 1);
            gk.SetConstant("Old", 9);
            gk.Calibration.Enabled = true;
            col.SetCurveConstants("0012", gk, 3.5m, null);
            col.Save(file);

            var date = new DateTime(2024, 5, 6);
            new Plansh().SetConstData(file, "0012", "GK", -1d, date.ToOADate(), "K1 = 2.5\r\nK2 = 3\r\n", -1d);

            col = ConstantsCollection.FromFile(file);
            var c = col.GetCurveConstants("0012", "GK");
            Assert.Equal(new[] { "K1", "K2" }, c.Collection.ConvertAll(k => k.Name).ToArray());
            Assert.Equal(2.5, c.Collection[0].Value);
            Assert.True(c.Calibration.Enabled);
            Assert.Equal(3.5m, col.Collection[0].DeviceLength);
            Assert.Equal(date, col.Collection[0].Date);
        }
    }
}
