using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brideno;
using Brideno.PressureClb;
using Xunit;

namespace Tests
{
    public class PressureClbTests
    {
        // Pressure p = A*k + B*k*t + C*t + D, solved for the code k that a tool would send.
        const double A = 2, B = 0.01, C = 0.5, D = -3;
        static double Code(double p, double t) => (p - C * t - D) / (A + B * t);

        static void AddPoint(PressureClbResults results, double temp, double pressure, double measuredTemp)
        {
            if (!results.TempItems.TryGetValue(temp, out var r))
                results.TempItems[temp] = r = new PressureClbResult();
            r.PressureItems[pressure] = new PressureClbResultItem
            {
                RealPressure = new PressureItem { Value = pressure },
                PressureCode = Code(pressure, measuredTemp),
                TempValue = measuredTemp,
            };
        }

        [Fact]
        public void CalcConstsFitsTheProfilesPointsAndIgnoresOthers()
        {
            var profile = new PressureClbProfile { Name = "t", PressureChannelName = "k_p", TempChannelName = "temp" };
            foreach (var p in new[] { 0.0, 50, 100 })
                profile.PressureList.Add(new PressureItem { Value = p });
            foreach (var t in new[] { 20.0, 80 })
                profile.TempList.Add(new TempItem { Value = t });
            Assert.True(profile.Validate());

            var results = new PressureClbResults();
            foreach (var t in new[] { 20.0, 80 })
                foreach (var p in new[] { 0.0, 50, 100 })
                    AddPoint(results, t, p, t);
            // A temperature and a pressure the profile does not list must not enter the fit.
            AddPoint(results, 50, 10, 50);
            results.TempItems[50].PressureItems[10].PressureCode = 1e6;
            results.TempItems[20].PressureItems[70] = new PressureClbResultItem { RealPressure = new PressureItem { Value = 70 }, PressureCode = -1e6, TempValue = 20 };

            results.CalcConsts(profile);

            var consts = results.Consts.Replace("\r", "").Split('\n');
            double Const(int i) => double.Parse(consts[i].Split('=')[1]);
            Assert.Equal(A, Const(0), 6);
            Assert.Equal(B, Const(1), 6);
            Assert.Equal(C, Const(2), 6);
            Assert.Equal(D, Const(3), 6);
            Assert.True(results.Porg < 1e-6);
        }

        [Fact]
        public void ValidateRejectsAProfileWithOneTemperature()
        {
            var profile = new PressureClbProfile { PressureChannelName = "k_p", TempChannelName = "temp" };
            profile.PressureList.Add(new PressureItem { Value = 0 });
            profile.PressureList.Add(new PressureItem { Value = 100 });
            profile.TempList.Add(new TempItem { Value = 20 });
            Assert.Throws<Exception>(() => profile.Validate());
        }
    }
}
