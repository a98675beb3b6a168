/*
 * Runs each parsed registration-script command on the main form. ExecuteScriptCommand logs the
 * command, resolves its type and hands it to a handler. Any exception a handler throws is logged
 * as an error and added to the running script's error count. A ScriptCloseException also ends the
 * run through ShowErrorSummary. The Horiz handlers act only when the current registrator is
 * connected and is a HorizRegistrator, and otherwise do nothing. The self-test handler suspends
 * data exchange with the device and resumes it in a finally block.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;

using Brideno;
using Brideno.Registrators;
using Brideno.Registrators.Horiz;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        #region Run script

        /// <summary>
        /// The command text is logged to both the event list and the script log before dispatch, so
        /// a command that then fails still appears ahead of its error message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ExecuteScriptCommand(RegScriptCmd cmd)
        {
            scriptingForm.AddEvent(cmd.ToString(), false);
            RuningScript.AddLog(cmd.ToString(), false);
            try
            {

                // An unresolved command maps to unknown, whose case throws with the source line;
                // the catch below turns that into a logged, counted error.
                RegScriptCmdType cmdType = GetCommandType(cmd);
                switch (cmdType)
                {
                    default:
                        break;

                    // An explicit close ends the run the same way a ScriptCloseException does,
                    // with the errors counted so far as the exit code.
                    case RegScriptCmdType.close:
                        ShowErrorSummary();
                        break;

                    // The data handler is attached only if the refresh left a registrator
                    // connected. Each connect command adds another subscription, because C# events
                    // accept the same handler more than once.
                    case RegScriptCmdType.connect:
                        OnRefreshRequested(this, EventArgs.Empty);
                        if (Brideno.Registrator.CurrentConnected)
                        {
                            Brideno.Registrator.Current.DataReceived += OnScriptDataReceived;
                        }
                        break;

                    case RegScriptCmdType.ch_monitor:
                        RuningScript.ApplyMonitorCommand(cmd);
                        break;

                    case RegScriptCmdType.kb_monitor:
                        RunScriptCommand(RuningScript, cmd);
                        break;

                    case RegScriptCmdType.unknown:
                        throw new Exception("Неизвестная команда:" + GetSourceLine(cmd));

                    case RegScriptCmdType.open_plt:
                        LoadPlanshetCommand(cmd);
                        break;

                    case RegScriptCmdType.run_scp:
                        RunScriptFile(cmd);
                        break;

                    case RegScriptCmdType.reg_cmd:
                        SendRegCommand(cmd);
                        break;

                    // Both power commands share one call; the flag is true only for hrz_power_on.
                    case RegScriptCmdType.hrz_power_off:
                    case RegScriptCmdType.hrz_power_on:
                        {
                            UpdatePowerControl(cmdType == RegScriptCmdType.hrz_power_on);
                        }
                        break;


                    case RegScriptCmdType.set_asm:
                        LoadAssemblyPlugins(cmd);
                        break;


                    case RegScriptCmdType.sleep:
                        WaitAndRefresh(cmd);
                        break;

                    case RegScriptCmdType.tool_cmd:
                        ExecuteDeviceCommand(cmd);
                        break;


                    //Связь с приборами
                    case RegScriptCmdType.hrz_check_connected:
                        HandleScriptClose(cmd);
                        break;

                    case RegScriptCmdType.hrz_set_task:
                        ShowTaskDialog(cmd);
                        break;

                    case RegScriptCmdType.hrz_update_firmware:
                        UpdateHorizFirmware(cmd);
                        break;

                    case RegScriptCmdType.hrz_update_firmware_nand:
                        InstallNandFirmware(cmd);
                        break;

                    case RegScriptCmdType.hrz_update_firmware_usb:
                        InstallUsbFirmware(cmd);
                        break;

                    case RegScriptCmdType.hrz_read_file:
                        RegisterFilesCommand(cmd);
                        break;

                    case RegScriptCmdType.hrz_check_file:
                        RunHeaderCommand(cmd);
                        break;

                    case RegScriptCmdType.hrz_run_tests:
                        RunHorizSelfTests(cmd);
                        break;

                    case RegScriptCmdType.hrz_write_clb:
                        ApplyHorizSettings(cmd);
                        break;

                    case RegScriptCmdType.hrz_sync_time:
                        SyncHorizTime(cmd);
                        break;

                }
            }
            catch (Exception e)
            {
                // The exception is absorbed here, so this method returns normally whatever the
                // handler did.
                scriptingForm.AddEvent(e.Message, true);
                RuningScript.AddLog(e.Message, true);
                RuningScript.ErrorsCount++;
                // The increment above runs before this check, so the closing error is included in
                // the exit code. For example, two earlier errors plus this one give three.
                if (e is ScriptCloseException)
                {
                    ShowErrorSummary();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ShowErrorSummary()
        {
            // The script is marked as canceling before the exit code is set and the form is
            // closed.
            SetScriptCanceling(RuningScript, true);
            errorReportShown = true;
            SetExitCode(RuningScript.ErrorsCount);
            CloseForm(this);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SyncHorizTime(RegScriptCmd cmd)
        {
            // With no connected Horiz registrator the command is silently skipped.
            if (Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current is HorizRegistrator)
            {
                (Brideno.Registrator.Current as HorizRegistrator).SyncTime();
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunHorizSelfTests(RegScriptCmd cmd)
        {
            bool showProgress = false;

            // One pass by default. A first numeric parameter of 3 gives three passes through the
            // full test list.
            int countTest = 1;
            if (((decimal[])GetNumericParams(cmd)).Length > 0)
            {
                countTest = ConvertToInt(((decimal[])GetNumericParams(cmd))[0]);
            }

            // This check comes before exchange is suspended and progress is shown, so an early
            // return leaves nothing to undo.
            if (!Brideno.Registrator.CurrentConnected || !(Brideno.Registrator.Current is HorizRegistrator)) return;

            Brideno.HorizRegistrator horizReg = Brideno.Registrator.Current as HorizRegistrator;
            // Exchange stays suspended while the tests run; the finally block always resumes it,
            // including on exception or cancel.
            SetSuspendExchange(horizReg, true);

            // Show reports whether a progress window was opened, and only then is CloseProgress
            // called in finally.
            showProgress = Brideno.Progress.Show("Тестирование регистратора", false);

            // A fixed three-second pause on the calling thread before testing starts.
            Thread.Sleep(3000);

            try
            {
                // Connection and type are checked again after the pause, since the device may have
                // changed in the meantime.
                if (Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current is HorizRegistrator)
                {
                    for (int loop = 0; loop < countTest; loop++)
                    {
                        SetProgressValue(0);
                        if (loop > 0)
                        {
                            // A pass header appears only from the second pass on, numbered from
                            // one, so loop 1 shows №2.
                            ShowProgress("Петля тестирования №" + (loop + 1).ToString(), false);
                        }

                        // The test list is fetched again on every pass.
                        HorizSelfTestEntry[] self_test_entrys = (HorizSelfTestEntry[])GetSelfTests();
                        int i = 0;

                        var items = self_test_entrys;

                        for (int j = 0; j < items.Length; j++)
                        {
                            var item = items[j];

                            SetProgressInfoText(item.Desc);

                            // A passing test logs its result string as-is. A failing one is
                            // prefixed with its description, shown as an event and counted as an
                            // error.
                            string res = (string)RunSelfTest(item, horizReg, new SelfTextItemControl(item));
                            if (IsSelfTestResultOk(item))
                            {
                                RuningScript.AddLog(res, false);
                            }
                            else
                            {
                                string message = GetSelfTestDescription(item) + ":" + res;
                                scriptingForm.AddEvent(message, true);
                                RuningScript.AddLog(message, true);
                                RuningScript.ErrorsCount++;
                            }

                            // Cancellation is checked only after a test has finished and been
                            // logged. A progress cancel leaves only this pass, and the next pass
                            // still starts unless the script itself is canceling.
                            if (IsScriptCanceling(RuningScript) || IsProgressCanceling()) break;

                            // i is post-incremented, so progress trails by one. With 5 tests, the
                            // first report is 0 of 5 and the last is 4 of 5.
                            SetProgressValueRange(i++, self_test_entrys.Length);
                        }

                        // Returning here still runs the finally block, which resumes exchange and
                        // closes progress.
                        if (IsScriptCanceling(RuningScript)) return;
                    }
                }
            }
            finally
            {
                SetSuspendExchange(horizReg, false);

                if (showProgress)
                {
                    CloseProgress();
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyHorizSettings(RegScriptCmd regScriptCmd)
        {
            if (Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current is HorizRegistrator)
            {
                Brideno.HorizRegistrator horizReg = Brideno.Registrator.Current as HorizRegistrator;
                decimal[] prms = (decimal[])GetNumericParams(regScriptCmd);

                // With four parameters, all four are passed, and the first two are truncated by
                // the int cast. With one parameter, the fixed values shown are used with that
                // parameter last. Any other count does nothing.
                if (prms.Length == 4)
                {
                    WriteBlockToRegistrator(horizReg,
                        (int)prms[0],
                        (int)prms[1],
                        ConvertToInt(prms[2]),
                        ConvertToInt(prms[3]),
                        true);
                }
                else if (prms.Length == 1)
                {
                    WriteBlockToRegistrator(horizReg, 712, 712, 29, ConvertToInt(prms[0]), true);
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateHorizFirmware(RegScriptCmd cmd)
        {
            string filename = null;
            string[] values = cmd.StringParams;

            // The first string parameter, if present, is the firmware file path.
            if (values.Length > 0)
            {
                filename = (string)values[0];
            }

            // Without a path, the update server from the configuration is queried for a firmware
            // file name with the arguments shown, and the returned version is discarded.
            if (filename == null)
            {
                Brideno.UpdateService.UpdateLoader ul = new Brideno.UpdateService.UpdateLoader((string)GetUpdateServerAddress(GetConfigInstance()));
                decimal maxversion = 0;
                filename = ul.GetHorizFirmware(decimal.MinusOne, -1, "", out maxversion);
            }
            // The server query above runs even when no Horiz registrator is connected; only the
            // load itself depends on the connection.
            if ((Brideno.Registrator.Current is HorizRegistrator) && Brideno.Registrator.CurrentConnected)
            {
                LoadFirmware(Brideno.Registrator.Current as HorizRegistrator, filename);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InstallNandFirmware(RegScriptCmd cmd)
        {
            string firmwareFile = null;

            if (cmd.StringParams.Length > 0)
            {
                firmwareFile = cmd.StringParams[0];
            }

            // Unlike hrz_update_firmware, a missing path is an error here. ExecuteScriptCommand
            // logs and counts it.
            if (firmwareFile == null)
            {
                throw new Exception("hrz_update_firmware_nand: no params");
            }

            if ((Brideno.Registrator.Current is HorizRegistrator) &&
                Brideno.Registrator.CurrentConnected)
            {
                (Brideno.Registrator.Current as HorizRegistrator).UpdateNandFirmware(firmwareFile, null);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InstallUsbFirmware(RegScriptCmd cmd)
        {
            string firmwareFile = null;

            if (cmd.StringParams.Length > 0)
            {
                firmwareFile = cmd.StringParams[0];
            }

            // A missing path throws here too and becomes a counted script error; with no connected
            // Horiz registrator, nothing is installed.
            if (firmwareFile == null)
            {
                throw new Exception("hrz_update_firmware_usb: no params");
            }

            if ((Brideno.Registrator.Current is HorizRegistrator) &&
                Brideno.Registrator.CurrentConnected)
            {
                (Brideno.Registrator.Current as HorizRegistrator).UpdateUsbController(firmwareFile, null);
            }
        }

        #endregion
    }
}
