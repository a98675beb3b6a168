using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Xunit;

namespace Tests
{
    public class Slips52BTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Find 33: in Aktor (auto) mode the setpoint goes out with the Aktor prefix and its frequency.
        [Fact]
        public void V6AktorGekatSetUIInAutoModeSendsAutoPrefixAndFrequency()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var client = new TcpClient();
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                using (var server = listener.AcceptTcpClient())
                {
                    var reg = new Brideno.V6Registrator();
                    typeof(Brideno.V6Registrator).GetField("TcpClient", Any).SetValue(reg, client);
                    typeof(Brideno.Registrator).GetField("_Connected", Any).SetValue(reg, true);
                    var ctl = new Brideno.Registrators.V6AktorGekatControler
                    {
                        CurMode = Brideno.Registrators.AktorGekatMode.Aktor,
                        AktorFreq = 200,
                    };
                    typeof(Brideno.Registrators.V6AktorGekatControler).GetField("v6reg", Any).SetValue(ctl, reg);

                    ctl.SetUI(500, 20);

                    var br = new BinaryReader(server.GetStream());
                    Assert.Equal("V6MsgHeader", Encoding.ASCII.GetString(br.ReadBytes(11)));
                    int len = br.ReadInt32();
                    br.ReadInt32();
                    br.ReadInt32();
                    Assert.Equal("akgctl 1 u20 500 200", Encoding.ASCII.GetString(br.ReadBytes(len)));
                }
                client.Close();
            }
            finally
            {
                listener.Stop();
            }
        }

        // Find 37: the fitter's centre gradient is the derivative of the gaussian by its centre.
        [Fact]
        public void BeldeDorGaussianCentreGradientMatchesTheDerivative()
        {
            var asm = typeof(BeldeDor.Sgr).Assembly;
            var gauss = Activator.CreateInstance(asm.GetType("BeldeDor.MathLib.Sgr.SpectrumPeakDetectorGaussian+Gaussian", true), true);
            var f = gauss.GetType().GetMethod("f", BindingFlags.Static | BindingFlags.Public);
            Func<double, double> at = mu => (double)f.Invoke(null, new object[] { 62.0, mu, 3.0, 10.0 });

            var p = new CenterSpace.NMath.Core.DoubleVector(new double[] { 60, 3, 10 });
            var grad = new CenterSpace.NMath.Core.DoubleVector(3);
            var args = new object[] { p, 62.0, grad };
            gauss.GetType().GetMethod("GradientWithRespectToParams").Invoke(gauss, args);
            grad = (CenterSpace.NMath.Core.DoubleVector)args[2];

            Assert.Equal((at(60 + 1e-6) - at(60 - 1e-6)) / 2e-6, grad[0], 6);
        }
    }
}
