/*
 * Reads a script file as Windows-1251 text, skips blank lines and lines starting with ';',
 * substitutes positional parameters and makes each remaining line a command. Monitor commands add
 * monitors to a shared list, one per source string. UpdateMonitors passes data to every monitor
 * and adds the failing ones to a running error count. AddLog appends timestamped entries to a
 * report file beside the script.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Registration3
{
    public class RegScript
    {
        public bool Canceling { get; set; } = false;

        /// <summary>
        /// True when at least one command is of type clear_old_data.
        /// </summary>
        public bool DoClearData { get { return Commands.Count(c => c.CmdType == RegScriptCmdType.clear_old_data) > 0; } }
        public string FileName { get; set; }

        public RegScriptCmd[] Commands { get; set; }

        public List<ScriptMonitor> Monitors { get; set; } = new List<ScriptMonitor>();

        public RegScript(string file, params string[] prms)
        {
            FileName = file;
            // Lines are trimmed before filtering, so indented comment lines are also skipped.
            Commands  = File.ReadAllLines(file, System.Text.Encoding.GetEncoding(1251))
                .Select(l=>l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";"))
                .Select(a=>new RegScriptCmd(SubstPrms(a, prms))).ToArray();
            
        }


        public const string Ext = ".regscp";

        string ReportFileName { get { return FileName + ".report.txt"; } }

        public void AddLog(string text, bool error=false)
        {
            // Append mode reopens the report on each call and creates it if absent.
            using (StreamWriter tw = new StreamWriter(ReportFileName, true, System.Text.Encoding.GetEncoding(1251)))
            {
                tw.WriteLine("__" + StringExtentions.GetDateString(false) + "__");
                if (error)
                    tw.WriteLine("****ERROR****ERROR****ERROR****ERROR****ERROR****");
                tw.WriteLine(text);
                tw.WriteLine();
            }
        }

        string SubstPrms(string a, params string[] prms)
        {
            int i = 0;
            int n;
            while (i < prms.Length)
            {
                n = i + 1;
                // Parameter i is matched by the token "#" plus i+1, and its value is wrapped in
                // newlines; with prms {"A"}, "x #1" becomes "x " + NewLine + "A" + NewLine.
                a = a.Replace("#" + n, System.Environment.NewLine+prms[i] + System.Environment.NewLine);
                i++;
            }

            return a;
        }

        public int ErrorsCount { get; set; } = 0;

        internal void UpdateMonitors(RegData regdata, RegistredData tr)
        {
            foreach(ScriptMonitor m in Monitors)
              m.SetData(regdata, tr);
            // The count accumulates across calls, so a monitor that fails on two updates adds two.
            ErrorsCount += Monitors.Count(m => m.OK == false);
        }



        internal void ApplyMonitorCommand(RegScriptCmd cmd)
        {
            if (cmd.CmdType != RegScriptCmdType.kb_monitor && cmd.CmdType != RegScriptCmdType.ch_monitor)
                return;

            ScriptMonitor sm;
            if (cmd.CmdType == RegScriptCmdType.kb_monitor) { sm = new ScriptRdMonitor(cmd); }
            else  
                sm = new ScriptChMonitor(cmd);

            // A new monitor with the same source string replaces the old one and moves to the end
            // of the list.
            ScriptMonitor old = Monitors.FirstOrDefault(a=>a.GetSourceStr() == sm.GetSourceStr());
            if (old != null)
            {
                Monitors.Remove(old);
            }

            Monitors.Add(sm);
        }

    }
}
