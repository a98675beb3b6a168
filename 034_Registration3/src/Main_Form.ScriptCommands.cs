/*
 * Script command handlers for the main window. Each handler reads its arguments from the string,
 * numeric or combined parameter lists of a RegScriptCmd. A handler either throws an exception with
 * a looked-up message or returns silently when its preconditions fail. Most device handlers first
 * require a connected current registrator, and several also require it to be a HorizRegistrator.
 * Script runs nest through RunScriptFile, which feeds each loaded command back into
 * ExecuteScriptCommand. OnScriptDataReceived pushes incoming data into the running script's
 * monitors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Brideno.Plugins;
using Brideno;
using Brideno.Registration;
using System.Threading;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Compares the header of the named file with the header of the last task file through
        /// CheckTimeWindow, so a recording is accepted only if it matches that task.
        /// </summary>
        private void RunHeaderCommand(RegScriptCmd cmd)
        {
            if (cmd.StringParams.Length == 0)
                throw new NotEnoughParamsException();
            string fileName = cmd.StringParams[0];
            if (!File.Exists(fileName))
                throw new Exception(LookupString(4062) + fileName);
            HrzHeader header = new HrzHeader(fileName);
            HrzHeader lastHeader = new HrzHeader((string)GetLastTaskFileName());
            CheckTimeWindow(header, lastHeader);
        }

        private void CheckTimeWindow(HrzHeader header, HrzHeader taskHeader)
        {
            if (header.PribName != taskHeader.PribName)
                throw new Exception((string)LookupString(4098));
            // Only a lag of more than 10 seconds fails. For example, starting 12 s after the
            // scheduled time throws, while starting 30 s early passes because the difference is
            // negative.
            TimeSpan difference = header.RTC_time_started - taskHeader.RTC_time_to_start;
            if (!(difference.TotalSeconds <= 10d))
                throw new Exception((string)LookupString(4150));
            // The stop time comes from GetRtcTimeStopped rather than from a header field. It is
            // held to the same one-sided 10-second rule.
            difference = GetRtcTimeStopped(header) - taskHeader.RTC_time_to_stop;
            if (!(difference.TotalSeconds <= 10d))
                throw new Exception((string)LookupString(4228));
        }

        private void RegisterFilesCommand(RegScriptCmd cmd)
        {
            if (cmd.StringParams.Length == 0)
                throw new NotEnoughParamsException();
            if (!Registrator.CurrentConnected || !(Registrator.Current is HorizRegistrator))
                throw new Exception((string)LookupString(4312));
            HorizRegistrator registrator = Registrator.Current as HorizRegistrator;
            List<HrzFileInfo> files = registrator.ReadFileList();
            // The entry at index 1 is the one read. With zero or one file in the list, nothing is
            // read and no error is raised.
            if (files.Count > 1)
                ReadFileFromRegistrator(registrator, files[1], cmd.StringParams[0]);
        }

        private void UpdatePowerControl(bool powerOn)
        {
            if (!Registrator.CurrentConnected || !(Registrator.Current is HorizRegistrator))
                throw new Exception((string)LookupString(4312));
            IHorizSidePanel panel = HorizPlugin.Control;
            if (panel == null)
                return;
            if (powerOn)
                panel.PowerOn();
            else
                panel.PowerOff();
        }

        private void HandleScriptClose(RegScriptCmd cmd)
        {
            // A script-closing exception is chosen when any string parameter satisfies the
            // ContainsKeyword predicate. Otherwise a plain exception carries the same message.
            bool closeScript = cmd.StringParams.FirstOrDefault(DelegateCache.Converters.ContainsKeyword) != null;
            string message = (string)LookupString(4364);
            Exception error;
            if (closeScript)
                error = new ScriptCloseException(message);
            else
                error = new Exception(message);
            // The prepared error is thrown only for a connected Horiz registrator whose device is
            // not connected. A missing registrator raises the different connection message
            // instead.
            if (!Registrator.CurrentConnected || !(Registrator.Current is HorizRegistrator))
                throw new Exception((string)LookupString(4312));
            if (!(Registrator.Current as HorizRegistrator).DeviceConnected)
                throw error;
        }

        private void ShowTaskDialog(RegScriptCmd cmd)
        {
            if (!Registrator.CurrentConnected)
                return;
            if (!(Registrator.Current is HorizRegistrator))
                return;
            // With fewer than two numeric parameters the command does nothing. The decimal values
            // are truncated to int, so 3.9 becomes 3.
            if (cmd.NumericParams.Length < 2)
                return;
            int first = (int)cmd.NumericParams[0];
            int second = (int)cmd.NumericParams[1];
            SetDialogTask(new Brideno.Registrators.Horiz.HorizTaskDlg(first, second, false), false);
        }

        private void LoadAssemblyPlugins(RegScriptCmd cmd)
        {
            Planshet planshet = (Planshet)GetPlanshet();
            if (!planshet.IsAssembly)
                return;
            // The assembly file sits in the planshet's directory, named from AssemblyFile plus a
            // looked-up suffix.
            string asmFile = Path.Combine(Path.GetDirectoryName(planshet.FileName), planshet.AssemblyFile + LookupString(4406));
            if (!File.Exists(asmFile))
                return;
            Asm asm = XmlSerrializedObject.FromFile<Asm>(asmFile);
            // The selection is rebuilt in the order the names are given. An unknown name throws
            // before anything is saved, so files on disk stay unchanged.
            asm.Selected.Clear();
            string[] names = cmd.StringParams;
            for (int i = 0; i < names.Length; i++)
            {
                PlanshetEntryState entryState = new PlanshetEntryState();
                entryState.EntryName = names[i];
                AsmEntry entry = asm.Available.FirstOrDefault(entryState.Matches);
                if (entry == null)
                    throw new Exception(LookupString(4422) + entryState.EntryName);
                asm.Selected.Add(entry);
            }
            Planshet newPlanshet = asm.CreatePlanshet(planshet);
            // The new planshet takes the current planshet's file name, so saving it replaces that
            // file.
            newPlanshet.FileName = ((XmlSerrializedObject)GetPlanshet()).FileName;
            SaveXmlFile(newPlanshet);
            SetPlanshet2(newPlanshet);
            SaveXmlFile(asm);
            // Plugins are notified only after the new planshet is set and both files are saved, so
            // GetPlanshet returns the new one.
            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
                InvokeAfterSetAsm(plugins[i], GetPlanshet(), GetPriborConfig());
        }

        private void RunScriptFile(RegScriptCmd cmd)
        {
            if (cmd.AllParams.Length == 0)
                return;
            string fileName = cmd.AllParams[0];
            // The first parameter is the script path and the rest become its arguments. For
            // example, ["sub.scr","a","b"] gives args ["a","b"].
            string[] args = new string[cmd.AllParams.Length - 1];
            for (int i = 0; i < args.Length; i++)
                args[i] = cmd.AllParams[i + 1];
            // A relative name resolves against the directory of the running script, not the
            // working directory.
            fileName = Path.Combine(Path.GetDirectoryName((string)GetScriptFileName(RuningScript)), fileName);
            if (!File.Exists(fileName))
                throw new Exception(LookupString(4514) + fileName);
            RegScriptCmd[] commands = (RegScriptCmd[])GetScriptCommands(new RegScript(fileName, args));
            for (int i = 0; i < commands.Length; i++)
            {
                // Cancellation is checked before each command, so a cancel stops the nested script
                // between commands.
                if (IsScriptCanceling(RuningScript))
                    return;
                ExecuteScriptCommand(commands[i]);
            }
        }

        private void OnScriptDataReceived(object sender, DataReceiveEventArgs e)
        {
            // Data arriving while no script runs, or without new data, is ignored.
            if (RuningScript == null)
                return;
            if (!e.Data.HasNewData)
                return;
            RegistredData registredData = new RegistredData(e.Data, (PriborConfig)GetPriborConfig(), Registration.Planshet);
            RuningScript.UpdateMonitors(e.Data, registredData);
            if (scriptingForm != null)
                SetScriptMonitors(scriptingForm, ToMonitorArray(RuningScript.Monitors));
        }

        private void ExecuteDeviceCommand(RegScriptCmd cmd)
        {
            PriborConfig config = (PriborConfig)GetPriborConfig();
            if (cmd.StringParams.Length == 0)
                throw new NotEnoughParamsException();
            CommandFilter commandState = new CommandFilter();
            commandState.CommandName = cmd.StringParams[0];
            // Looks up the device command by name among the commands from GetVulcanCommands. An
            // unknown name fails before the connection is checked.
            PriborCommand priborCommand = ((IEnumerable<PriborCommand>)GetVulcanCommands(config)).FirstOrDefault(commandState.Matches);
            if (priborCommand == null)
                throw new Exception(LookupString(4548) + commandState.CommandName);
            // The optional first numeric parameter becomes the command value.
            if (cmd.NumericParams.Length != 0)
                SetCommandValue(priborCommand, (double)cmd.NumericParams[0]);
            RegCommand regCommand = new RegCommand(priborCommand);
            if (!Registrator.CurrentConnected)
                throw new Exception((string)LookupString(4312));
            SendRegCommand(regCommand, null);
        }

        private void SendRegCommand(RegScriptCmd cmd)
        {
            if (cmd.StringParams.Length == 0)
                throw new NotEnoughParamsException();
            if (!Registrator.CurrentConnected)
                throw new Exception((string)LookupString(4312));
            SendRegCommand(new RegCommand(cmd.StringParams[0]), null);
        }

        private void WaitAndRefresh(RegScriptCmd cmd)
        {
            if (cmd.NumericParams.Length == 0)
                throw new NotEnoughParamsException();
            // Waits in 10 ms slices while pumping UI messages. For example, 1000 gives 100 slices;
            // 25 gives 2 slices, because 2.5 truncates; anything under 10 gives no wait.
            int steps = (int)(cmd.NumericParams[0] / 10m);
            for (int i = 0; i < steps; i++)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
        }

        private void LoadPlanshetCommand(RegScriptCmd cmd)
        {
            if (cmd.StringParams.Length == 0)
                throw new NotEnoughParamsException();
            // The parameter is a bare name. The path gets a looked-up suffix inside the planshet
            // folder, while the error message shows only the bare name.
            string fileName = Path.Combine((string)GetPlanshPath(), cmd.StringParams[0] + LookupString(4592));
            if (!File.Exists(fileName))
                throw new Exception(LookupString(4614) + cmd.StringParams[0]);
            Planshet planshet = Planshet.FromFile(fileName);
            LoadPlanshet(planshet);
        }
    }
}
