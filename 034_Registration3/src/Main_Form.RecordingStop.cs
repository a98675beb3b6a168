/*
 * Handles level readings that can stop recording, checks device constants against the planshet's
 * curves, and performs the stop sequence. RefreshLevelDisplay shows the distance from
 * ReferenceLevel while recording. Once a nonzero ThresholdLevel is reached, it calls
 * HandleRecordingStop. That method first tells plugins that stop was pressed and updates the
 * status label. Only if recording is active does it go on to close sessions, write data, stop
 * plugins and notify. LoadConstantsFromPlanshet reports, in one warning notification, the constant
 * curves that no planshet curve matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    /// <summary>
    /// Главная форма интерфейса регистрации
    /// </summary>
    public partial class Main_Form : Form, Brideno.IMainRegWindow
    {
        private void RefreshLevelDisplay(int level)
        {
            // Example: ReferenceLevel 1500 and level 1250 give difference 250, shown as interval
            // 2.50 while recording.
            int difference = AbsoluteValue(ReferenceLevel - level);
            decimal interval = IsRecording() ? ToDecimal(difference) / 100m : decimal.Zero;
            SetBigDepthRecInterval(interval);
            // A ThresholdLevel of zero disables the automatic stop. With threshold 200, a
            // difference of 250 triggers it and 150 does not.
            if (ThresholdLevel == 0 || difference < ThresholdLevel)
                return;
            // Cleared before stopping so later level updates cannot trigger the stop again.
            ThresholdLevel = 0;
            HandleRecordingStop();
        }

        private void LoadConstantsFromPlanshet()
        {
            Planshet planshet = (Planshet)GetPlanshet();
            // Names of unmatched curves accumulate here across all pribors.
            string missingCurves = "";
            string[] pribors = (string[])GetVariablePriborList(planshet);
            for (int index = 0; index < pribors.Length; index++)
            {
                string pribor = pribors[index];
                // The constants file path is the const directory combined with the pribor name,
                // followed by a fixed suffix; pribors without that file are skipped.
                string fileName = (string)ConcatStrings(CombinePaths(GetConstPath(), pribor), LookupString(8570));
                if (!FileExists(fileName))
                    continue;

                ConstantsCollection constants = ConstantsCollection.FromFile(fileName);
                string number = ((PriborNumber)GetPlanshetPriborNumber(planshet)).GetNumber(pribor);
                // A pribor with no number, or whose number has no device entry, is skipped.
                DeviceConstants device = number != null
                    ? ((DeviceConstantsCollection)GetConstantsCollection(constants)).GetItem(number) as DeviceConstants
                    : null;
                if (device == null)
                    continue;

                foreach (CurveConstants curveConstants in (List<CurveConstants>)GetDeviceConstantsCollection(device))
                {
                    CurveFilterContext filter = new CurveFilterContext();
                    filter.CurveConstants = curveConstants;
                    // A curve constant counts as missing when no planshet curve satisfies
                    // filter.Matches.
                    if (((IEnumerable<Curve>)GetPlanshetCurves(planshet)).Count(filter.Matches) == 0)
                    {
                        missingCurves = string.Concat(missingCurves, Resources2.Strings.GetString(9376), filter.CurveConstants.Name, (string)LookupString(9382));
                    }
                }
            }

            // The warning is shown only when at least one curve name was collected.
            if (GetStringLength(missingCurves) > 0)
            {
                string message = (string)ConcatStrings(LookupString(9392), missingCurves);
                ShowNotification(Utils.Loc((string)LookupString(6850), Resources2.Strings.GetString(9264), null), message, NotifyIconType.Warning, 5000);
            }
        }

        private void HandleRecordingStop()
        {
            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int index = 0; index < plugins.Length; index++)
            {
                plugins[index].StopRecordPressed();
            }

            // RecordStartTime is reset on every call, before the check for active recording.
            RecordStartTime = GetNow();
            if (IsRegistering())
            {
                SetToolStripItemText(statusLabel2, LocalizeText2(Resources2.Strings.GetString(9098), LookupString(9120), Resources2.Strings.GetString(9140)));
                statusLabel2.ForeColor = GetRedColor();
            }
            else
            {
                SetToolStripItemText(statusLabel2, LocalizeText2(Resources2.Strings.GetString(9620), Resources2.Strings.GetString(9632), LookupString(9658)));
                SetItemForeColor(statusLabel2, GetBlackColor());
            }

            // When not recording, only the plugin notification and the label update above take
            // effect.
            if (!IsRecording())
                return;

            SetRegistrationRecording(false);

            // Reg-by-time is stopped and its session written only outside Manual mode, with an
            // existing default session and a live window.
            if (((Reg3Config)GetConfigInstance()).RegByTimeMode != RegByTimeMode.Manual
                && GetDefaultSession() != null
                && !IsControlDisposed(GetRegByTimeWindow()))
            {
                StopRegByTime(GetDefaultSession());
                WriteRegByTimeSession(GetDefaultSession());
            }

            if (IsActive)
                WriteRecordedData();

            plugins = Registration.Plugins;
            for (int index = 0; index < plugins.Length; index++)
            {
                plugins[index].StopRecord();
            }

            // The user-format file is closed only when that format is enabled and records every
            // frame.
            if (IsUserFormatEnabled(GetPlanshetUserFormat(Registration.Planshet))
                && GetUserFormatRecMode(GetPlanshetUserFormat(Registration.Planshet)) == UserDataRocordMode.EveryFrame)
            {
                CloseUserFormatFile(GetPlanshetUserFormat(GetPlanshet()));
            }

            ShowNotification(
                Utils.Loc((string)LookupString(6850), Resources2.Strings.GetString(9264), null),
                Utils.Loc(Resources2.Strings.GetString(9688), Resources2.Strings.GetString(9720), null),
                NotifyIconType.Info,
                2000);
            // Marks are cleared after plugins have stopped recording.
            ClearIntList(Registration.M_Marks);

            if (((Reg3Config)GetConfigInstance()).DoStartRemoting && IsWcfProviderStarted())
            {
                SetWcfRecording(false);
            }
        }
    }
}
