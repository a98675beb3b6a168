using System.Diagnostics;
using System.IO;

// Mono crashes now and then when test classes load types in parallel: run them one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a program of bin/ the way its users do, under Mono.</summary>
    static class Run
    {
        public static string Bin => Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, ".."));

        public static string Mono(string exe, string workDir, string input, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = workDir, UseShellExecute = false,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                p.StandardInput.Write(input);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit(60000);
                return output;
            }
        }
    }
}
