using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace Tests
{
    public class SmallLibsTests
    {
        static string TempFile(string name, string text, Encoding encoding = null)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sl" + Path.GetRandomFileName())).FullName;
            var file = Path.Combine(dir, name);
            File.WriteAllText(file, text, encoding ?? Encoding.UTF8);
            return file;
        }

        [Fact]
        public void IK45ConvertsProbeReadingsToConductivityAndResistivity()
        {
            // INI in the Windows code page, as the tool's calibration files are; missing keys read as 1.
            var ini = TempFile("ik45.ini", "[5ИК-45]\r\nKg1=2\r\nKg6=0,5\r\nKg7=0.5\r\na0=1\r\na1=0.1\r\nn0=20\r\nm0=10\r\n",
                Encoding.GetEncoding(1251));
            var proc = new _5IK45Lib.IK45Processor(ini);
            var data = new double[13];
            data[0] = 100; data[5] = 40;     // probe 1
            data[10] = 3;                      // mud resistivity meter
            data[11] = 15;                     // SP
            data[12] = 60;                     // tool temperature

            var r = proc.Calculate(data);

            Assert.Equal(14, r.Count);
            double ig = 0.5 * (60 - 20);                         // 20
            double sigma1 = 2 * (100 - 40) - 1 - 0.1 * ig;       // 117
            Assert.Equal(sigma1, r[0], 9);
            Assert.Equal(1000 / (sigma1 * (1 + 0.0305 + 0.0001 * sigma1 - 2e-8 * sigma1 * sigma1)), r[1], 9);
            double mud = 0.5 * 2.44 * (3 - 1 - 1 * ig);          // Kg6*2.44*(ch10 - f0 - f1*Ig)
            Assert.Equal(mud, r[10], 9);
            Assert.Equal(1 / mud, r[11], 9);
            Assert.Equal(2.44 * (15 - 10), r[12], 9);
            Assert.Equal(ig + 24, r[13], 9);
        }

        [Fact]
        public void LorneLioDltDensityByInterpolationAndLobankov()
        {
            var sb = new StringBuilder("<DensityLogToolCalibration Version=\"1.0\"><InputParameters>");
            sb.Append("<Params Diameter=\"200\" Power=\"10\"/>");
            for (int i = 0; i < 9; i++)
                sb.Append($"<Measure{i} Density=\"{1 + 0.1 * i}\" Thickness=\"{i}\" DensitySensor=\"{100 + i}\" ThicknessSensor=\"{50 + i}\"/>");
            sb.Append("<WaterMeasure DensitySensor=\"200\" ThicknessSensor=\"100\"/></InputParameters>");
            sb.Append("<InterpolationParameters><DCoefficients D0=\"1\" D1=\"0\" D2=\"2\" D3=\"0\" D4=\"0\" D5=\"0\"/>");
            sb.Append("<HCoefficients H0=\"0\" H1=\"3\" H2=\"0\" H3=\"0\" H4=\"0\" H5=\"0\"/></InterpolationParameters>");
            sb.Append("<LobankovParameters><A A0=\"0\" A1=\"0.5\" A2=\"0\"/><B B0=\"0\" B1=\"1\" B2=\"0\"/><C C0=\"0\" C1=\"0\" C2=\"0\"/>");
            sb.Append("<D D=\"1\"/><E E=\"1\"/><F F=\"0\"/><G G0=\"0\" G1=\"0\" G2=\"0\"/><M M0=\"0\" M1=\"0\" M2=\"0\"/><N N0=\"0\" N1=\"0\" N2=\"0\"/>");
            sb.Append("</LobankovParameters></DensityLogToolCalibration>");
            var cal = new LorneLioDlt.DltCalibration(TempFile("dlt.xml", sb.ToString()));

            // Measured at power 5 against calibration power 10: readings are scaled by 2 and by the water values.
            var data = new LorneLioDlt.DltData { DensityValue = 1.5, SmallProbeValue = 50, BigProbeValues = new double[] { 100, 200 } };
            var interp = new LorneLioDlt.Dlt(cal, new LorneLioDlt.DltParameters(5, LorneLioDlt.DensityLogToolCalcMethod.Interpolation)).Calculate(data);
            Assert.Equal(new[] { 1 + 2 * 1.0, 1 + 2 * 2.0 }, interp.Density);
            Assert.Equal(3 * 1.0, interp.Thickness, 9);

            // Reference density 1.5 selects the middle band (index 1): thickness 0.5 + x, density D + E*(k2 + k1).
            var lob = new LorneLioDlt.Dlt(cal, new LorneLioDlt.DltParameters(5, LorneLioDlt.DensityLogToolCalcMethod.Lobankov)).Calculate(data);
            Assert.Equal(0.5 + 1.0, lob.Thickness, 9);
            double k1 = 104.0 / 200;
            Assert.Equal(1 + (1.0 + k1), lob.Density[0], 9);
            Assert.Equal(1 + (2.0 + k1), lob.Density[1], 9);

            Assert.Throws<FileNotFoundException>(() => new LorneLioDlt.DltCalibration(TempFile("bad.xml", "<Other/>")));
        }

        [Fact]
        public void ValsaRelAnglesFromInsCalibration()
        {
            string xyz(string n, float v) => $"<{n} X=\"{v}\" Y=\"{v}\" Z=\"{v}\"/>";
            string sensor = "<Zeros X=\"0\" Y=\"0\" Z=\"0\"/><Amplitudes>" + xyz("Positive", 1000) + xyz("Negative", 1000) + "</Amplitudes>"
                + "<Warps>" + xyz("Alpha", 0) + xyz("Betta", 0) + "</Warps>";
            string ins = "<Driftmeter><Summary Serial=\"123\" Date=\"2020-01-02\"/><Angles VizirOffset=\"0\"/>"
                + "<Axelerometers>" + sensor + "<Temperature><X/><Y/><Z/></Temperature></Axelerometers>"
                + "<Ferrozonds>" + sensor + "</Ferrozonds></Driftmeter>";
            var calib = new ValsaRel.InsCalibration(TempFile("tool.ins", ins));
            Assert.Equal(123, calib.Serial);

            var res = new ValsaRel.Ins(calib).Calculate(new ValsaRel.InsData
            {
                AccelerometerX = 500, AccelerometerY = 0, AccelerometerZ = 1000 * Math.Cos(Math.PI / 6),
                FerroX = 0, FerroY = -1000, FerroZ = 0, Temperature = 25,
            });
            Assert.Equal(30, res.Angles.Zenith, 3);
            Assert.Equal(180, res.Angles.Vizir, 3);
            Assert.Equal(270, res.Angles.Azimuth, 3);
            Assert.Equal(90, res.FOrientation, 3);
        }

        static object NewInternal(Assembly asm, string type, params object[] args) =>
            Activator.CreateInstance(asm.GetType(type, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);

        [Fact]
        public void BeldeDorFindsAmPeakChannel()
        {
            // A gaussian peak at channel 60.3 on a sloping background, scaled to 1 as CalculatorAm does.
            var spectrum = Enumerable.Range(0, 128).Select(i => 0.02 + 0.0002 * i + Math.Exp(-(i - 60.3) * (i - 60.3) / (2 * 9.0))).ToArray();
            double max = spectrum.Max();
            spectrum = spectrum.Select(v => v / max).ToArray();
            var asm = typeof(BeldeDor.Sgr).Assembly;

            // Default path: normalised, Savitzky-Golay smoothed, gaussian fit from the maximum channel.
            dynamic gauss = NewInternal(asm, "BeldeDor.MathLib.Sgr.SpectrumPeakDetectorGaussian");
            var detector = asm.GetType("BeldeDor.MathLib.Sgr.SpectrumPeakDetectorBase");
            detector.GetProperty("NormalizationAlgorithm").SetValue(gauss, BeldeDor.MathLib.Sgr.NormalizationMethod.MaxNorm);
            detector.GetProperty("FiltrationAlgorithm").SetValue(gauss, BeldeDor.MathLib.Sgr.FilterType.SavitzkyGolay);
            detector.GetProperty("FilterRadius").SetValue(gauss, 2);
            double channel = (double)detector.GetMethod("GetChannelNumber", new[] { typeof(double[]), typeof(double) }).Invoke(gauss, new object[] { spectrum, 60.0 });
            Assert.InRange(channel, 60.0, 60.6);

            // Lowpass path: the Butterworth background is taken away, then a bounded gaussian fit.
            Func<double[], double[]> same = x => x;
            var fitter = NewInternal(asm, "BeldeDor.MathLib.PeakDetectorWithFitterAlgorithm", same, NewInternal(asm, "BeldeDor.MathLib.GaussianModelFunction"));
            var lowpass = NewInternal(asm, "BeldeDor.MathLib.PeakDetectorWithLowpassFilter", same, 15, fitter);
            double channel2 = (double)lowpass.GetType().GetMethod("Detect", new[] { typeof(double[]), typeof(int), typeof(int), typeof(bool) })
                .Invoke(lowpass, new object[] { spectrum, 40, 80, false });
            Assert.InRange(channel2, 59.0, 62.0);

            // A flat spectrum has no peak.
            Assert.True(double.IsNaN((double)detector.GetMethod("GetChannelNumber", new[] { typeof(double[]), typeof(double) })
                .Invoke(gauss, new object[] { Enumerable.Repeat(1.0, 128).ToArray(), 60.0 })));
        }
    }
}

namespace Tests
{
    using Spectr.CO73.Methods;
    using Spectr.CO73.Model;
    using Spectr.Model;
    using Spectr;

    public class SpectrTests
    {
        [Fact]
        public void Co73RegFileSavesAndLoadsBack()
        {
            Processor.SetMethod("CO73.SaveRegFile", new SaveRegMethod());
            Processor.SetMethod("CO73.LoadRegFile", new LoadRegMethod());
            var recs = new CO73RegData[3];
            for (int r = 0; r < recs.Length; r++)
            {
                recs[r] = new CO73RegData();
                recs[r].SetE(r % 2, 2, new SpecData { Data = Enumerable.Range(0, 512).Select(i => (double)(i * (r + 1) % 4000)).ToArray() });
                recs[r].SetTime(1, new SpecData { Data = Enumerable.Range(0, 100).Select(i => (double)(100 - i + r)).ToArray() });
            }
            Data.SetData("saved", recs);
            var file = Path.Combine(Path.GetTempPath(), "co73" + Path.GetRandomFileName() + ".reg");

            Assert.Equal(MethodErrorCode.Ok, Processor.Process("CO73.SaveRegFile", new[] { file, "saved" }));
            Assert.Equal(3 * CO73RegData.Size, new FileInfo(file).Length);
            Assert.Equal(MethodErrorCode.Ok, Processor.Process("CO73.LoadRegFile", new[] { file, "loaded" }));

            var back = (CO73RegData[])Data.GetData("loaded");
            Assert.Equal(3, back.Length);
            for (int r = 0; r < 3; r++)
            {
                Assert.Equal(recs[r].GetE(r % 2, 2).Data, back[r].GetE(r % 2, 2).Data);
                Assert.Equal(recs[r].GetTime(1).Data, back[r].GetTime(1).Data);
            }
            Assert.Equal(MethodErrorCode.NoData, Processor.Process("CO73.SaveRegFile", new[] { file, "nothing" }));
        }

        [Fact]
        public void ElementarySpecListWriteBinReadsBack()
        {
            var list = new ElementarySpecList(1500, 1530, 1, 10, false);
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            list.WriteBin(bw);
            bw.Flush();

            var back = new ElementarySpecList(ms.ToArray());
            Assert.Equal(list.Keys, back.Keys);
            foreach (var e in list.Keys)
            {
                Assert.Equal(list[e].E0, back[e].E0);
                Assert.Equal(list[e].Photo, back[e].Photo);
                Assert.Equal(list[e].HalfPair, back[e].HalfPair);
                Assert.Equal(list[e]._CPS, back[e]._CPS);
            }
        }

        [Fact]
        public void GetResMeasuresAPeakInTheFirstTenPoints()
        {
            var pts = new ZedGraph.PointPairList();
            for (int i = 0; i < 200; i++)
                pts.Add(i * 10, 1 + 1000 * Math.Exp(-(i - 5) * (i - 5) / (2 * 1.5 * 1.5)));
            var rd = Spectr.Base.GlobalMath.GetRes(new ZedGraph.LineItem("peak", pts, System.Drawing.Color.Red, ZedGraph.SymbolType.None), 50);

            Assert.NotNull(rd);
            Assert.Equal(5, rd.PeakPos);
            // FWHM 2.355 * 1.5 = 3.5 channels at channel 5.
            Assert.InRange(rd.Resolution, 60, 80);
        }
    }
}
