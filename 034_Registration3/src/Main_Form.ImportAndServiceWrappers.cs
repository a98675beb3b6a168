using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3
{
    /// <summary>
    /// The call wrappers that the import, registrator-service and update pieces of Main_Form call and that no file
    /// held, in the form of those in Main_Form.Wrappers: object parameters cast to the type the
    /// callers pass, each handing on to the core member that does the work.
    /// </summary>
    public partial class Main_Form
    {
        // data import and constants
        internal static void AddRegistrationData(object a, object b, object c) => ((DataProcessor)a).AddData((RegData)b, (RegistredData)c);
        internal static int GetDeviceConstantsCount(object a) => ((DeviceConstantsCollection)a).Count;
        internal static void ImportOldPlanshet(object a, object b) => ((Planshet)a).FromOldPlanshet((OldPlanshet)b);
        /// <summary>The two acoustic wave files (ВК) copied to the clipboard go to the DOS acoustic format; AK_Dos reports a missing or wrong pair.</summary>
        internal static void ConvertGdtToDos() => AK_Dos.ConvertGDTToDosAK(Clipboard.ContainsFileDropList() ? Clipboard.GetFileDropList().Cast<string>().ToList() : null);
        internal static void AddPlanshetPoint(object a, object b, object c, object d, double e, double f, object g, double h) => ((Plansh)a).SetConstData((string)b, (string)c, (string)d, e, f, (string)g, h);
        internal static void RecalcPlanshetCurves(object a, object b) => Registration.Session?.ReCalculateAll((Planshet)a);

        // calibration text export: the calibration's curve tables as text
        internal static object ConvertCalibration(object a) => ((Calibration)a).ClbCollection;
        internal static object FormatCalibration(object a) => ((CurveClbCollection)a).ToText();

        // dialogs
        internal static void SetDialogDevice(object a, object b) => ((CalibrationSettingsDlg)a).Planshet = (Planshet)b;
        internal static void RestoreFromFile(object a, object b, double c) => ((RegByTimeRDResore)a).Restore((string)b, c);

        /// <summary>The settings menu's checkable option: its state is kept among the user settings under the item's name.</summary>
        internal static void SetOptionEnabled(bool a) => UserSettings.Set("Option", a);

        // session and panes
        internal static void CloseSession() => Registration.Session.Close();
        internal static void ExportData() => _ = Registration.Session.SaveCurvesToLAS(Registration.Planshet);
        internal static void RefreshPanes(IntPtr a) => Control.FromHandle(a)?.Refresh();
        internal static void RefreshData() => Registration.ReCalculateAll();
        /// <summary>The layout is not reloaded under a running registration.</summary>
        internal static bool CanReloadPlanshet() => !Registration.Registring;
        /// <summary>The planshet's picture saved as PNG; the next recorded interval keeps the file among its other formats.</summary>
        internal static object GetPlanshetLabelText(object a, object b)
        {
            string fileName = Path.Combine(Path.GetTempPath(), ((Planshet)a).Name + ".png");
            using (var image = ((Planshet)a).GetPicture())
                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            return fileName;
        }
        internal static void ApplyCurveValue(object a, decimal b) => ((Curve)a).RecordPoint = b;

        // device report: written to a temporary RTF file in one font, then opened
        internal static string GetReportFilePath() => Path.ChangeExtension(Path.GetTempFileName(), ".rtf");
        internal static object GetReportFormat() => new System.Drawing.Font("Arial", 10);
        internal static void ApplyReportFormat(object a, object b)
        {
            ((RichTextBox)a).SelectAll();
            ((RichTextBox)a).SelectionFont = (System.Drawing.Font)b;
        }

        // update download: nothing is downloaded while registering; an update already unpacked
        // in the Update folder is installed without a new download.
        internal static bool IsDownloadBlocked() => Registration.Registring;
        internal static bool IsAlreadyInstalled() => File.Exists(Path.Combine(RegPaths.App, "Update\\Updater.exe"));

        // registrator connection
        internal static void SetDataReceiveInterval(object a, int b) => ((Registrator)a).DataReceiveInterval = b;
        internal static int GetDataReceiveInterval(object a) => ((PriborConfig)a).DataReceiveInterval;
        /// <summary>Vulcan and Gektor types publish their code as the registrator's type code (the only thing the caller needs).</summary>
        internal static void ApplyRegTypeCode(int a) => Registrator.CurrentRegTypeCode = a;
        // record, view and export stand for the registrator's voltage control, device test and
        // device control, as the WPF window's commands read them.
        internal static bool CanRecord(object a) => ((Registrator)a).VoltageControlSuported;
        internal static bool CanView(object a) => ((Registrator)a).DeviceTestSuported;
        internal static bool CanExport(object a) => ((Registrator)a).DeviceControlSuported;

        internal static void ReloadAcousticForm(object a) => ((AcousticViewForm)a).Init();
        internal static void SetRemotingActive(bool a) => WcfDataProvider.Connected = a;
        /// <summary>The V6 registrator menu holds the device's Vulcan commands; without any it stays hidden.</summary>
        internal static bool IsRegistratorMenuAvailable(object a) => ((PriborConfig)a).VulcanCommands?.Count > 0;

        // horizontal registrator service menu
        internal static void ResetRegistrator(object a) => _ = ((HorizRegistrator)a).FormatMemory();
        internal static void CheckRegistratorStatus(object a) => ((HorizRegistrator)a).ReadRegState();
        internal static void RunRegistratorAction(object a) => ((HorizRegistrator)a).SyncTime();
        internal static void SetRegistratorState(object a, bool b) => ((HorizRegistrator)a).ReadEventLog(b);
        internal static void RunRegistratorOperation(object a) => ((HorizRegistrator)a).ReadAccData();

        // side panel and planshet config from the server
        internal static void SetRegistrationPriborCfg(object a) => Registration.PriborCfg = (PriborConfig)a;
        internal static object GetVulcanVoltageControl(object a) => ((VulcanRegistrator)a).GetVoltageControl();
        internal static void EnableControlAutoSize(object a) => ((Control)a).AutoSize = true;
        internal static object GetRegistratorDeviceControl(object a) => ((IRegistratorUI)a).GetDeviceControlControl();
        internal static void StopToolRuningHours() => ToolRuningHours.Stop();
    }
}
