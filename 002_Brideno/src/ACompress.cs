/*
 * Compresses and restores files by running an external command-line tool, located through the
 * registry command of the gdtfile shell Compress verb. The static constructor picks the archive
 * extension and rate once. CompressPath and DeCompressPath walk a folder tree and call Compress or
 * DeCompress for each file. Both of those go through RunCompress, which starts the tool hidden,
 * gathers its console output into the shared LOG string and returns it for a success check.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Linq;

namespace Brideno
{
    public static class ACompress
    {
        public static string ArcExt = ".npg";
        public static int Rate = 12;

        /// <summary>
        /// Runs once before first use. With no registry entry, or no tool found, the defaults .npg
        /// and rate 12 stay. A tool path containing "zenrara.exe" switches them to .zenrara and
        /// rate 10.
        /// </summary>
        static ACompress()
        {                    
            if (GetRgKey() == null)
            {
                return;
            }            
            string app;
            try
            {
                app = GetAppPath();
            }
            catch (Exception)
            {
                return;
            }
            if (app.ToLower().Contains("zenrara.exe"))
            {
                ArcExt = ".zenrara";
                Rate = 10;
            }
            else
            {
                Rate = 12;
                ArcExt = ".npg";
            }
        }

        /// <summary>
        /// exts are compared against Path.GetExtension without regard to case, so each needs its
        /// leading dot, as in ".gdt".
        /// </summary>
        public static void CompressPath(string path, bool delete, bool makeScript, params string[] exts)
        {
            var ext = exts.Select(e => e.ToLower()).ToList();
                       
            var showprogress = Progress.Show("Сжатие акустики", false);
            var files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).Where(f => ext.Contains(Path.GetExtension(f).ToLower()));
            try
            {
                var script = new StringBuilder();
                int i = 0;
                foreach (var f in files)
                {
                    Progress.SetCaption("Сжатие акустики: " + Path.GetFileName(f));
                    Progress.SetValue(i++, files.Count());
                    if (f.ToLower().EndsWith(".gdt"))
                    {
                        var g = new GDTReader(f);
                        // GDT files whose Format is not 3 are passed over: not compressed, deleted
                        // or listed.
                        if (g.Params.Format != 3)
                            continue;
                    }
                    // Compress throws on failure, so a source is deleted only after its archive
                    // succeeded. The exception ends the whole walk, and the finally still closes
                    // the progress window if Show returned true.
                    Compress(f);
                    if (delete)
                    {
                        File.Delete(f);
                        // A GDT file's companion ".arr" file is removed along with it.
                        if (f.ToLower().EndsWith(".gdt"))
                        {
                            if (File.Exists(f+".arr"))
                                File.Delete(f + ".arr");                            
                        }
                    }
                    if (makeScript)
                    {
                        script.AppendLine("\"" + f + ArcExt + "\"");
                    }
                }

                if (makeScript)
                    File.WriteAllText(path + "\\Распаковать_Акустику.cmd", script.ToString(), Encoding.GetEncoding(866));                    
            }
            finally
            {
                if (showprogress) Progress.Close();
            }
        }
        public static void DeCompressPath(string path, bool delete, int rate, params string[] exts)
        {
            var ext = exts.Select(e => e.ToLower()).ToList();

            // Files are first matched on ArcExt and then on exts. Path.GetExtension of "a.gdt.npg"
            // is ".npg", so exts must contain the archive extension for anything to be
            // decompressed.
            var files = Directory.GetFiles(path, "*" + ArcExt, SearchOption.AllDirectories).Where(f => ext.Contains(Path.GetExtension(f).ToLower()));
            foreach (var f in files)
            {
                DeCompress(f);
                if (delete)
                    File.Delete(f);
            }
        }


        private static string GetRgKey()
        {            
            // Registry.GetValue gives null when the key or its default value is missing, which the
            // static constructor treats as no tool installed.
            return Microsoft.Win32.Registry.GetValue("HKEY_CLASSES_ROOT\\gdtfile\\Shell\\Compress\\Command", "", null) as string;                     
        }

        /// <summary>
        /// Takes the first quoted path of the registry command and looks beside it for the tool,
        /// preferring the zenrara variant.
        /// </summary>
        private static string GetAppPath()
        {
            // The command is split on quotes with empty parts dropped, so for a command like
            // "<dir>\tool.exe" "%1" the first part is the executable path. The two tool names are
            // then tried in that folder in order; if neither exists, this throws.
            var s = GetRgKey();
            if (s != null)
            {
                var l = s.Split(new char[] { '\"' }, StringSplitOptions.RemoveEmptyEntries);
                if (l.Length > 0 && l[0].Trim().Length > 0 && File.Exists(l[0].Trim()))
                {
                    var folder = Path.GetDirectoryName(l[0].Trim());
                    var a = Path.Combine(folder, "NPGWTv2bngf.exe");
                    if (File.Exists(a)) return a;

                    a = Path.Combine(folder, "NPGWTv2.exe");
                    if (File.Exists(a)) return a;
                }
            }
            throw new Exception("Не найден модуль ACompress (NPGWTv2.exe)");
        }

        /// <summary>
        /// Shared by every run and cleared by RunCompress, so runs must not overlap.
        /// </summary>
        private static string LOG = "";
        private static void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            // The final callback for a closed stream carries null Data, which adds only a line
            // break.
            LOG += outLine.Data + "\r\n";
            // Pumps UI events so the interface keeps responding while the calling thread waits for
            // the tool.
            GlobalUI.UI.DoEvents();
        }

        private static string RunCompress(string arg)
        {
            LOG = "";

            var app = GetAppPath();
            Process compiler = new Process();
            compiler.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            compiler.StartInfo.StandardOutputEncoding = Encoding.GetEncoding(866);
            compiler.StartInfo.UseShellExecute = false;
            compiler.StartInfo.RedirectStandardOutput = true;
            compiler.StartInfo.ErrorDialog = false;
            compiler.StartInfo.CreateNoWindow = false;
            compiler.StartInfo.FileName = app;
            compiler.StartInfo.Arguments = arg;
            
            compiler.Start();
            compiler.BeginOutputReadLine();
            compiler.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
            // The parameterless WaitForExit also waits for redirected output to finish, so LOG
            // holds the full output on return.
            compiler.WaitForExit();

            return LOG;
        }

        public static void Compress(string fileName)
        {
            // Builds arguments such as -r12 "file". The tool's output must contain the fixed
            // marker word, checked without regard to case; otherwise the whole output becomes the
            // exception message.
            var v = RunCompress("-r" + ACompress.Rate.ToString() + " \"" + fileName + "\"");            
            if (!v.ToLower().Contains("завершено")) throw new Exception(v);
        }

        public static void DeCompress(string fileName)
        {
            var v = RunCompress("e  \"" + fileName + "\"");
            // Judged as Compress is, so a failed archive throws before DeCompressPath deletes it.
            if (!v.ToLower().Contains("завершено")) throw new Exception(v);
        }
    }
}
