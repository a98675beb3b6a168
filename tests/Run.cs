using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Registration;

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

        /// <summary>
        /// The operator's Enter on the newest window opened since <paramref name="before"/> (the other
        /// program's dialog). With no window manager X gives a plain key to the window under the pointer,
        /// which may be one this test process left open; a key sent to one of the program's windows
        /// reaches its focused control.
        /// </summary>
        public static void Enter(ICollection<string> before)
        {
            string window = Windows().Where(w => !before.Contains(w)).OrderByDescending(long.Parse).FirstOrDefault();
            if (window != null)
                Process.Start("xdotool", "key --window " + window + " Return").WaitForExit(5000);
        }

        public static HashSet<string> Windows()
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --name .") { UseShellExecute = false, RedirectStandardOutput = true }))
                return new HashSet<string>(p.StandardOutput.ReadToEnd().Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Runs a WinForms job on its own STA thread, as the program's UI thread would.</summary>
        public static void UI(System.Action job, int timeout = 60000)
        {
            System.Exception error = null;
            var t = new System.Threading.Thread(() => { try { job(); } catch (System.Exception ex) { error = ex; } });
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            Xunit.Assert.True(t.Join(timeout), "the UI job did not end");
            if (error != null) throw new System.Exception("UI job failed", error);
        }
    }

    /// <summary>Files the tests make as the program makes them.</summary>
    static class Made
    {
        /// <summary>A plug-in as the program makes it: PluginCreator from a config string.</summary>
        public static IRegPlugin Plugin(string prm)
        {
            return PluginCreator.CreateRegPlugin(prm, new Planshet { PriborName = "Test" }, new PriborConfig());
        }

        public static string TempFile(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "t_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// An interval of one line curve "GK" over 10..20 m (steps of 10 cm), value = depth in m,
        /// written as the recorder writes it.
        /// </summary>
        public static string GkInterval()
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
            return file;
        }
    }
}
