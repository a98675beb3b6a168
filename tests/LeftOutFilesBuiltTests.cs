using System;
using System.IO;
using Brideno;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Files that were left out of the build and now build, where a job reaches them: the
    /// LannolixGGKLP plug-in made from a tool config string.
    /// </summary>
    public class LeftOutFilesBuiltTests
    {
        static LeftOutFilesBuiltTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        [Fact]
        public void LannolixGgklpWritesEachReceivedFrameToTheConsole()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.LannolixGGKLP : 0");
            var raw = new RegData(new ushort[0], new ushort[0]) { Time = new DateTime(2024, 1, 1, 14, 5, 9), DepthCM = 1234 };

            var console = Console.Out;
            var written = new StringWriter();
            Console.SetOut(written);
            try { plugin.RegDataReceived(raw); }
            finally { Console.SetOut(console); }

            Assert.StartsWith("14:05:09 12", written.ToString());
            Assert.Equal(raw + Environment.NewLine, written.ToString());
        }
    }
}
