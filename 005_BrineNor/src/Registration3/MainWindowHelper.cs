/*
 * Serves as the code-behind for the main registration window: each public method is a menu or
 * toolbar action that opens a dialog, edits a settings object, sends a RegCommand to
 * Registrator.Current, or converts files, and then asks MainRegWindow to redraw. Most state is
 * reached through Registration3.Registration.Instance (the Registration property) and the static
 * Reg3Config.Instance, so changes made here are seen by every other window. Tool windows are kept
 * in fields and reused: a method creates one when the field is null or the window is closed,
 * subscribes it to the registration's data events, and otherwise only activates it. A static 40 ms
 * timer, started by the static constructor, advances the imitated depth. LoadPlanshet is the
 * shared path that clears data, applies a planshet, records it as recent and notifies plugins, and
 * MainRegWindow must be assigned before any method that renders runs.
 */
using Brideno;
using Brideno.GeoCloudClient;
using Brideno.Registration;
using Brideno.Registration.KIP;
using Brideno.Registration.Print;
using Brideno.Registrators;
using Brideno.Standard;
using BrineNor;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Brideno.Dialogs.Registration;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators.Horiz;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.MessageBox;
using Point = System.Drawing.Point;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using RichTextBox = System.Windows.Forms.RichTextBox;

namespace Registration3
{
    public class MainWindowHelper : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept between calls so ShowPowerControl can reuse a loaded window.
        /// OnRegistratorDisconnected and MainWindowHelper_PowerModeChanged close it, and the
        /// power-mode handler reopens it if it had been showing.
        /// </summary>
        private BrineNor.PSUControllerWindow PSUWindow;
        /// <summary>
        /// Single-instance forms: each of these fields is checked for null or IsDisposed before a
        /// new form is created, and otherwise the existing form is brought forward with
        /// UIUtils.ActivateWindow.
        /// </summary>
        private TalrezoForm TalrezoForm;
        Brideno.Dialogs.Registrators.TalrezoDepthImit TalrezoDepthImitDlg;
        /// <summary>
        /// Public so other code can reach the channel view; OpenChannelView fills it, and
        /// CloseChannelsView closes the window and sets the field back to null.
        /// </summary>
        public BrineNor.ChannelsViewWindow ChanelsViewDlg;
        private MMKoefCorrectionForm MMKoefCorrectionForm;
        private Brideno.Dialogs.StayWarningForm StayWarningForm;
        private Brideno.Dialogs.Registration.RemoteDepthForm RemoteDepthForm;
        private Brideno.Plugins.PFT_90_60_CLB_Form PFT_90_60_CLB_Form;

        /// <summary>
        /// Static timer created in the static constructor. It ticks every 40 ms for the life of the
        /// process, independent of any instance, and drives DepthImmTimer_Tick.
        /// </summary>
        private static Brideno.ITimerUI ImmDepthTimer;

        /// <summary>
        /// Time of the previous timer tick. DepthImmTimer_Tick uses the real time elapsed since
        /// then rather than assuming exactly 40 ms, so a delayed tick moves the imitated depth
        /// proportionally further.
        /// </summary>
        private static DateTime PrevImmTime;

        public void SelectDepthSensor()
        {
            new BrineNor.Windows.DepthSensorSelectorWindow().ShowDialogGetOwner();
        }

        public async Task DepthSet()
        {
            // Depth entry is blocked while recording unless the global config flag allows depth
            // changes during recording. The warning is awaited, so the method finishes only after
            // the user closes it.
            if (this.Registration.Recording && !Reg3Config.Instance.DepthChangeWhileReording)
            {
                string message =
                    "Во время записи ввод глубины недоступен.\r\nОстановите запись, чтобы ввести глубину";
                await GlobalUI.UI.ShowWarningMessageBoxAsync(message, MainRegWindow.WindowCaption);
            }
            else
            {
                // The Ecord flag starts false and is passed to the depth dialog as its initial
                // value. The dialog returns both the entered depth and the flag. A null Value
                // means the user cancelled, and in that case nothing changes.
                bool ecord = false;
                (decimal? Value, bool Ecord) iii = await GlobalUI.UI.GetDepth(ecord, null);
                if (iii.Value != null)
                {
                    ecord = iii.Ecord;
                    decimal d = iii.Value.Value;
                    // With depth imitation active and a nonzero imitation speed, the entered
                    // metres become the imitated depth in whole centimetres, truncated: 12.345
                    // gives 1234.5 and then 1234.
                    if (Reg3Config.Instance.ImDepthSpeed != decimal.Zero &&
                        this.Registration.DepthImitation != DepthImitationMode.Off)
                    {
                        this.Registration.ImmDepth = (int) (d * 100);
                    }


                    // The registrator is commanded only when imitation is off, so while imitating
                    // only ImmDepth is touched. The returned Ecord flag picks between the two
                    // command types, and the depth in metres is the single argument.
                    if (Registrator.Current != null && Registrator.Current.Connected &&
                        this.Registration.DepthImitation == DepthImitationMode.Off)
                    {
                        RegCommand cmd = new RegCommand(
                            ecord ? RegCommandType.SetDepthKodom7Bits : RegCommandType.SetDepthImmZone,
                            new decimal[] {d});
                        Registrator.Current.PerformComand(cmd, null);
                    }
                }
            }
        }


        public async Task ShiftDepth()
        {
            // The shift dialog returns null on cancel. The start command goes out only when a
            // value was entered and a registrator is connected, with the shift as its one
            // argument.
            decimal? shift = await GlobalUI.UI.GetGetphShift();
            if (shift != null && Registrator.CurrentConnected)
            {
                RegCommand cmd = new RegCommand(RegCommandType.GephShiftStart, new decimal[] {shift.Value});
                Registrator.Current.PerformComand(cmd, null);
            }
        }


        public void CaptureMark()
        {
            string message = Loc(
                "The next magnetic mark will be accepted as valid.\r\nContinue?",
                "Следующая магнитная метка будет принята за истинную.\r\nПродолжить?");
            // The question is asked only when a registrator is connected, because the &&
            // short-circuits, so with no registrator no dialog appears. On yes the manual
            // magnetic-mark command is sent.
            if (Registrator.CurrentConnected &&
                GlobalUI.UI.ShowQuestionMessageBox(message, MainRegWindow.WindowCaption))
            {
                Registrator.Current.PerformComand(new RegCommand(RegCommandType.ManualMagnMark), null);
            }
        }

        public async Task OSC()
        {
            if (Registrator.Current == null) return;

            // When the registrator asks for it, registration is stopped first and that stop is
            // awaited. Then the first plugin reporting HasOSC takes over and the method returns.
            // The registrator's own OSC runs only when no plugin claims it.
            if (Registrator.Current.StopOnOSC)
            {
                await Registration.Stop();
            }

            foreach (var item in Registration.Plugins)
            {
                if (item.HasOSC)
                {
                    item.StartOSC();
                    return;
                }
            }

            await Registrator.Current.OSC(null);
        }

        public void ShowPowerControl()
        {
            if (Registrator.CurrentConnected &&
                Registrator.Current.PSUController != null)
            {
                // A closed window keeps its reference but IsLoaded turns false, so it is replaced
                // with a new one bound to the current PSUController; a still loaded window is only
                // activated. Nothing happens without a connected registrator that has a PSU
                // controller.
                if (PSUWindow == null || !PSUWindow.IsLoaded)
                {
                    PSUWindow = new BrineNor.PSUControllerWindow(Registrator.Current.PSUController);
                    PSUWindow.Show();
                }
                else
                {
                    PSUWindow.Activate();
                }
            }
        }


        public void OpenTalrezo()
        {
            if (this.TalrezoForm == null || this.TalrezoForm.IsDisposed)
            {
                this.TalrezoForm = new Brideno.Dialogs.Registrators.TalrezoForm();
                this.TalrezoForm.Show();
            }
            else
            {
                UIUtils.ActivateWindow(TalrezoForm);
            }
        }

        /// <summary>
        /// Every use of Registration goes through the process-wide
        /// Registration3.Registration.Instance, so this helper holds no registration state of its
        /// own.
        /// </summary>
        private IRegistration Registration
        {
            get { return Registration3.Registration.Instance; }
        }

        /// <summary>
        /// async void, so callers cannot await it and an exception thrown after the first await
        /// does not reach them. Works only with a connected V6Registrator. It reads the settings,
        /// shows an error and stops if reading returned null, lets the user edit them, and writes
        /// them back only when the editor did not return null.
        /// </summary>
        public async void TalrezoParamsViaV6()
        {
            if (Registrator.Current is V6Registrator reg && reg.Connected)
            {
                TalrezoSettings settings = TalrezoExtentions.ReadSettingsV6();
                if (settings == null)
                {
                    await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось считать параметры Ясона", "Ясон");
                    return;
                }

                settings = await GlobalUI.UI.EditObjectProps(settings);
                if (settings != null)
                {
                    TalrezoExtentions.WriteSettingsV6(settings);
                }
            }
        }

        public void TalrezoDepthImit()
        {
            if (TalrezoDepthImitDlg == null || TalrezoDepthImitDlg.IsDisposed)
            {
                TalrezoDepthImitDlg = new Brideno.Dialogs.Registrators.TalrezoDepthImit();
                TalrezoDepthImitDlg.Show();
            }
            else
            {
                UIUtils.ActivateWindow(TalrezoDepthImitDlg);
            }
        }


        /// <summary>
        /// Track numbers are 1-based, as the loop runs from 1 to Roads.Count. A track is empty when
        /// no curve has that Road value: with 4 roads and curves on 1 and 3, the result is [2, 4].
        /// Cost grows with roads times curves.
        /// </summary>
        public int[] GetEmptyTracks()
        {
            Planshet plt = Registration.Planshet;
            List<int> roads = new List<int>();
            for (int rn = 1; rn < plt.Roads.Count + 1; rn++)
            {
                if (plt.Curves.Count(c => c.Road == rn) == 0)
                {
                    roads.Add(rn);
                }
            }

            return roads.ToArray();
        }


        public void RemoveEmptyTrack()
        {
            Planshet plt = Registration.Planshet;
            int[] roads = GetEmptyTracks();

            // Only empty tracks are offered, so the removed track carries no curves. A cancelled
            // selection returns something that is not an int, and then nothing changes.
            object res = GlobalUI.UI.OneItemSelection(roads.Select(i => (object) i).ToArray(), null,
                StringExtentions.Loc("Track position", "Номер дорожки", "Yolun nömrəsi"));
            if (res is int track)
            {
                // Curves behind the removed track shift down by one, which keeps Road numbers
                // matching list positions: removing track 2 of 4 moves curves on 3 and 4 to 2 and
                // 3. Road is 1-based, hence RemoveAt(track - 1). Then the roads are reordered,
                // common curves reapplied and both panes redrawn.
                foreach (Curve curve in plt.Curves)
                {
                    if (curve.Road >= track) curve.Road--;
                }

                plt.Roads.RemoveAt(track - 1);
                plt.Roads.OrderRoads();
                CommonCurvesExtentions.ApplyToPlanshet(Registration.Planshet);
                MainRegWindow.MainPanelRender();
                MainRegWindow.MainPanelTablePaneRender();
            }
        }

        public void AddTrack()
        {
            Planshet plt = Registration.Planshet;

            List<object> roads = new List<object>();
            // Positions 1 to Count+1 are offered so a track can also be appended after the last
            // one; with 3 roads the choices are 1, 2, 3 and 4.
            for (int rn = 1; rn < plt.Roads.Count + 2; rn++)
            {
                roads.Add(rn);
            }

            object res = GlobalUI.UI.OneItemSelection(roads.ToArray(), null,
                StringExtentions.Loc("Track position", "Положение новой дорожки", "Yeni yolun vəziyyəti"));

            if (res is int track)
            {
                // The new road is 4 units wide and goes in at 0-based index track - 1. Curves on
                // that track and later ones move up by one: choosing 2 with 3 roads moves curves
                // from 2 and 3 to 3 and 4, which leaves the new road 2 empty.
                Road nr = new Road() {RoadWidth = 4m};
                plt.Roads.Insert(track - 1, nr);

                foreach (Curve curve in plt.Curves)
                {
                    if (curve.Road >= track) curve.Road++;
                }

                plt.Roads.OrderRoads();
                CommonCurvesExtentions.ApplyToPlanshet(Registration.Planshet);
                MainRegWindow.MainPanelRender();
                MainRegWindow.MainPanelTablePaneRender();
            }
        }

        public void SwichSTrackVisibility(Road road)
        {
            Planshet plt = Registration.Planshet;
            // Counts visible tracks that are not Above. A hidden road is always shown. A visible
            // road is hidden only when more than one such track is counted; with one or none it
            // stays visible, so the last lower track cannot be hidden here. Example: two visible
            // lower tracks give vroads 2, so the clicked one is hidden.
            int vroads = 0;
            foreach (Road r in plt.Roads)
            {
                if (r.Above || !r.Visible) continue;
                vroads++;
            }

            if (!road.Visible)
            {
                road.Visible = true;
            }
            else
            {
                road.Visible = vroads <= 1;
            }

            plt.Roads.OrderRoads();
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }

        public void ShowTracksSelection()
        {
            Planshet plt = Registration.Planshet;

            // Each road is wrapped with its description, and the currently visible ones start
            // selected. On OK each road's Visible becomes whether its wrapper is in the selection,
            // so unselected roads are hidden. Cancel leaves everything as it was.
            TrackWithDescription[] trs = plt.Roads.Select(r => new TrackWithDescription(r, plt)).ToArray();
            BrineNor.ItemsSelectionWindow dlg = new BrineNor.ItemsSelectionWindow(trs, false);
            dlg.SetSelected(trs.Where(r => r.Road.Visible).Cast<object>().ToList());
            if (dlg.ShowDialogGetOwner() == true)
            {
                List<object> visib = dlg.SelectedObjects;
                foreach (TrackWithDescription r in trs)
                {
                    r.Road.Visible = visib.Contains(r);
                }

                plt.Roads.OrderRoads();
                MainRegWindow.MainPanelRender();
                MainRegWindow.MainPanelTablePaneRender();
            }
        }

        public void ShowCurvesOptions()
        {
            // The editor gets an XML clone, so cancelling leaves the live planshet untouched. On
            // OK only the Curves collection is copied back, then the planshet and its per-assembly
            // curve parameters are saved before redrawing.
            BrineNor.FastCurvesEditorWindow dlg =
                new BrineNor.FastCurvesEditorWindow(this.Registration.Planshet.CloneXml() as Planshet);

            if (dlg.ShowDialogGetOwner() == true)
            {
                this.Registration.Planshet.Curves = dlg.Planshet.Curves;
                this.Registration.Planshet.Save();
                this.Registration.Planshet.SaveCurveParamsForAsm();
                MainRegWindow.MainPanelRender();
                MainRegWindow.MainPanelTablePaneRender();
            }
        }

        /// <summary>
        /// Static, so the time-registration window is shared by all helper instances. The methods
        /// below test it for null, and several also for IsLoaded, before using it.
        /// </summary>
        private static BrineNor.RegByTimeWindow RegOnPoint { get; set; }

        public void OpenTimeRigistring()
        {
            // The window receives a clone of the current pribor config. It is created on first use
            // or after it was unloaded, and on every call it is shown, activated and told about
            // the new activation through its helper.
            if (RegOnPoint == null || !RegOnPoint.IsLoaded)
            {
                RegOnPoint = new BrineNor.RegByTimeWindow(this.Registration.Planshet,
                    this.Registration.PriborCfg.CloneXml() as PriborConfig, Registration);
            }

            RegOnPoint.Show();
            RegOnPoint.Activate();
            RegOnPoint.Helper.NewActivation();
        }

        /// <summary>
        /// Ignored when the window was never created; otherwise the stabilization time in seconds
        /// goes to the window's helper whether or not the window is showing.
        /// </summary>
        public void SetRegByTimeStabTime(int time)
        {
            if (RegOnPoint != null)
                RegOnPoint.Helper.StabTimeSec = time;
        }

        public void CloseRegByTimeWindow()
        {
            // RealClose is used and the field is cleared, so the next Open or Create call builds a
            // fresh window.
            if (RegOnPoint != null)
            {
                RegOnPoint.RealClose();
                RegOnPoint = null;
            }
        }

        public void AddRegByTimeData(RegData rd, RegistredData data, bool newData)
        {
            // Data is forwarded only while the window is loaded; data arriving after it was closed
            // is dropped here.
            if (RegOnPoint != null && RegOnPoint.IsLoaded)
            {
                RegOnPoint.Helper.AddData(rd, data, newData);
            }
        }


        public bool IsTimeRegistring()
        {
            return this.Registration.TimeRegistring;
        }

        public async Task StopRegByTimeRecord()
        {
            // In manual mode the session is not stopped or written here.
            if (Reg3Config.Instance.RegByTimeMode != RegByTimeMode.Manual)
            {
                // Stop is awaited before WriteTimeSession, so the session is written only after
                // acquisition has ended.
                if (RegOnPoint != null && RegOnPoint.IsLoaded)
                {
                    await RegOnPoint.Helper.Stop();
                    await RegOnPoint.Helper.WriteTimeSession();
                }
            }
        }

        public async Task CreateRegByTimeWindow()
        {
            // Unlike OpenTimeRigistring, the window is created when absent but not shown;
            // ApplyRegMode is awaited on it in either case.
            if (RegOnPoint == null)
            {
                RegOnPoint = new BrineNor.RegByTimeWindow(this.Registration.Planshet,
                    this.Registration.PriborCfg.CloneXml() as PriborConfig, Registration);
            }

            await RegOnPoint.Helper.ApplyRegMode();
        }


        public void CloseChannelsView()
        {
            if (ChanelsViewDlg != null)
            {
                ChanelsViewDlg.Close();
                ChanelsViewDlg = null;
            }
        }

        public void OpenChannelView()
        {
            // Event subscriptions are made only when a new window is created, so reopening a
            // loaded window does not subscribe it twice. Timer-calculated data and depth data both
            // go to OnNewDataAtDepth.
            if (ChanelsViewDlg == null || !ChanelsViewDlg.IsLoaded)
            {
                ChanelsViewDlg = new BrineNor.ChannelsViewWindow(this.Registration.Planshet,
                    this.Registration.PriborCfg);
                this.Registration.ChannelsCalculated += ChanelsViewDlg.OnRawData;
                this.Registration.NewDataAtDepth += ChanelsViewDlg.OnNewDataAtDepth;
                this.Registration.DataCalcByTimer += ChanelsViewDlg.OnNewDataAtDepth;
            }

            ChanelsViewDlg.Show();
            ChanelsViewDlg.Activate();
        }


        public void RecalculateCurves()
        {
            this.Registration.Session.ReCalculateAll(this.Registration.Planshet);
            MainRegWindow.MainPanelRender();
        }

        public void OpenWellInfo()
        {
            // The editor works on a clone. On OK the edited info is saved, becomes the current
            // well info, and the main window's well comment is refreshed; cancel leaves the
            // current well info as it was.
            BrineNor.WellInfoWindow wnd =
                new BrineNor.WellInfoWindow(WellInfo.CurrentWellInfo.CloneXml() as WellInfo);
            if (wnd.ShowDialogGetOwner() == true)
            {
                wnd.SelectedWellInfo.Save();
                WellInfo.CurrentWellInfo = wnd.SelectedWellInfo;
                MainRegWindow.UpadteWellInfoComment();
            }
        }

        public void OnRegistratorDisconnected()
        {
            // On disconnect the named form is closed, the big depth window is told, and the PSU
            // window is closed. The PSUWindow field is kept, and ShowPowerControl replaces it
            // later because it is no longer loaded.
            AktorGekatForm.CloseAktorGekatForm();
            if (BigDepthWindow != null)
            {
                BigDepthWindow.OnRegistratorDisconnected();
            }

            if (PSUWindow != null)
            {
                PSUWindow.Close();
            }
        }

        public void OnRegistratorConnected()
        {
            if (BigDepthWindow != null)
            {
                BigDepthWindow.OnRegistratorConnected();
            }

            // Subscribes to power-mode changes of the newly connected registrator's PSU
            // controller, if it has one.
            if(Registrator.Current?.PSUController != null)
            {
                Registrator.Current.PSUController.PowerModeChanged += MainWindowHelper_PowerModeChanged;
            }
        }

        private void MainWindowHelper_PowerModeChanged(object sender, EventArgs e)
        {
            // Records whether the PSU window was showing before closing it. It then builds a new
            // controller for the current registrator and PriborCfg and subscribes this handler to
            // it, because the old subscription stays on the replaced controller. The window is
            // reopened only if it had been loaded, and ShowPowerControl binds it to the new
            // controller.
            bool? showPsw = PSUWindow?.IsLoaded;
            PSUWindow?.Close();
            PSUWindow = null;
            Registrator.Current.PSUController = PSUController.GetPSUControllter(Registrator.Current, Registration.PriborCfg);
            Registrator.Current.PSUController.PowerModeChanged += MainWindowHelper_PowerModeChanged;
            if(showPsw == true)
            {
                ShowPowerControl();
            }
        }

        /// <summary>
        /// Set to true while any of the update operations below runs and reset in their finally
        /// blocks, so it returns to false even when the download throws. Setting it raises no
        /// PropertyChanged.
        /// </summary>
        public bool UpdateInProgress { get; set; }

        public async Task UpdateConsts()
        {
            // Registration is stopped before the constants are downloaded into the current
            // planshet.
            await Registration.Stop();
            Brideno.UpdateService.UpdateLoader loader =
                new Brideno.UpdateService.UpdateLoader(Reg3Config.Instance.UpdateServerAdress);
            try
            {
                UpdateInProgress = true;
                await loader.UpdaeteConstantsAsync(this.Registration.Planshet);
            }
            finally
            {
                UpdateInProgress = false;
            }
        }


        public async Task UpdatePlanshet()
        {
            // The registrator is disconnected, registration stopped and the planshet saved before
            // the server update, so the update works from the file on disk. Only when the loader
            // reports a change is the data cleared and the planshet reloaded from its file through
            // LoadPlanshet.
            await Registration.DisconnectFromRegistrator();
            await Registration.Stop();
            var plt = Registration.Planshet;
            plt.Save();
            try
            {
                UpdateInProgress = true;
                Brideno.UpdateService.UpdateLoader loader =
                    new Brideno.UpdateService.UpdateLoader(Reg3Config.Instance.UpdateServerAdress);
                var updated = await loader.UpdateSettingsAsync(plt);
                if (updated)
                {
                    Registration.ClearData();
                    await LoadPlanshet(Planshet.FromFile(plt.FileName));
                }
            }
            finally
            {
                UpdateInProgress = false;
            }
        }


        /// <summary>
        /// async void, with the progress flag reset in finally. Core updates come from the fixed
        /// BridenoServerAdress rather than from the configured update server.
        /// </summary>
        public async void UpdateCore()
        {
            try
            {
                UpdateInProgress = true;
                Brideno.UpdateService.UpdateLoader loader =
                    new Brideno.UpdateService.UpdateLoader(Brideno.UpdateService.UpdateLoader.BridenoServerAdress);

                await loader.UpdateCoreAsync();
            }
            finally
            {
                UpdateInProgress = false;
            }
        }


        /// <summary>
        /// Same pattern as UpdateCore, but against the configured update server and downloading new
        /// settings; nothing is reloaded afterwards.
        /// </summary>
        public async void LoadPlanshetFromServer()
        {
            Brideno.UpdateService.UpdateLoader loader =
                new Brideno.UpdateService.UpdateLoader(Reg3Config.Instance.UpdateServerAdress);
            try
            {
                UpdateInProgress = true;

                await loader.LoadNewSettingsAsync();
            }
            finally
            {
                UpdateInProgress = false;
            }
        }

        public async Task ImportSettings()
        {
            // When the import reports success, the current planshet is read again from its own
            // file and applied through LoadPlanshet, so imported changes to that file take effect.
            var imp = await Brideno.Standard.Export.ImportSettings();
            if (imp)
            {
                var plt = Planshet.FromFile(this.Registration.Planshet.FileName);
                await LoadPlanshet(plt);
            }
        }

        public async Task ExportSettings()
        {
            // The folder dialog starts from LastExportPath and then updates it, and the config is
            // saved at once. The planshet and pribor config are saved first so the export reads
            // their current state from disk. A cancelled dialog returns null and nothing is
            // exported.
            string dir = await GlobalUI.UI.OpenFolder(
                Loc("Export", "Экспорт настроек"),
                Reg3Config.Instance.LastExportPath);
            if (dir != null)
            {
                Reg3Config.Instance.LastExportPath = dir;
                Reg3Config.Save();
                this.Registration.Planshet.Save();
                this.Registration.PriborCfg.Save();
                Export.ExportPlanshet(this.Registration.Planshet.FileName,
                    dir,
                    false,
                    true,
                    true);
            }
        }

        public async Task ExportPlanshFolder()
        {
            // Folder names under PlanshPath are listed upper-cased, and the folder holding the
            // current planshet is preselected. Both dialogs are always shown, and the export runs
            // only when neither was cancelled.
            string[] dirs = Directory.GetDirectories(RegPaths.PlanshPath).Select(d => Path.GetFileNameWithoutExtension(d).ToUpper()).ToArray();
            string selDir = "";
            if (this.Registration.Planshet != null)
                selDir = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(this.Registration.Planshet.FileName));

            string dir = (await GlobalUI.UI.OneItemSelectionAsync(dirs.Select(d => d as object).ToArray(), selDir,
                Loc(
                    "Specify folder",
                    "Укажите папку с планшетами"))) as string;
            string dest = await GlobalUI.UI.OpenFolder(
                Loc("Specify folder", "Укажите папку назначения"),
                Reg3Config.Instance.LastExportPath);

            if (dir != null && dest != null)
            {
                // Progress.Show returns whether this call opened the progress display, and finally
                // closes it only in that case. Each *.planshet file in the chosen folder is
                // exported to dest, and progress advances once per file.
                bool active = Progress.Show(Loc("Export", "Экспорт настроек"), false, false);
                try
                {
                    string[] files = Directory.GetFiles(Path.Combine(RegPaths.PlanshPath, dir), "*.planshet");
                    int idx = 0;
                    foreach (string f in files)
                    {
                        Export.ExportPlanshet(f, dest, false, true, false);
                        Progress.SetValue(idx++, files.Length);
                    }
                }
                finally
                {
                    if (active)
                        Progress.Close();
                }
            }
        }


        public void OpenCLSEditor()
        {
            string file = GlobalUI.UI.OpenFile(
                Loc("Specify file", "Выберите файл"),
                RegFilters.Cls,
                RegPaths.ConstPath);
            if (file != null)
            {
                BrineNor.CLSEditorWindow dlg = new BrineNor.CLSEditorWindow(file);
                dlg.Show();
            }
        }


        public void TenseCalibration()
        {
            // The calibration window is subscribed to raw data before it is shown modally.
            BrineNor.TenseCalibrationWindow w = new BrineNor.TenseCalibrationWindow();
            this.Registration.RawDataReceived += w.OnData;
            w.ShowDialogGetOwner();
        }


        public void ColorCurves()
        {
            // Marks the planshet as changed, so a later planshet load will offer to save it (see
            // AskSavePlanshet).
            this.Registration.Planshet.ColorCurves();
            this.Registration.Planshet.Changed = true;
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }


        public async Task DepthTimeRecorder()
        {
            // Requires a connected registrator; the non-modal dialog then receives both raw data
            // and calculated channels. Without a connection a warning is awaited instead.
            if (Registrator.CurrentConnected)
            {
                Brideno.Dialogs.Registration.RecordDepthTimeDlg dlg =
                    new Brideno.Dialogs.Registration.RecordDepthTimeDlg();
                this.Registration.RawDataReceived += dlg.DataReceived;
                this.Registration.ChannelsCalculated += dlg.ChannelsCalculated;
                dlg.Show();
            }
            else
            {
                await GlobalUI.UI.ShowWarningMessageBoxAsync(
                    Loc(
                        "Registrator is not connected.\r\nTo record depth and time, please connect the registrator",
                        "Регистратор не подключен.\r\nДля регистрации глубины и времени необходимо подключить регистратор."),
                    Loc("Recording depth and time", "Запись глубины и времени"));
            }
        }

        public void TemplatesEditor()
        {
            Brideno.Registration.KIP.ReportParams param = Brideno.Registration.KIP.ReportParams.GetParams();
            Brideno.ConfigForm cfg = new Brideno.ConfigForm(param);
            // The parameters are saved only when the config form returns OK.
            if (cfg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                param.Save();
            }
        }

        public void DepthCoefCalclByMM()
        {
            // A new form subscribes to the static Registrator.MMRaisedGlobal event, so it receives
            // magnetic marks from whichever registrator raises them.
            if (MMKoefCorrectionForm == null || MMKoefCorrectionForm.IsDisposed)
            {
                this.MMKoefCorrectionForm = new Brideno.Dialogs.Registration.MMKoefCorrectionForm();
                Registrator.MMRaisedGlobal += this.MMKoefCorrectionForm.OnMMRaised;
                this.MMKoefCorrectionForm.Show();
            }
            else
            {
                UIUtils.ActivateWindow(this.MMKoefCorrectionForm);
            }
        }

        public void DepthCoefCalc()
        {
            Brideno.Dialogs.CalcSKForm wnd = new Brideno.Dialogs.CalcSKForm();
            wnd.ShowDialog();
        }

        public void ShowStayWarningForm()
        {
            if (this.StayWarningForm == null || this.StayWarningForm.IsDisposed)
            {
                this.StayWarningForm = new Brideno.Dialogs.StayWarningForm();
                // The warning form watches raw data; it is subscribed only when it is created.
                this.Registration.RawDataReceived += this.StayWarningForm.Registration_RawDataReceived;
                this.StayWarningForm.Show();
            }
            else
            {
                UIUtils.ActivateWindow(this.StayWarningForm);
            }
        }

        public void EnterManualMM()
        {
            this.Registration.SetManualMM();
        }

        public async Task DepthTimeFromInterval()
        {
            // Cancel or an empty selection skips everything. Each interval file produces "<name>
            // DepthTime.las" in RecordedDataPath, so well7.interval becomes "well7 DepthTime.las".
            // The closing message is shown after the progress is closed.
            string[] ints = GlobalUI.UI.OpenIntervals(false);
            if (ints != null && ints.Length > 0)
            {
                int i = 0;
                bool active = Progress.Show(Loc("Processing", "Обработка интервалов"), false, false);
                try
                {
                    foreach (string f in ints)
                    {
                        string dest = Path.GetFileNameWithoutExtension(f) + " DepthTime.las";
                        string destFile = RegPaths.RecordedDataPath + "\\" + dest;
                        Brideno.Dialogs.Registration.DepthTimeRecord.MakeLas(f, destFile);
                        Progress.SetValue(i++, ints.Length);
                    }
                }
                finally
                {
                    if (active)
                        Progress.Close();
                }

                await GlobalUI.UI.ShowMessageBoxAsync(
                    Loc("Files saved to", "Файлы сохранены в папку") + ":\r\n" + RegPaths.RecordedDataPath,
                    RegPaths.Reg3VerTitle);
            }
        }


        public void DepthMonitoring()
        {
            if (this.RemoteDepthForm == null || this.RemoteDepthForm.IsDisposed)
            {
                this.RemoteDepthForm = new Brideno.Dialogs.Registration.RemoteDepthForm();
                this.RemoteDepthForm.Show();
            }
            else
            {
                UIUtils.ActivateWindow(this.RemoteDepthForm);
            }
        }

        public void ImportXlsProtocols()
        {
            Brideno.Dialogs.ImportClbProtocolsForm frm = new Brideno.Dialogs.ImportClbProtocolsForm();
            frm.ShowDialog();
        }

        private void ConvertSovaConsts(string path, string ext, string curveName, bool MN, string devName)
        {
            // CurveNames.txt in the folder, read with the Windows-1251 code page, can override the
            // curve name. Each "EXT = name" line whose key equals ext, ignoring case and
            // surrounding spaces, replaces curveName, and the last matching line wins. Lines are
            // split on '\r', and the leftover '\n' is trimmed.
            string clssFilePath = path + @"\CurveNames.txt";
            if (File.Exists(clssFilePath))
                using (StreamReader sr = new StreamReader(clssFilePath, Encoding.GetEncoding(1251)))
                {
                    string[] lines = sr.ReadToEnd().Split('\r');
                    foreach (string line in lines)
                    {
                        string[] fields = line.Trim(new char[] { ' ', '\n' }).Split('=');
                        if (fields.Length == 2 && fields[0].Trim().ToLower() == ext.ToLower().Trim())
                        {
                            curveName = fields[1].Trim();
                        }
                    }
                }

            Plansh pl = new Plansh();
            string[] consts = null;
            // Constant names come from the curve's constants when the curve exists as a LineCurve.
            // Otherwise they are taken from the second line of the first file read and reused for
            // all later files.
            LineCurve curve = this.Registration.Planshet.Curves.GetItem(curveName) as LineCurve;
            if (curve != null)
            {
                consts = curve.Constants.Collection.Select(c => c.Name).ToArray();
            }

            string[] files = Directory.GetFiles(path, "*." + ext);
            int idx = 0;
            foreach (string f in files)
            {
                Progress.SetCaption(Path.GetFileName(f));
                Progress.SetValue(idx++, files.Length);
                // The calibration key is the four characters starting at index 4 of the file name
                // without extension; for "ABCD1234X" it is "1234".
                string clbstr = Path.GetFileNameWithoutExtension(f).Substring(4, 4);
                using (StreamReader sr = new StreamReader(f))
                {
                    // The first line holds the values; the second line is read so it can supply
                    // constant names when none are known.
                    string[] h = sr.ReadLine().Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                    string str = "";
                    string rdStr = sr.ReadLine();
                    if (rdStr == null) break;
                    string[] v = rdStr.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                    if (consts == null)
                    {
                        consts = v;
                    }

                    if (MN)
                    {
                        double dX;
                        // Only tokens that parse as numbers are kept, and the formula runs only
                        // when exactly twelve remain. a, b, c, d and e, f3, g, h3 are the first
                        // eight numbers, and b, c and d are rescaled by e/f3, e/g and e/h3 before
                        // K1 to K8 are derived.
                        double[] data = h.Where(c => double.TryParse(c.NormDecimal(), out dX)).Select(c => double.Parse(c.NormDecimal())).ToArray();
                        if (data.Length == 12)
                        {
                            double[] K = new double[9];
                            double a = data[0];
                            double b = data[1];
                            double c = data[2];
                            double d = data[3];
                            double e = data[4];
                            double f3 = data[5];
                            double g = data[6];
                            double h3 = data[7];

                            b = b * e / f3;
                            c = c * e / g;
                            d = d * e / h3;

                            // Worked example: a=1, b=2, c=3, d=4 and e=f3=g=h3=2 leave b, c and d
                            // unchanged and give K1=1, K2=0, K3=4-3-1=0, K4=0, K5=0, K6=0,
                            // K7=1*2-0*1=2 and K8=2.
                            K[1] = b - a;
                            K[2] = f3 - e;
                            K[3] = d - c - (b - a);
                            K[4] = h3 - g - (f3 - e);
                            K[5] = K[3] * (g - e) - K[4] * (c - a);
                            K[6] = K[3] * e - K[4] * a + K[1] * (g - e) - K[2] * (c - a);
                            K[7] = K[1] * e - K[2] * a;
                            K[8] = e;
                            // Produces lines "K1 = ..." to "K8 = ...", then P0 and PM from the
                            // ninth and tenth numbers; K[0] is not written.
                            for (int j = 1; j <= 8; j++)
                            {
                                str += "K" + j + " = " + K[j] + "\r\n";
                            }

                            str += "P0 = " + data[8] + "\r\n";
                            str += "PM = " + data[9] + "\r\n";
                        }
                    }
                    else
                    {
                        // Non-MN files pair each value with the constant name at the same
                        // position, stopping at the shorter of the two lists.
                        for (int j = 0; j < h.Length; j++)
                        {
                            if (j < consts.Length)
                            {
                                str += consts[j] + " = " + h[j] + "\r\n";
                            }
                        }
                    }

                    // Every file for the device goes into one ConstPath<devName>.constants file,
                    // keyed by the calibration key and the curve name, and stamped with the
                    // current time as an OLE Automation date.
                    string clbFile = RegPaths.ConstPath + devName + ".constants";
                    pl.SetConstData(clbFile, clbstr, curveName, -1.0, DateTime.Now.ToOADate(), str, -1.0);
                }
            }
        }

        private void ConvSova2(string p)
        {
            // One progress window wraps all conversions for the device, and each ConvertSovaConsts
            // call updates the caption and value per file. It is closed only if this call opened
            // it.
            bool active = Progress.Show("Преобразование констант", false, false);
            try
            {
                this.ConvertSovaConsts(p, "MN", "Давление", false, "Сова-2");
                this.ConvertSovaConsts(p, "TM", "Т", false, "Сова-2");
            }
            finally
            {
                if (active)
                    Progress.Close();
            }
        }

        private void ConvSova3(string p)
        {
            bool active = Progress.Show("Преобразование констант", false, false);
            try
            {
                this.ConvertSovaConsts(p, "MN", "Давление", true, "Сова-3");
                this.ConvertSovaConsts(p, "REZ", "Резистивиметр", false, "Сова-3");
                this.ConvertSovaConsts(p, "ST", "СТИ", false, "Сова-3");
                this.ConvertSovaConsts(p, "TM", "Температура", false, "Сова-3");
                this.ConvertSovaConsts(p, "U", "Напряжение", false, "Сова-3");
                this.ConvertSovaConsts(p, "VL", "Влагомер", false, "Сова-3");
            }
            finally
            {
                if (active)
                    Progress.Close();
            }
        }

        public void ConvertRdToLAS()
        {
            Brideno.Dialogs.RegDataToLasDlg dlg = new Brideno.Dialogs.RegDataToLasDlg();
            dlg.ShowDialog();
        }

        public void ConvertConstForSova2()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // The folder browser starts in the device's subfolder of ConstPath, and the conversion
            // runs only on OK.
            folderBrowserDialog.SelectedPath = RegPaths.ConstPath + @"sova2";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                string p = folderBrowserDialog.SelectedPath;
                this.ConvSova2(p);
            }
        }


        public void ConvertConstForSova3()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = RegPaths.ConstPath + @"Сова-3";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                string p = folderBrowserDialog.SelectedPath;
                this.ConvSova3(p);
            }
        }

        public async Task ConvertCancelMMCorr()
        {
            bool active = false;
            try
            {
                using (OpenFileDialog open = new OpenFileDialog())
                {
                    using (SaveFileDialog save = new SaveFileDialog())
                    {
                        // Both dialogs filter *.rd, and the save name defaults to "<name>_new.rd"
                        // beside the source, so a.rd suggests a_new.rd. Choosing the same file for
                        // both throws, and the message is shown in an error box.
                        open.Filter = save.Filter = @"Файлы исходных данных (*.rd)|*.rd";
                        if (open.ShowDialog() == DialogResult.OK)
                        {
                            string f = open.FileName;
                            save.FileName = Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f)) +
                                            "_new.rd";
                            if (save.ShowDialog() == DialogResult.OK)
                            {
                                if (open.FileName == save.FileName)
                                    throw new Exception("Исходный и конечный файлы должны различаться");
                                active = Progress.Show("Преобразование файла", false, false);
                                using (FileStream stream = File.OpenRead(open.FileName))
                                using (FileStream stream1 = File.Create(save.FileName))
                                {
                                    // Records are read and written one at a time until the source
                                    // ends. Each record keeps all fields except DepthCM, which
                                    // loses Nabeg: DepthCM 1500 with Nabeg 20 gives 1480.
                                    while (stream.Position < stream.Length)
                                    {
                                        RegData data = RegData.Deserialize(stream);
                                        data.DepthCM -= data.Nabeg;
                                        data.Serrialize(stream1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (active)
                    Progress.Close();
                await GlobalUI.UI.ShowErrorMessageBoxAsync(e.Message, "Преобразование файла");
            }
            finally
            {
                if (active)
                    Progress.Close();
            }
        }

        public void ConvertCreateLAS1MMStep()
        {
            string int1 = GlobalUI.UI.OpenInterval(false);
            SaveFileDialog sfd = new SaveFileDialog() {Filter = RegFilters.LAS};
            // The interval dialog is shown first and the save dialog after it; the conversion
            // needs both to succeed.
            if (int1 != null && sfd.ShowDialog() == DialogResult.OK)
            {
                RecordInterval ri = new RecordInterval(int1, false);
                ri.SaveTo1mmStepLas(sfd.FileName);
            }
        }


        public void ConvertLASDepthRestore()
        {
            Brideno.Dialogs.Registration.LasDepthExtract frm = new Brideno.Dialogs.Registration.LasDepthExtract();
            frm.ShowDialog();
        }

        public async Task ConvertLASDepthScaling()
        {
            await LasExtentions.ChangeLASStep();
        }


        public void ConvertLAStoHRZ()
        {
            Brideno.Registrators.Horiz.LasToHrzForm dlg = new Brideno.Registrators.Horiz.LasToHrzForm();
            dlg.ShowDialog();
        }


        public async Task RecoverRD()
        {
            await FileUtils.RecoverRD();
        }


        public void RestoreTimeRecordFromRD()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = RegFilters.RD;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                GetStringDlg getStep = new GetStringDlg()
                {
                    Text = "Шаг, с",
                };
                if (getStep.ShowDialog() == DialogResult.OK)
                {
                    // The step in seconds is accepted only if it parses after NormDecimal; an
                    // unparsable entry does nothing.
                    if (double.TryParse(getStep.Selected.NormDecimal(), out double step))
                    {
                        RegByTimeRDResore restore =
                            new RegByTimeRDResore(this.Registration.Planshet, this.Registration.PriborCfg, this.Registration);
                        restore.Restore(ofd.FileName, step);
                    }
                }
            }
        }


        public void WriteMAKCLB()
        {
            Brideno.Plugins.Mak9FlashForm frm = new Brideno.Plugins.Mak9FlashForm();
            this.Registration.RawDataReceived += frm.DataReceived;
            frm.Show();
        }

        public void WriteMAK9MCLB()
        {
            Brideno.Plugins.Mak9M220Clb_Form frm = new Brideno.Plugins.Mak9M220Clb_Form();
            frm.ShowDialog();
        }

        public void PF9060CLB()
        {
            // Single-instance form subscribed to raw data only when it is created.
            if (PFT_90_60_CLB_Form == null || PFT_90_60_CLB_Form.IsDisposed)
            {
                PFT_90_60_CLB_Form = new Brideno.Plugins.PFT_90_60_CLB_Form();
                this.Registration.RawDataReceived += PFT_90_60_CLB_Form.OnData;
                PFT_90_60_CLB_Form.Show();
            }
            else
            {
                UIUtils.ActivateWindow(PFT_90_60_CLB_Form);
            }
        }

        public void InclinometrTest()
        {
            Brideno.Dialogs.InklTestingForm frm =
                new Brideno.Dialogs.InklTestingForm(this.Registration.Planshet, this.Registration.PriborCfg);
            // The modal test form is subscribed to raw data before it is shown.
            this.Registration.RawDataReceived += frm.DataReceived;
            frm.ShowDialog();
        }


        public void OpenAbout()
        {
            new BrineNor.AboutWindow().ShowDialogGetOwner();
        }


        public void OpenShortHelp()
        {
        }

        public void OpenExpressionHelp()
        {
            Brideno.Dialogs.Registrators.ExpressionsHelpForm frm = new Brideno.Dialogs.Registrators.ExpressionsHelpForm();
            frm.Show();
        }

        string GetAsmDescriptions()
        {
            StringBuilder sb = new StringBuilder();
            // The assembly file is AssemblyFile + ".asmbl" in the planshet's folder; without it
            // the result is an empty string. For each selected PltAsmEntry, the description from
            // its planshet's KaskadItemParam and then the entry's own description are added, each
            // as "name:", the text and a blank line. Blank descriptions are skipped.
            string asmf = Path.GetDirectoryName(this.Registration.Planshet.FileName) + "\\" +
                          this.Registration.Planshet.AssemblyFile + ".asmbl";
            if (File.Exists(asmf))
            {
                Asm asm = Asm.FromFile<Asm>(asmf);
                foreach (AsmEntry ae in asm.Selected)
                {
                    string d = (ae as PltAsmEntry)?.Planshet?.KaskadItemParam?.Desciption;
                    if (!string.IsNullOrWhiteSpace(d))
                    {
                        sb.AppendLine($"{ae.GetName()}:");
                        sb.AppendLine(d);
                        sb.AppendLine();
                    }

                    d = (ae as PltAsmEntry)?.Desciption;
                    if (!string.IsNullOrWhiteSpace(d))
                    {
                        sb.AppendLine($"{ae.GetName()}:");
                        sb.AppendLine(d);
                        sb.AppendLine();
                    }
                }
            }

            return sb.ToString();
        }

        public void OpenToolHelp()
        {
            PriborConfig pr = this.Registration.PriborCfg;

            // Looks for Help<pribor name> under the application folder with .rtf, .doc and .pdf,
            // in that order, starts a process for the first one that exists, and returns at once.
            string file = RegPaths.App + "Help\\" + pr.Name;
            foreach (string e in new string[] {".rtf", ".doc", ".pdf"})
            {
                if (File.Exists(file + e))
                {
                    Process hlp = new Process() {StartInfo = {FileName = file + e}};
                    hlp.Start();
                    return;
                }
            }

            // Without a help file, the pribor description is loaded into a WinForms RichTextBox as
            // RTF, the assembly descriptions are appended, and the resulting RTF is collected.
            // Setting Rtf to text that is not valid RTF throws, so the catch falls back to the raw
            // description. The collected text is what the editor window shows.
            string tempFile = Path.GetTempFileName();
            RichTextBox rtb = new RichTextBox();
            StringBuilder text = new StringBuilder();
            try
            {
                using (StreamWriter stream = new StreamWriter(tempFile))
                {
                    stream.WriteLine(pr.Name);
                    rtb.Rtf = pr.Desciption;
                    rtb.AppendText(this.GetAsmDescriptions());
                    stream.Write(rtb.Rtf);
                    text.AppendLine(rtb.Rtf);
                }
            }
            catch
            {
                using (StreamWriter stream = new StreamWriter(tempFile))
                {
                    stream.WriteLine(pr.Name);
                    stream.Write(pr.Desciption);
                    text.Append(pr.Desciption);
                }
            }


            BrineNor.RtfEditorWindow rtb1 =
                new BrineNor.RtfEditorWindow(text.ToString(),
                    true)
                {
                    Title = Loc("Description", "Описание") + " " + pr.Name
                };
            rtb1.Show();
        }


        public async Task CheckBackUpSize()
        {
            // The limit is 10000 MB. The welcome window is closed before the question is asked,
            // and backups are cleared only on yes.
            const double backupLimit = 10000.0;
            string message1 =
                StringExtentions.Loc("Size of temporary file graeter than ", "Размер временных файлов превышает ") +
                backupLimit.ToString() + " Mb.\r\n";
            string message = message1 +
                             StringExtentions.Loc("Delete files?", "Удалить файлы?");
            if (BackUpWorker.GetBackUpDataSizeMb() > backupLimit)
            {
                MainRegWindow.CloseWelcomeWindow();
                bool r = await GlobalUI.UI.ShowQuestionMessageBoxAsync(message, MainRegWindow.WindowCaption);
                if (r)
                {
                    BackUpWorker.ClearBackUpFolders();
                }
            }
        }

        private static decimal GetFreeSpaceMb()
        {
            try
            {
                // The drive is the first three characters of RegistrationDataPath upper-cased,
                // such as "D:\", compared with DriveInfo.Name. Bytes are divided by 1024² to give
                // megabytes. An exception, or no ready drive with that name, gives zero.
                string drive = RegPaths.RegistrationDataPath.Substring(0, 3).ToUpper();
                foreach (System.IO.DriveInfo d in System.IO.DriveInfo.GetDrives())
                {
                    if (d.IsReady && d.Name.ToUpper() == drive)
                    {
                        return d.AvailableFreeSpace / (decimal) Math.Pow(1024, 2);
                    }
                }
            }
            catch
            {
            }

            return decimal.Zero;
        }


        public void CheckFreeSpase()
        {
            try
            {
                // The threshold is 10 × 1024 = 10240 MB, shown to the user as 10240 / 1024 = 10
                // GB. Because GetFreeSpaceMb returns zero when the drive cannot be read, that case
                // shows the warning too, for 8000 ms.
                decimal minFS = new decimal(10 * 1024);
                if (GetFreeSpaceMb() < minFS)
                {
                    string message = String.Format(
                        "На основном диске менее {0} Гб свободного места.\r\n" +
                        "Во избежание потери данных, рекомендуется освободить место на диске", minFS / 1024);
                    MainRegWindow.ShowNotifyMessage("Предупреждение", message, NotifyIconType.Warning, 8000);
                }
            }
            catch
            {
            }
        }

        public async Task ImpoprtServerData(bool imm)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = Loc("RD files (*.rd)|*.rd", "Файлы исходных данных (*.rd)|*.rd");
                dlg.InitialDirectory = RegPaths.RawDataPath;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The choices are centimetres of depth per record, and 1 is preselected. The
                    // dialog is shown only when imm is true, and cancelling it ends the method.
                    // With imm false the default of 1 is kept but depths are not replaced.
                    Brideno.Dialogs.OneItemSelectDlg selDlg = new Brideno.Dialogs.OneItemSelectDlg(new decimal[]
                    {
                        0.01m, 0.1m,
                        0.5m, 1m,
                        2m, 5m,
                        10m
                    }.Cast<object>().ToArray())
                    {
                        Text = "Глубина (см) на одну посылку от прибора",
                    };
                    selDlg.SelectedItem = 1m;
                    decimal immSpd = 1m;
                    if (imm)
                    {
                        if (selDlg.ShowDialog() == DialogResult.OK)
                        {
                            if (selDlg.SelectedItem is decimal a)
                                immSpd = a;
                        }
                        else
                        {
                            return;
                        }
                    }


                    string message = StringExtentions.Loc("Reading data", "Чтение данных");
                    int i = 0;
                    string tempFile = Path.GetTempFileName();
                    try
                    {
                        await Progress.ShowAsync(message, false, false);
                        // Records are fed through a separate DataProcessor set up with the current
                        // planshet, pribor config and configured step, backed by a temp file. They
                        // are copied into the live session afterwards.
                        DataProcessor proc = new DataProcessor();
                        proc.SetContext(this.Registration.Planshet, this.Registration.PriborCfg);
                        proc.Create(Reg3Config.Instance.Step,tempFile);
                        proc.SaveDataTuQueue = false;
                        long DataCount;
                        using (FileStream fs = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read))
                        {
                            // One record is deserialized only to learn its size, and the record
                            // count is estimated as file length divided by that size: 1 000 000
                            // bytes with a 100-byte first record gives 10 000, assuming all
                            // records are the same size. An empty file ends the method, and
                            // finally still closes the progress.
                            if (fs.Length > 0)
                                RegData.Deserialize(fs);
                            else
                            {
                                return;
                            }

                            DataCount = fs.Length / fs.Position;
                            fs.Position = 0;
                            i = 0;
                            decimal immDepthM = default;
                            while (fs.Position < fs.Length)
                            {
                                // The imitated depth grows by immSpd/100 metres before each
                                // record. With immSpd 1 the records get DepthCM 1, 2, 3, and with
                                // 0.5 they get 0, 1, 1, 2 after truncation. Progress is
                                // i*100/DataCount percent, and cancelling stops the reading.
                                immDepthM += immSpd / 100m;
                                await Progress.SetValueAsync((i++ * 100 / (int) DataCount));
                                if (Progress.Canceling) break;
                                RegData data = RegData.Deserialize(fs);
                                if (imm)
                                {
                                    data.DepthCM = (int) (immDepthM * 100);
                                }

                                proc.AddData(data);
                            }
                        }

                        Progress.SetCaption("Добавление данных");
                        // DataCount is reused as the loop index and walks session indexes from
                        // MinIndex to MaxIndex in Step increments. Each non-null record is
                        // appended to the live session, and PrevSkDepth follows its DestIndex. A
                        // stepCount of 0 (a single step) skips the progress updates.
                        int stepCount = (int) (proc.Session.MaxIndex - proc.Session.MinIndex) / proc.Session.Step;

                        for (DataCount = proc.Session.MinIndex;
                            DataCount <= proc.Session.MaxIndex;
                            DataCount += proc.Session.Step)
                        {
                            if (Progress.Canceling) break;
                            if (stepCount != 0)
                            {
                                await Progress.SetValueAsync(DataCount - proc.Session.MinIndex, stepCount);
                            }

                            OneStepRecord record = proc.Session.GetData(DataCount);
                            if (record != null)
                            {
                                this.Registration.Session.AddRecord(record);
                                this.Registration.Session.PrevSkDepth = record.DestIndex;
                            }
                        }

                        MainRegWindow.MainPanelRender();
                        // After rendering, the processor is closed and its temp file deleted.
                        proc.Close();
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);
                    }
                    finally
                    {
                        await Progress.CloseAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Each import runs against the live session with the current planshet, after which the
        /// panes redraw.
        /// </summary>
        public async Task ImportInterval()
        {
            await this.Registration.Session.ImportFromInterval(this.Registration.Planshet);
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }

        public async Task ImportLas()
        {
            await this.Registration.Session.ImportFromLAS(this.Registration.Planshet);
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }

        public void ImportGDT()
        {
            this.Registration.Session.ImportFromGDT(this.Registration.Planshet);
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }

        public async Task ClearImported()
        {
            await this.Registration.Session.ClearImported();
            MainRegWindow.MainPanelRender();
            MainRegWindow.MainPanelTablePaneRender();
        }

        public async Task ClearData()
        {
            string message = StringExtentions.Loc(
                "Do you realy want to clear all registred data?",
                "Вы действительно хотите очистить все зарегистрированные данные?");
            if (await GlobalUI.UI.ShowQuestionMessageBoxAsync(message, MainRegWindow.WindowCaption, true))
            {
                // Only after confirmation; the imitated depth is reset to 0 together with the
                // data.
                this.Registration.ImmDepth = 0;
                this.Registration.ClearData();
                MainRegWindow.MainPanelRender();
            }
        }


        public void ExportToInterval()
        {
            Brideno.Dialogs.Registration.DepthDiapasonDlg dlg = new Brideno.Dialogs.Registration.DepthDiapasonDlg();
            // The range dialog starts at the session's full index range. The file name comes from
            // the configured mask, gets the IntervalsPath prefix and ".interval", and is shortened
            // by LimitFileNameLen. Registrator record info is added only when a registrator
            // exists, and plugins get WritingInterval before the interval is written.
            dlg.Diapason = new DepthDiapason(this.Registration.Session.MinIndex, this.Registration.Session.MaxIndex);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                IntervalInfo info = new IntervalInfo(this.Registration.Planshet,
                    dlg.Diapason, this.Registration.Session,
                    WellInfo.CurrentWellInfo);
                if (Registrator.Current != null)
                {
                    info.RegistratorInfo = Registrator.Current.GetRecordInfo();
                }

                string name = Brideno.FileNameFormatter.GetName(info, Reg3Config.Instance.FileNameMask);
                string fName = RegPaths.IntervalsPath + name + ".interval";
                fName = fName.LimitFileNameLen();
                foreach (IRegPlugin p in this.Registration.Plugins)
                {
                    p.WritingInterval(fName, info, this.Registration.Session);
                }

                RecordInterval.WriteInterval(this.Registration.Session, info, fName);
            }
        }


        public void SendToKip()
        {
            BrineNor.SendToKipWindow frm = new BrineNor.SendToKipWindow(new Brideno.Standard.KIP.SendToKIP_Base());
            frm.Show();
        }

        public void Print()
        {
            RecSession session = this.Registration.Session;
            // The info covers the full session range, and the user picks the printed range in a
            // dialog that gets 0.1 as its second argument. Printing uses the configured print
            // settings and scale.
            IntervalInfo info = new IntervalInfo(this.Registration.Planshet,
                new DepthDiapason(session.MinIndex, session.MaxIndex), session,
                WellInfo.CurrentWellInfo);

            RegPrinter prn = new RegPrinter(session, info);
            prn.Settings = Reg3Config.Instance.PrintSettings;
            BrineNor.DepthDiapasonWindow dlg =
                new BrineNor.DepthDiapasonWindow(info.Diapason, 0.1m, false);
            if (dlg.ShowDialogGetOwner() == true)
            {
                prn.Print(dlg.Diapason, Reg3Config.Instance.Scale);
            }
        }


        public async void PrintSettings()
        {
            // async void. The edited copy replaces the stored print settings and is saved only
            // when the editor did not return null.
            var s = await GlobalUI.UI.EditObjectProps(Reg3Config.Instance.PrintSettings,
                Registration3.MainWindowHelper.Loc("Print Settings", "Параметры печати"));
            if (s != null)
            {
                Reg3Config.Instance.PrintSettings = s;
                Reg3Config.Save();
            }
        }

        public async void OpenHorizSettings()
        {
            Planshet plt = this.Registration.Planshet;
            HorizDeviceSettings s = plt.HorizDeviceSettings;
            // A planshet without device settings gets new defaults. The name is always set to the
            // planshet name before editing, and the result is stored and saved only when it is not
            // null.
            if (s == null)
            {
                s = new HorizDeviceSettings();
            }

            s.Name = plt.Name;
            HorizDeviceSettings sett =
                await GlobalUI.UI.EditObjectProps(s, "Параметры автономного прибора", true);
            if (sett != null)
            {
                plt.HorizDeviceSettings = sett;
                plt.Save();
            }
        }


        public void OpenHrzToInterval() => new BrineNor.HrzReaderUniversalWindow().ShowDialogGetOwner();
        
        public void OpenHorizNotifyWindow() => BrineNor.Horiz.HorizNotifyWindow.OpenNotifyWindow();


        public async Task HorizReadEventLOG()
        {
            // The Horiz actions share a guard: a connected HorizRegistrator whose RegConnected is
            // true, otherwise the same error box is shown. ReadEventLog is passed true.
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg)
            {
                if (reg.RegConnected)
                {
                    reg.ReadEventLog(true);
                    return;
                }
            }

            await GlobalUI.UI.ShowErrorMessageBoxAsync("Установите связь с регистратором", "Горизонталь");
        }

        public async Task HorizReadAccData()
        {
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg)
            {
                if (reg.RegConnected)
                {
                    reg.ReadAccData();
                    return;
                }
            }

            await GlobalUI.UI.ShowErrorMessageBoxAsync("Установите связь с регистратором", "Горизонталь");
        }

        public async Task HorizFirmWareUpdate()
        {
            // The firmware update needs only a connected HorizRegistrator and does not check
            // RegConnected.
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg)
            {
                await reg.FirmWareUpdateOnline();
            }
            else
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Подключите Горизонталь и автономный регистратор",
                    "Горизонталь");
            }
        }

        public async void HorizStartTest()
        {
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg && reg.RegConnected)
            {
                (Registrator.Current as HorizRegistrator).StartSelTest();
            }
            else
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Установите связь с регистратором", "Горизонталь");
            }
        }


        public async void OpenHorizTerminal()
        {
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg)
            {
                if (reg.RegConnected)
                {
                    reg.ShowTerminal();
                    return;
                }
            }

            await GlobalUI.UI.ShowErrorMessageBoxAsync("Установите связь с регистратором", "Горизонталь");
        }

        public async void OpenHorizServiceCommands()
        {
            // The service window likewise does not check RegConnected.
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator reg)
            {
                reg.ShowServiceWindow();
                return;
            }

            await GlobalUI.UI.ShowErrorMessageBoxAsync("Установите связь с регистратором", "Горизонталь");
        }

        public async Task OpenHorizFlashFormater()
        {
            await FlashFormater.FormatDriveByWindows();
        }


        public void OpenHOrizChargeModes()
        {
            // The editor gets an XML clone, and on OK that clone, as edited, is saved; cancel
            // keeps the stored modes.
            var sett = HorizChargeModes.GetModes().CloneXml() as HorizChargeModes;
            BrineNor.ItemsListEditorWindow dlg = new BrineNor.ItemsListEditorWindow(sett)
            {
                Title = "Режимы заряда"
            };
            if (dlg.ShowDialogGetOwner() == true)
            {
                HorizChargeModes.SaveModes(sett);
            }
        }


        public async Task HorizStartCalibration()
        {
            if (Registrator.CurrentConnected &&
                Registrator.Current is HorizRegistrator horiz)
            {
                string message = "Вы уверены, что хотите начать процесс калибровки интерфейсного блока?\r\n" +
                                 "Убедитесь, что к каналу не подключен ББР.";
                // Calibration starts only after the user confirms; without a connected
                // HorizRegistrator nothing is shown.
                if (await GlobalUI.UI.ShowQuestionMessageBoxAsync(message, RegPaths.Reg3VerTitle))
                {
                    horiz.StartCalibration();
                }
            }
        }

        public void OpenRestoreHRZ()
        {
            Brideno.HrzExtractForm frm = new Brideno.HrzExtractForm();
            frm.ShowDialog();
        }

        public void OpenHorizEventViewer()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = string.Format("{0} (*{1}) | *{1}", "LOG files", ".log");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    BrineNor.Horiz.HorizEventViewerWindow wnd = new BrineNor.Horiz.HorizEventViewerWindow(dlg.FileName);
                    wnd.Show();
                }
            }
        }

        public async Task<bool> LoadPlanshet()
        {
            // Before the dialog opens, the folder name of the current planshet is stored as
            // LastOpenedCategory; after a choice it becomes the chosen planshet's folder name.
            // Returns true only when a planshet was chosen and LoadPlanshet ran.
            if (this.Registration.Planshet?.FileName != null)
            {
                Planshet.LastOpenedCategory =
                    Path.GetFileName(Path.GetDirectoryName(this.Registration.Planshet.FileName));
            }

            BrineNor.OpenPlanshetWindow wnd = new BrineNor.OpenPlanshetWindow();
            if (wnd.ShowDialogGetOwner() == true)
            {
                if (wnd.SelectedPlanshet != null)
                {
                    Planshet plt = wnd.SelectedPlanshet;
                    Planshet.LastOpenedCategory = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                    await LoadPlanshet(plt);
                    return true;
                }
            }

            return false;
        }

        private async Task<bool> AskClearData()
        {
            // Returns true without asking when there is no session or it is empty; otherwise
            // returns the user's answer.
            if (this.Registration.Session != null &&
                this.Registration.Session.Count > 0)
            {
                string message = Loc("After loading the tablet, the data will be cleared.\r\nContinue?",
                    "После загрузки планшета будут очищены данные.\r\nПродолжить?");
                return await GlobalUI.UI.ShowQuestionMessageBoxAsync(message, MainRegWindow.WindowCaption, false);
            }

            return true;
        }

        /// <summary>
        /// Only a changed planshet prompts; when the user declines it is not saved.
        /// </summary>
        private void AskSavePlanshet()
        {
            if (this.Registration.Planshet?.Changed != true)
                return;

            string msg = Loc("Planshet was changed during measurement: ", "Планшет изменён во время измерения: ") +
                this.Registration.Planshet.FileName + Loc(". Save changes?", ". Сохранить изменения?");
            if (!GlobalUI.UI.ShowQuestionMessageBox(msg, MainRegWindow.WindowCaption))
                return;

            this.Registration.Planshet.Save();
        }

        public async Task SavePlanshetAs()
        {
            string fn = this.Registration.Planshet.FileName;
            fn = GlobalUI.UI.SaveFile(
                Loc("Specify the file name", "Укажите имя файла"),
                RegFilters.Plansh,
                Path.GetFileName(fn),
                Path.GetDirectoryName(fn));
            if (fn != null)
            {
                this.Registration.Planshet.Save();
                File.Copy(this.Registration.Planshet.FileName, fn, true);
                var plt = Planshet.FromFile(fn);
                await LoadPlanshet(plt);
            }
        }

        public void FillRecentPlanshets()
        {
            RecentPlanshets.Clear();
            for (int i = Reg3Config.Instance.RecentPlanshets.Count - 2; i >= 0; i--)
            {
                string name = Reg3Config.Instance.RecentPlanshets[i];
                RecentPlanshets.Add(new RecentPlanshetMenuItemModel() { FileName = name });
            }
        }

        public ObservableCollection<RecentPlanshetMenuItemModel> RecentPlanshets { get; set; } =
            new ObservableCollection<RecentPlanshetMenuItemModel>();


        public async Task LoadPlanshet(Planshet plt)
        {
            // Order matters. The clear question comes first, and an answer of no returns early,
            // though finally still re-enables the toolbox and closes progress. The old planshet is
            // offered for saving before ClearData and SetPlanshet replace it.
            bool active = Progress.ShowActive(Loc("Applying", "Настройка планшета"));
            try
            {
                MainRegWindow.DisableToolBox();
                if (!await AskClearData()) return;
                AskSavePlanshet();
                this.Registration.ClearData();
                await this.Registration.SetPlanshet(plt);
                // The new planshet becomes the last one and is added to the recent files, the
                // config is saved, the recent menu rebuilt and plugin menus reset. Each plugin
                // gets the sync and then the async AfterSetAsm with no assembly, and an open big
                // depth window is closed.
                Brideno.Reg3Config.Instance.LastPlanshet = plt.FileName;

                Reg3Config.Instance.AddRecentPlanshet(plt.FileName);
                Brideno.Reg3Config.Save();
                FillRecentPlanshets();
                MainRegWindow.SetPluginMenus();
                foreach (IRegPlugin p in this.Registration.Plugins)
                {
                    p.AfterSetAsm(this.Registration.Planshet, this.Registration.PriborCfg, null);
                    await p.AfterSetAsmAsync(this.Registration.Planshet, this.Registration.PriborCfg, null);
                }

                if (BigDepthWindow != null)
                {
                    BigDepthWindow.Close();
                }
            }
            finally
            {
                MainRegWindow.EnableToolBox();
                if (active)
                    Progress.Close();
            }
        }

        public async Task PlanshetSettings()
        {
            // Edited on a clone. Only on OK is the clone applied, its assembly curve parameters
            // saved and the planshet saved.
            Planshet plt = this.Registration.Planshet.GetClone();

            if (EditPlanshet(plt))
            {
                await Registration.SetPlanshet(plt);
                Registration.Planshet.SaveCurveParamsForAsm();
                Registration.Planshet.Save();
            }
        }


        public bool EditPlanshet(Planshet planshet)
        {
            BrineNor.PlanshetEditorWindow w = new BrineNor.PlanshetEditorWindow(planshet);
            return w.ShowDialogGetOwner() == true;
        }

        public void ShowMetrology()
        {
            new BrineNor.MertologyWindow(Registration.Planshet).ShowDialogGetOwner();
        }

        public async Task ShowAsmSelection()
        {
            // The .asmbl file sits next to the planshet, and nothing happens without it. The
            // current planshet is saved before the assembly builds a new one from it. A non-null
            // result takes the same file name, overwrites it and is applied. Plugins are notified
            // and menus reset even when no new planshet was built.
            string fnm = Path.GetDirectoryName(Registration.Planshet.FileName) + @"\" +
                         Registration.Planshet.AssemblyFile + ".asmbl";
            if (File.Exists(fnm))
            {
                Asm asm = Asm.FromFile<Asm>(fnm);
                BrineNor.AsmSelectorWindow w = new BrineNor.AsmSelectorWindow(asm);
                if (w.ShowDialogGetOwner() == true)
                {
                    bool pr = Progress.ShowActive(Loc("Building assembly", "Настройка сборки"));
                    try
                    {
                        Planshet plt = Registration.Planshet;
                        plt.Save();
                        Planshet newPlanshet = w.Asm.CreatePlanshet(plt);
                        if (newPlanshet != null)
                        {
                            newPlanshet.FileName = Registration.Planshet.FileName;
                            newPlanshet.Save();
                            await Registration.SetPlanshet(newPlanshet);
                        }

                        PriborConfig cfg = Registration.PriborCfg;
                        foreach (IRegPlugin p in Registration.Plugins)
                        {
                            p.AfterSetAsm(Registration.Planshet, cfg, w.Asm);
                            await p.AfterSetAsmAsync(this.Registration.Planshet, this.Registration.PriborCfg, null);
                        }

                        MainRegWindow.SetPluginMenus();
                    }
                    finally
                    {
                        if (pr)
                            Progress.Close();
                    }
                }
            }
        }

        public async Task ShowCommonCurves()
        {
            // The edited common curves replace the current ones and are saved to their file. The
            // current planshet is then set again so they are reapplied.
            CommonCurves curves = await GlobalUI.UI.EditObjectProps(CommonCurvesExtentions.Current,
                StringExtentions.Loc("Common Curves and Channels", "Общие кривые и каналы"));
            if (curves != null)
            {
                CommonCurvesExtentions.Current = curves;
                CommonCurvesExtentions.Current.Save(CommonCurvesExtentions.FileName);
                await this.Registration.SetPlanshet(this.Registration.Planshet);
            }
        }

        public async void ShowAcousticParams()
        {
            // async void. On a non-null result the acoustic window's base is updated, if that
            // window exists, and the planshet is saved.
            CalcAcWinsParams s = await GlobalUI.UI.EditObjectProps(this.Registration.Planshet.AcWinsParams,
                StringExtentions.Loc("Acoustic params", "Параметры акустики"));
            if (s != null)
            {
                this.Registration.Planshet.AcWinsParams = s;
                if (AcousticViewForm != null)
                {
                    AcousticViewForm.Model.Base = (decimal) this.Registration.Planshet.AcWinsParams.Base;
                }

                this.Registration.Planshet.Save();
            }
        }

        /// <summary>
        /// Two-language shorthand over StringExtentions.Loc.
        /// </summary>
        public static string Loc(string eng, string rus) => StringExtentions.Loc(eng, rus);

        /// <summary>
        /// Shared instance, created during static initialization of the type.
        /// </summary>
        public static MainWindowHelper Instaince { get; } = new MainWindowHelper();

        private BrineNor.BigDepthWindow BigDepthWindow;
        private bool _LockDepth;

        private BrineNor.StatisticWindow StatisticForm = null;

        /// <summary>
        /// Runs once per process before the type is first used. It sets PrevImmTime to now and
        /// starts the 40 ms imitation timer, so the timer runs from the first access to
        /// MainWindowHelper.
        /// </summary>
        static MainWindowHelper()
        {
            PrevImmTime = DateTime.Now;
            _Scales = null;
            ImmDepthTimer = GlobalUI.UI.CreateTimer(40);
            ImmDepthTimer.Tick += DepthImmTimer_Tick;
            ImmDepthTimer.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static void DepthImmTimer_Tick(object sender, EventArgs e)
        {
            // Elapsed milliseconds since the previous tick. Below 1 ms the tick is ignored, though
            // PrevImmTime has already moved. A configured speed of zero disables imitation
            // altogether.
            double pst = (DateTime.Now - PrevImmTime).TotalMilliseconds;
            PrevImmTime = DateTime.Now;
            if (pst < 1) return;
            
            if(Reg3Config.Instance.ImDepthSpeed == Decimal.Zero) return;

            // stepCm = 100 × speed ÷ (the number of pst-long intervals in 3600 s). With speed 360
            // and pst 40: 1000/40 × 3600 = 90000, so stepCm = 36000/90000 = 0.4. Up adds it and
            // sets a positive ImmSpeed, Down subtracts it with a negative speed, Stop only zeroes
            // the speed, and Off changes nothing.
            decimal stepCm = 100m * Reg3Config.Instance.ImDepthSpeed / (decimal)(1000.0/pst *3600.0);
            switch (Registration3.Registration.Instance.DepthImitation)
            {
                case DepthImitationMode.Off:
                    return;
                case DepthImitationMode.Up:
                    Registration3.Registration.Instance.ImmDepth += stepCm;
                    Registration3.Registration.Instance.ImmSpeed = Reg3Config.Instance.ImDepthSpeed;
                    break;
                case DepthImitationMode.Down:
                    Registration3.Registration.Instance.ImmDepth -= stepCm;
                    Registration3.Registration.Instance.ImmSpeed = -Reg3Config.Instance.ImDepthSpeed;
                    break;
                case DepthImitationMode.Stop:
                    Registration3.Registration.Instance.ImmSpeed = 0;
                    break;
            }
        }

        public bool IsRegTypeSupported(RegistratorType t)
        {
            // Registrator types Horiz, SimKNA, GDK and GIS are left out of the menu.
            List<RegistratorType> unsupported = new List<RegistratorType>()
            {
                RegistratorType.Horiz,
                RegistratorType.SimKNA,
                RegistratorType.GDK
                ,RegistratorType.GIS
            };
            return !unsupported.Contains(t);
        }

        /// <summary>
        /// Static cache, built on the first read of RegTypes from all enum values that pass
        /// IsRegTypeSupported.
        /// </summary>
        static List<RegTypeMenuItemModel> _RegTypes = null;

        public List<RegTypeMenuItemModel> RegTypes
        {
            get
            {
                if (_RegTypes == null)
                {
                    _RegTypes
                        = Enum.GetValues(typeof(RegistratorType)).Cast<RegistratorType>()
                            .Where(r => IsRegTypeSupported(r)).Select(r => new RegTypeMenuItemModel() { RegType = r }).ToList();
                }

                return _RegTypes;
            }
        }

        public RegTypeMenuItemModel SelectedRegType
        {
            // Null when the configured type is not among the supported ones. The setter stores and
            // saves the type, lets every menu item refresh its checked state, and raises
            // PropertyChanged.
            get => RegTypes.FirstOrDefault(r => r.RegType == Reg3Config.Instance.RegType);
            set
            {
                Reg3Config.Instance.RegType = value.RegType;
                Reg3Config.Save();
                foreach (RegTypeMenuItemModel r in RegTypes)
                {
                    r.NotifySelectedChanged();
                }

                OnPropertyChanged(nameof(SelectedRegType));
            }
        }
        
        static List<ScaleItemMenuItemModel> _Scales = null;
        public List<ScaleItemMenuItemModel> Scales
        {
            get
            {
                if (_Scales == null)
                {
                    // Fixed list of eight scales, built once and cached statically.
                    _Scales = new List<ScaleItemMenuItemModel>()
                    {
                        new ScaleItemMenuItemModel(10),
                        new ScaleItemMenuItemModel(20),
                        new ScaleItemMenuItemModel(50),
                        new ScaleItemMenuItemModel(100),
                        new ScaleItemMenuItemModel(200),
                        new ScaleItemMenuItemModel(500),
                        new ScaleItemMenuItemModel(1000),
                        new ScaleItemMenuItemModel(2000)
                    };
                }

                return _Scales;
            }
        }

        public ScaleItemMenuItemModel Scale
        {
            get
            {
                // A configured scale that is not in the list falls back to index 4, the 200 entry.
                // The setter saves the scale, refreshes all items, applies it to the main window
                // and raises PropertyChanged.
                ScaleItemMenuItemModel s0 = Scales.FirstOrDefault(s => s.Scale == Reg3Config.Instance.Scale);
                if (s0 == null)
                    s0 = Scales[4];
                return s0;
            }

            set
            {
                Reg3Config.Instance.Scale = value.Scale;
                Reg3Config.Save();
                foreach (ScaleItemMenuItemModel r in Scales)
                {
                    r.NotifySelectedChanged();
                }
                MainRegWindow.SetScale(value.Scale);
                OnPropertyChanged(nameof(Scale));
            }
        }


        public void EnableMenues()
        {
            // Pushes the recording and registering state to the acoustic window when it is loaded.
            if (AcousticViewForm != null && AcousticViewForm.IsLoaded)
            {
                AcousticViewForm.SetRecordingStatus(this.Registration.Recording);
                AcousticViewForm.SetRegistringStatus(this.Registration.Registring);
            }
        }

        public void OnCursorSet(object sender, Brideno.Registration.SetCursorEventArgs e)
        {
            // Cursor moves redraw the acoustic waves at the cursor depth while the acoustic window
            // is loaded.
            if (AcousticViewForm != null && AcousticViewForm.IsLoaded)
                AcousticViewForm.DrawWaves(e.Depth, this.Registration.Session);
        }

        public BrineNor.MainReg3Window MainRegWindow { get; set; }

        public void Init1()
        {
            // Raises the process priority, writes the exe path to the registry, and creates the
            // data folders. Both depth-based and timer-based calculated data are then routed to
            // the cloud client.
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
            Utils.SetExePathToRegistry();
            RegPaths.CreateRegistrationPaths();

            this.Registration.NewDataAtDepth += CloudClient.Instance.OnData;
            this.Registration.DataCalcByTimer += CloudClient.Instance.OnData;
        }

        public async Task OnClosing()
        {
            await Progress.ShowAsync(Loc("Stopping", "Остановка программы"), true,
                false);
            try
            {
                // Closes the recorder first, then clears backup intervals and stops the mobile
                // server; failures closing Talrezo are ignored so shutdown continues.
                if (Registrator.CurrentConnected)
                {
                    await Registrator.Current.Close(null);
                }

                Utils.ClearBackUpIntervals();
                MobileAppServer.Stop();
                try
                {
                    if (Brideno.Registrators.Talrezo.TalrezoConnected)
                    {
                        Brideno.Registrators.Talrezo.CurrentTalrezo.Close();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // The progress is closed even when closing the recorder throws.
                Progress.Close();
            }
        }


        public async Task ShowCommonSettings()
        {
            // The step is remembered before a clone of the config is edited, and NewConfig
            // installs the clone on OK.
            int step = Reg3Config.Instance.Step;

            Reg3Config cfg = Reg3Config.Instance.CloneXml<Reg3Config>();
            BrineNor.Reg3ConfigWindow wnd =
                new BrineNor.Reg3ConfigWindow(cfg) {Title = Loc("Global settings", "Общие параметры")};
            if (wnd.ShowDialogGetOwner() == true)
            {
                Reg3Config.NewConfig(cfg);
                if (Reg3Config.Instance.Step != step)
                {
                    string msg = StringExtentions.Loc(
                        "To change step the registred data must be cleared. Resume?",
                        "Для изменение шага квантования требуется очистить данные.\r\nПродолжить?");
                    // With recorded data the user is asked, and answering no restores the old step
                    // and keeps the data. With an empty session, or after yes, the data is cleared
                    // and the new step goes to the session and, if connected, to the registrator's
                    // RecordStepCm. Example: changing step 10 to 5 with data and answering no sets
                    // Step back to 10.
                    bool doUndoStep = this.Registration.Session.Count > 0;
                    if (doUndoStep) doUndoStep =
                        !await GlobalUI.UI.ShowQuestionMessageBoxAsync(msg, RegPaths.Reg3VerTitle);
                    if (doUndoStep)
                    {
                        Reg3Config.Instance.Step = step;
                    }
                    else
                    {
                        this.Registration.ClearData();
                        this.Registration.Session.Step = Reg3Config.Instance.Step;
                        if (Registrator.CurrentConnected)
                        {
                            Registrator.Current.RecordStepCm = this.Registration.Session.Step;
                        }

                        MainRegWindow.MainPanelRender();
                    }
                }

                if (Registrator.CurrentConnected)
                {
                    // SkIn1M is set only when connected, while MMCorrectionEnabled is set whenever
                    // a registrator object exists.
                    Registrator.Current.SetSkIn1M(Reg3Config.Instance.SkIn1Unit, false);
                }

                if (Registrator.Current != null)
                {
                    Registrator.Current.MMCorrectionEnabled = Reg3Config.Instance.MMDepthCorrect;
                }

                Reg3Config.Save();

                MainRegWindow.SetMainPanelParams(Reg3Config.Instance.ResolutionScaled,
                    Reg3Config.Instance.ColorSettings, Reg3Config.Instance.Scrollig
                );
                MainRegWindow.MainPanelRender();
                MainRegWindow.MainPanelTablePaneRender();
                // Assigning through the Scale and SelectedRegType setters applies the new values
                // to the menus and the window, saving the config again.
                Scale = Scales.FirstOrDefault(s => s.Scale == Reg3Config.Instance.Scale);
                SelectedRegType = RegTypes.FirstOrDefault(r => r.RegType == Reg3Config.Instance.RegType);
            }
        }

        public async Task ShowPriborConfig()
        {
            // A clone is edited, and only on OK is it applied and then saved.
            PriborConfig cfg = this.Registration.PriborCfg.GetClone();
            BrineNor.PriborConfigEditWindow wnd =
                new BrineNor.PriborConfigEditWindow(cfg) {Title = cfg.Name};
            if (wnd.ShowDialogGetOwner() == true)
            {
                await this.Registration.SetPriborConfig(cfg);
                this.Registration.PriborCfg.Save();
            }
        }

        /// <summary>
        /// Each big-depth call does nothing when the window was never created.
        /// </summary>
        public async Task FlashDepth()
        {
            if (BigDepthWindow != null)
            {
                await BigDepthWindow.FlashDepth();
            }
        }

        public void SetBigDepthRecInterval(decimal d)
        {
            if (BigDepthWindow != null)
            {
                BigDepthWindow.SetRecInterval(d);
            }
        }

        public void UpdateBigDepth()
        {
            if(BigDepthWindow !=null && BigDepthWindow.IsLoaded)
            {
                BigDepthWindow.UpDateControls();
            }
        }

        public void ShowBigDepth()
        {
            // Any loaded big depth window is closed and a new one is always created. It is
            // subscribed to raw data and to both depth-based and timer-based calculated curves.
            if (BigDepthWindow != null && BigDepthWindow.IsLoaded)
            {
                BigDepthWindow.Close();
            }

            BigDepthWindow = new BrineNor.BigDepthWindow(this.Registration);
            this.Registration.RawDataReceived += BigDepthWindow.OnData;
            this.Registration.NewDataAtDepth += BigDepthWindow.CurvesByDepthCalculated;
            this.Registration.DataCalcByTimer += BigDepthWindow.CurvesByDepthCalculated;
            BigDepthWindow.Show();
        }

        public bool LockDepth
        {
            get { return _LockDepth; }
            set
            {
                // The stored value always changes, but the scroll bar is updated only while
                // registering; PropertyChanged is raised in both cases.
                _LockDepth = value;
                if (this.Registration.Registring)
                {
                    MainRegWindow.MainReg3Panel.SetDepthScrollBarEnabled(!this._LockDepth);
                }

                OnPropertyChanged(nameof(LockDepth));
            }
        }

        public List<TextMessageEventArgs> NotifyMessages { get; set; } = new List<TextMessageEventArgs>();


        public void OpenViewMessages()
        {
            (new BrineNor.NotifyMessagesListWindow(NotifyMessages)).ShowDialogGetOwner();
        }

        public void OpenErrorsView()
        {
            // One row per curve: "OK" when it has no errors, otherwise every error followed by a
            // blank line. A last row lists the macro errors from the pribor config.
            List<CurveErrorItem> items = new List<CurveErrorItem>();
            foreach (Curve item in this.Registration.Planshet.Curves)
            {
                CurveErrorItem i = new CurveErrorItem();
                i.Name = item.Name;
                if (item.Errors.Count == 0)
                {
                    i.Description = "OK";
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string err in item.Errors)
                    {
                        sb.AppendLine(err);
                        sb.AppendLine();
                    }

                    i.Description = sb.ToString();
                }

                items.Add(i);
            }

            items.Add(new CurveErrorItem()
            {
                Name = StringExtentions.Loc("Macro", "Макросы"),
                Description = this.Registration.PriborCfg.GetMacroErrors()
            });

            BrineNor.CalcErrorsWindow wnd = new BrineNor.CalcErrorsWindow(items);
            wnd.Show();
        }

        public void OpenStatisticWindow()
        {
            // The cursor is synced both ways. Panel cursor moves reach the statistic window, the
            // handler is detached when the window closes, and the window's SetCursor moves the
            // panel cursor.
            if (StatisticForm == null || !StatisticForm.IsLoaded)
            {
                StatisticForm = new BrineNor.StatisticWindow(this.Registration.Planshet, this.Registration.Session);
                MainRegWindow.MainReg3Panel.CursorWasSet += StatisticForm.OnCursor;
                StatisticForm.Closed += (s, e) => MainRegWindow.MainReg3Panel.CursorWasSet -= StatisticForm.OnCursor;
                StatisticForm.SetCursor += (s, e) => { MainRegWindow.MainReg3Panel.SetCursor(e.Depth); };
                StatisticForm.Show();
            }
            else
            {
                StatisticForm.Activate();
            }
        }

        public string CurrentClbProfile
        {
            get
            {
                // The first line curve whose CalibrationFile has a matching "<name>.calibration"
                // in CalibrationsPath. Null when there is none, so HasCurrentClbProfile is false
                // and the profile name is empty.
                return this.Registration.Planshet.LineCurves.Select(lc => lc.CalibrationFile)
                    .FirstOrDefault(c => File.Exists(RegPaths.CalibrationsPath + c + ".calibration"));
            }
        }

        public string CurrentClbProfileName
        {
            get
            {
                if (!HasCurrentClbProfile) return "";
                return Path.GetFileNameWithoutExtension(CurrentClbProfile);
            }
        }

        public bool HasCurrentClbProfile => CurrentClbProfile != null;

        public async Task CreateCalbration()
        {
            // The default name is the planshet name, and an existing profile is replaced only
            // after confirmation. A new empty Calibration is saved to the file, overwriting it,
            // and opened in a window fed with raw data.
            string message = StringExtentions.Loc("Enter profile name", "Укажите название профиля", "Profilin adını qeyd edin");
            BrineNor.GetStringWindow wnd =
                new BrineNor.GetStringWindow(this.Registration.Planshet.Name)
                {
                    Title = message
                };
            if (wnd.ShowDialogGetOwner() == true)
            {
                string name = wnd.SelectedString;
                string file = RegPaths.CalibrationsPath + name + ".calibration";
                if (File.Exists(file))
                {
                    message = $"Профиль {name} уже существует.\r\nЗаменить?\r\nСуществующий профиль будет удален.";
                    message = Loc($"Profile {name} already exists.\r\nReplace it?\r\nThe existing profile will be deleted.",
                        message);
                    if (! await GlobalUI.UI.ShowQuestionMessageBoxAsync(message, Loc("Creating a calibration profile", "Создание профиля калибровки"),
                        true))
                    {
                        return;
                    }
                }

                Calibration c = new Calibration() {FileName = file};
                c.Save();
                this.OpenCalibration(c);
            }
        }

        public void OpenCalibration(Calibration clb)
        {
            BrineNor.CalibrationProfileWindow wnd =
                new BrineNor.CalibrationProfileWindow(clb, this.Registration.Planshet, this.Registration.PriborCfg);
            this.Registration.RawDataReceived += wnd.OnRawData;
            wnd.Show();
        }

        public void OpenCalibration()
        {
            Calibration clb = new Calibration();
            // OpenAs returns null when nothing was opened, and then no window appears.
            clb = UIUtils.OpenAs<Calibration>(clb);
            if (clb != null)
            {
                this.OpenCalibration(clb);
            }
        }

        public void OpenCalcMetrologyConsts()
        {
            BrineNor.MetrConstCalcWindow wnd =
                new BrineNor.MetrConstCalcWindow() {Planshet = this.Registration.Planshet};
            wnd.Show();
        }

        private BrineNor.PressureClbWindow PressureClbWindow;

        public BrineNor.PressureClbWindow OpenClbPressureWindow()
        {
            // Returns the window only when it was newly created and shown. An open window is
            // brought to the front by setting Topmost on and off, and null is returned.
            if (PressureClbWindow == null || PressureClbWindow.IsClosed)
            {
                PressureClbWindow = new BrineNor.PressureClbWindow(this.Registration.Planshet);
                this.Registration.RawDataReceived += PressureClbWindow.Registration_RawDataReceived;
                this.Registration.NewDataAtDepth += PressureClbWindow.Registration_NewDataAtDepth;
                this.Registration.DataCalcByTimer += PressureClbWindow.Registration_DataCalcByTimer;
                PressureClbWindow.Show();
                return PressureClbWindow;
            }
            else
            {
                PressureClbWindow.Topmost = true;
                PressureClbWindow.Topmost = false;
            }

            return null;
        }
        private BrineNor.SpectrsWindow SpectrsForm;
        public void ShowSpectrsWindow()
        {
            Planshet plt = this.Registration.Planshet;

            // Any existing spectrum window is closed with RealClose first, and a new one is made
            // only when at least one spectrum is visible.
            if (SpectrsForm != null)
            {
                SpectrsForm.RealClose();
            }

            if (plt.Spectrs.Where(s => s.Visible).Count() > 0)
            {
                SpectrsForm = new BrineNor.SpectrsWindow(plt);
                this.Registration.RawDataReceived += SpectrsForm.OnDataReceive;
                SpectrsForm.SetPluginControl(this.Registration.Plugins);
                SpectrsForm.Show();
            }
        }

        public void CloseSpectrsWindow()
        {
            if (SpectrsForm != null)
            {
                SpectrsForm.RealClose();
            }
        }
        private BrineNor.AcousticWindow AcousticViewForm;

        public void CreateAcousticWindow(bool show)
        {
            // A loaded window is shown, and restored from minimized, only when show is true.
            // Otherwise one is created only when the planshet has acoustics; its commands go to
            // the registrator when connected, and its save requests save the planshet. Either way,
            // waves are drawn for the record at the cursor when there is one.
            if (AcousticViewForm != null && AcousticViewForm.IsLoaded)
            {
                if (show)
                {
                    if (AcousticViewForm.WindowState == System.Windows.WindowState.Minimized)
                        AcousticViewForm.WindowState = System.Windows.WindowState.Normal;

                    AcousticViewForm.Show();
                    AcousticViewForm.Activate();
                }
            }
            else
            {
                if (this.Registration.Planshet.Acoustics.Count > 0)
                {
                    AcousticViewForm = new BrineNor.AcousticWindow(this.Registration.Planshet, this.Registration.Plugins);
                    this.Registration.RawDataReceived += AcousticViewForm.OnRawDataReceived;
                    AcousticViewForm.RegCommandSent += (s, e) =>
                    {
                        if (Registrator.CurrentConnected)
                        {
                            Registrator.Current.PerformComand(e.Command, null);
                        }
                    };
                    AcousticViewForm.NeedSavePlanshet += (s, e) => { this.Registration.Planshet.Save(); };
                    if (show)
                        AcousticViewForm.Show();
                }
            }

            if (MainRegWindow.MainReg3Panel.CursorPosition != null)
            {
                OneStepRecord record = this.Registration.Session.GetData(MainRegWindow.MainReg3Panel.CursorPosition.Depth);
                if (record != null)
                {
                    if (AcousticViewForm != null)
                    {
                        AcousticViewForm.DrawWaves(record);
                    }
                }
            }
        }

        public void CloseAcousticWindow()
        {
            if (AcousticViewForm != null && AcousticViewForm.IsLoaded)
            {
                AcousticViewForm.RealClose();
            }
        }

        /// <summary>
        /// The user32 PrintWindow function draws a window into the given device context; flags 0
        /// render the whole window.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool PrintWindow(IntPtr hwnd, IntPtr hdcBlt, int nFlags);

        public void MoveCursorOneStep(bool up)
        {
            var panel = MainRegWindow.MainReg3Panel;
            // Up moves by minus one session step: with Step 10 and the cursor at 1500, up gives
            // 1490 and down gives 1510. Without a cursor there is no move.
            int dst = up ? -this.Registration.Session.Step : this.Registration.Session.Step;
            if (panel.CursorPosition != null)
            {
                panel.SetCursor(panel.CursorPosition.Depth + dst);
            }
        }

        public void RemoveCursor()
        {
            var panel = MainRegWindow.MainReg3Panel;
            if (panel.CursorPosition != null)
            {
                panel.RemoveCursor();
            }
        }

        public Bitmap CaptureWindow(Window window)
        {
            // The bitmap is sized from the window's Width and Height truncated to int. PrintWindow
            // draws into the bitmap's HDC, which is released before the Graphics object is
            // disposed.
            var handle = new WindowInteropHelper(window).Handle;
            var rect = new Rect(window.Left, window.Top, window.Width, window.Height);
            var bitmap = new Bitmap((int) rect.Width, (int) rect.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var hdcBitmap = graphics.GetHdc();
                PrintWindow(handle, hdcBitmap, 0);
                graphics.ReleaseHdc(hdcBitmap);
            }

            return bitmap;
        }

        public unsafe int[,] GetPixelData(Bitmap bmp)
        {
            var width = bmp.Width;
            var height = bmp.Height;
            var pixelData = new int[width, height];
            // Each pixel is read as one 32-bit int at offset x + y × width from Scan0, so with
            // width 100 the pixel (3, 2) is element 203. The result is indexed [x, y], and the
            // bits are unlocked afterwards.
            var bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly,
                bmp.PixelFormat);
            var ptr = (int*) bitmapData.Scan0.ToPointer();
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    pixelData[x, y] = ptr[x + (y * width)];
                }
            }

            bmp.UnlockBits(bitmapData);
            return pixelData;
        }

        public void CloudIntervalsUpload()=> new BrineNor.CloudIntervalsUploadWindow().ShowDialogGetOwner();
    }
}
