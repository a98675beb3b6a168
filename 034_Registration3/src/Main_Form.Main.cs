/*
 * Starts a registration session from the main window and keeps its menus in step with the
 * registering and recording flags. SetupMainView first checks the required well parameters through
 * CheckNecessaryWells and stops if any are blank. It then lets plugins prepare and runs
 * StartupSequence, which fills pribor numbers through ApplyPriborNumbers and shows a splash. After
 * that it sets the registering flag, starts each plugin and opens the spectrum view. EnableMenues
 * recomputes the enabled state of menus and buttons from those flags and passes them on to an open
 * acoustic view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Recomputes every enabled state from the current flags each time it is called, so it can
        /// be called again after any change of registering or recording state.
        /// </summary>
        public void EnableMenues()
        {
            DeviceMenu.Enabled = !IsRegistering();
            bool enabled = !IsRecording();
            SetToolStripItemEnabled(SettingsMenu, enabled);
            SetToolStripItemEnabled(OptionsMenu, enabled);
            enabled = !IsRegistering();
            StartButton.Enabled = enabled;
            SetToolStripItemEnabled(PlanshetMenu, enabled);
            enabled = IsRegistering();
            SetToolStripItemEnabled(ConnectButton, enabled);
            SetToolStripItemEnabled(ReadyMenu, enabled);
            enabled = !IsRegistering();
            SetToolStripItemEnabled(RegistrationMenu, enabled);
            SetToolStripItemEnabled(IodiJtsale, enabled);
            enabled = !Registration.Registring;
            SetToolStripItemEnabled(RegistrationMenu, enabled);
            PlanshetMenu2.Enabled = enabled;
            SetToolStripItemEnabled(ExportMenu, !IsRegistering());
            ExportDataMenu.Enabled = !IsRecording();
            SetToolStripItemEnabled(CalibrationMenu, !IsRegistering());
            // While registering, export and view work only when not recording, and WlaiZmRax4 and
            // ClearMenu work only while recording; outside registration all four are disabled.
            if (IsRegistering())
            {
                enabled = !IsRecording();
                SetToolStripItemEnabled(ExportSplitButton, enabled);
                SetToolStripItemEnabled(ViewMenu, enabled);
                enabled = IsRecording();
                SetToolStripItemEnabled(WlaiZmRax4, enabled);
                SetToolStripItemEnabled(ClearMenu, enabled);
            }
            else
            {
                SetToolStripItemEnabled(ExportSplitButton, false);
                SetToolStripItemEnabled(ViewMenu, false);
                WlaiZmRax4.Enabled = false;
                SetToolStripItemEnabled(ClearMenu, false);
            }
            enabled = !Registration.Recording;
            SetToolStripItemEnabled(StopButton, enabled);
            SetToolStripItemEnabled(PauseButton, enabled);
            SetToolStripItemEnabled(RecordButton, enabled);
            ClearButton.Enabled = enabled;
            SetToolStripItemEnabled(ChartMenu, enabled);
            // The acoustic view is updated only while it is open, because a closed form would be
            // disposed.
            if (acousticViewForm != null && !acousticViewForm.IsDisposed)
            {
                SetAcousticRecordingStatus(acousticViewForm, IsRecording());
                SetAcousticRegistringStatus(acousticViewForm, Registration.Registring);
            }
        }

        /// <summary>
        /// Stops quietly unless automatic number loading is on and at least one number decoder is
        /// configured; a missing data source is reported to the user.
        /// </summary>
        private void ApplyPriborNumbers()
        {
            var priborConfig = (PriborConfig)GetPriborConfig();
            var planshet = (Planshet)Registration.Planshet;
            if (!GetAutoLoadNumbers(priborConfig))
                return;
            if (GetDecoderListCount(GetNumberDecoderCollection(priborConfig)) <= 0)
                return;
            if (RegDataSource == null)
            {
                var message = (string)LocalizeText2("10642", "MainForm", null);
                ShowMessageBox(message, WindowCaption);
                return;
            }
            // The registered data is built without a planshet, and each plugin is given it before
            // numbers are decoded from the same source.
            var registredData = new RegistredData(RegDataSource, priborConfig, (Planshet)null);
            var plugins = Registration.Plugins;
            for (int i = 0; i < plugins.Length; i++)
                CallPluginChannelsCalculated(plugins[i], registredData, RegDataSource);
            var rawDataReceivedEventArgs = new RawDataReceivedEventArgs(RegDataSource, registredData);
            var numbersDict = ((NumberDecoderCollection)GetNumberDecoderCollection(priborConfig)).GetNumbers(rawDataReceivedEventArgs);
            var priborNumber = ((Planshet)GetPlanshet()).PriborNumber;
            var it = (string[])GetVariablePriborList(planshet);
            // If the planshet's variable pribor list has exactly one entry, only the decoded key
            // that matches it case-insensitively is stored; for example, list ["abc"] and keys
            // "ABC" and "Def" store only "ABC". With zero or several entries, every decoded number
            // is stored.
            if (it.Length == 1)
            {
                foreach (var key in numbersDict.Keys)
                {
                    if (StringEquals(ToLowerText(key), it[0].ToLower()))
                        priborNumber.SetNumber(key, numbersDict[key]);
                }
            }
            else
            {
                priborNumber.SetNumber(numbersDict);
            }
        }

        /// <summary>
        /// Returns true only when each required well parameter has a non-blank value; otherwise it
        /// shows one message naming all the missing ones.
        /// </summary>
        private bool CheckNecessaryWells()
        {
            var missing = new List<string>();
            var wellInfo = (WellInfo)GetCurrentWellInfo();
            var necessaryWellInfo = ((Reg3Config)GetConfigInstance()).NecessaryWellInfo;
            for (int i = 0; i < necessaryWellInfo.Length; i++)
            {
                var name = necessaryWellInfo[i];
                // Names are trimmed and lowered before lookup, and names that are empty after
                // trimming are skipped, so an entry of " " never counts as missing.
                var key = name.Trim().ToLower();
                if (GetStringLength(key) <= 0)
                    continue;
                var value = (string)ReadWellParam(wellInfo, key);
                var paramName = (string)ReadWellParamName(wellInfo, key);
                if (value != null && GetStringLength(TrimText(value)) != 0)
                    continue;
                // The parameter's display name is preferred and the configured name is the
                // fallback when none is found.
                missing.Add(paramName ?? name);
            }
            if (CountStrings(missing) > 0)
            {
                var message = (string)LookupString(10786);
                // Each missing name is upper-cased and followed by a separator, between a fixed
                // prefix and suffix.
                foreach (var item in missing)
                    message = string.Concat(message, (string)ToUpperText(item), (string)LookupString(5112));
                message = (string)ConcatStrings(message, LookupString(10924));
                ShowMessageBox(message, WindowCaption);
            }
            return CountStrings(missing) == 0;
        }

        /// <summary>
        /// ApplyPriborNumbers writes into the planshet's PriborNumber, and it runs before that
        /// number is read back for display and for the splash text.
        /// </summary>
        private void StartupSequence()
        {
            var planshet = (Planshet)GetPlanshet();
            ApplyPriborNumbers();
            PreparePlanshetCurves(planshet);
            SetPriborNumber(GetPlanshetPriborNumber(planshet).ToString());
            if (((Reg3Config)Reg3Config.Instance).CheckClbDatesOnStart)
                BuildDatesMessage();
            // The splash stays up for 4000 milliseconds.
            ShowSplash(new SplashForm(Utils.Loc("11088", "MainForm", "Настройки загружены!"), (string)ReplaceText(GetPlanshetPriborNumber(planshet).ToString(), LookupString(7436), LookupString(5112))), 4000);
        }

        private void SetupMainView()
        {
            // Channel counter callbacks are cleared before the well check, so they stay cleared
            // even when startup stops there.
            foreach (ChanelInfo chanelInfo in (List<ChanelInfo>)GetChannels(Registration.PriborCfg))
                chanelInfo.RKCounterProc = null;
            if (CountAcousticItems(((Planshet)GetPlanshet()).Acoustics) > 0)
                ShowAcousticView(false);
            // When required well data is missing, startup stops here. The acoustic view may
            // already be open at this point, but the registering flag is not set.
            if (!CheckNecessaryWells())
                return;
            ResetTablePane(graphPane.TablePane);
            var planshet = (Planshet)GetPlanshet();
            var plugins = (IRegPlugin[])GetPlugins();
            // Plugins get BeforeGetSerialNumbers before StartupSequence decodes pribor numbers.
            for (int i = 0; i < plugins.Length; i++)
                ((IRegPluginBase)plugins[i]).BeforeGetSerialNumbers();
            StartupSequence();
            SetMenuItemChecked(AutoScaleMenu, true);
            SetRegistring2(true);
            plugins = Registration.Plugins;
            for (int i = 0; i < plugins.Length; i++)
                StartPluginRegistration(plugins[i]);
            // AutoScaleMenu has just been checked, so the depth scroll bar is expected to be
            // disabled during registration.
            if (AutoScaleMenu.Checked)
                SetControlEnabled(graphPane.DepthScrollBar, false);
            SetToolStripItemText(statusLabel2, LocalizeText2(LookupString(9098), LookupString(9120), LookupString(9140)));
            statusLabel2.ForeColor = GetRedColor();
            foreach (Brideno.Registration.Spectr spectr in planshet.Spectrs)
                ClearSpectrStatistics(spectr);
            // Any earlier spectrum form is closed. A new one is created only when at least one
            // spectrum is visible, and it is subscribed to incoming raw data.
            if (SpectrsView != null)
                CloseSpectrsForm(SpectrsView);
            if (planshet.Spectrs.Where(s => s.Visible).Count() > 0)
            {
                SpectrsView = new SpectrsForm(planshet);
                Registration.RawDataReceived += SpectrsView.OnDataReceive;
                SetSpectrsPlugins(SpectrsView, GetPlugins());
                ShowControl(SpectrsView);
            }
            if (IsRegistratorConnected())
                RaiseStartRegistration(GetCurrentRegistrator());
            // A depth speed of zero replaces depthValue with 1000000.
            if (DecimalEquals(GetDepthSpeed(GetConfigInstance()), decimal.Zero))
                depthValue = 1000000m;
            if (((Reg3Config)GetConfigInstance()).CheckMetrNames)
                LoadConstantsFromPlanshet();
            StartToolRunningHours(GetPlanshet());
            if (IsRemotingStartEnabled(GetConfigInstance()) && IsWcfProviderStarted())
                SetWcfRegistring(true);
            if (ReadShowStayWarning(GetPriborConfig()))
                EnsureStayWarningShown();
        }
    }
}
