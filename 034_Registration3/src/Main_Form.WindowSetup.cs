/*
 * Sets up the main registration window when it starts. InitializeWindow prepares the registration
 * paths and reloads the config. It then sets up, in a fixed order, the graph, menus, status
 * labels, event subscriptions, saved UI state and the background worker, and starts the cloud
 * client host last. PopulateResolutions, ApplyRulerSettings and UpdateStatusText each copy one
 * group of stored settings into controls. SyncPlanshetFile either adopts an opened planshet or
 * creates, saves and selects a default one, and in both cases records its file name in the config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;

using Brideno;
using Brideno.Registration;
using Brideno.GeoCloudClient;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Any exception is shown in a message box and then rethrown, so a failed setup still
        /// reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeWindow()
        {
            try
            {
                SaveExePathToRegistry();
                CreateRegistrationPaths();

                // The reload has to come before every Reg3Config.Instance and GetConfigInstance
                // read below, so those reads see current values.
                Reg3Config.Reload();

                configMenuItem2.Visible = GetUseGeoCloud(Reg3Config.Instance);

                ForwardToVulcanRegistrator(null, null, LookupString(5468));
                V6Registrator.M1(22, LookupString(5468), 200);
                ForwardToV3x64(LookupString(5482), LookupString(5492), LookupString(5502));
                ForwardToV3x64(LookupString(5482), LookupString(5492), 2018);

                ApplyScaleFactor(Handle);
                // The width is multiplied by the UI scale factor and truncated to an int, e.g. 120
                // at a factor of 1.5 becomes 180.
                channelCombo.Width = (int)(channelCombo.Width * GetUiScaleFactor());

                SetGraphUnitConvert(graphPane, new UnitConvert(GetScale(Reg3Config.Instance), GetResolutionScaled(GetConfigInstance())));
                SetGraphColorSettings(graphPane, GetColorSettings(GetConfigInstance()));
                SetGraphScrolling(graphPane, GetScrolling(GetConfigInstance()));

                UpdateStatusText();
                statusLabel2.Text = (string)GetIdleState();

                RebuildRecentMenu();
                BuildRegistratorMenu();

                // From here on, every change of scale or resolution runs OnScaleResolutionChanged again.
                Reg3Config.ScaleResolutionChanged += new EventHandler<EventArgs>(OnScaleResolutionChanged);
                // Data arriving at a depth and data calculated by the timer both go to the same
                // cloud client handler.
                Registration.NewDataAtDepth += new EventHandler<NewDataAtDepthEventArgs>(CloudClient.Instance.OnData);
                Registration.DataCalcByTimer += new EventHandler<NewDataAtDepthEventArgs>(CloudClient.Instance.OnData);
                SetCloudClientMainForm(CloudClient.Instance, this);

                ApplyRulerSettings();

                if (GetRememberWindowState(GetConfigInstance()))
                {
                    // If no state is stored, state is null and the window keeps its current state.
                    FormWindowState? state = (FormWindowState?)UserSettings.Get(Name + LookupString(5508));
                    if (state.HasValue)
                        WindowState = state.Value;
                }

                chartState = new ChartState(ShowServerMessage);
                ApplyCustomReg3Settings();
                // The worker is started only after chartState exists and the custom settings have
                // been applied.
                StartBackgroundWork(dataWorker);

                PopulateResolutions(Reg3Config.Instance.Resolution);

                // This inner catch only shows the message, so a failure to start the cloud host
                // does not end the setup, unlike the outer catch.
                try
                {
                    if (GetUseGeoCloud(Reg3Config.Instance))
                        StartGeoClientHost();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Items are matched by their text, so a resolution of 10 selects an item whose ToString is
        /// "10". Clearing the selection first lets the null check below detect that nothing
        /// matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void PopulateResolutions(int resolution)
        {
            intervalComboBox.SelectedItem = null;
            IEnumerator en = intervalComboBox.Items.GetEnumerator();
            try
            {
                while (en.MoveNext())
                {
                    object item = en.Current;
                    if (item.ToString() == resolution.ToString())
                    {
                        intervalComboBox.SelectedItem = item;
                        break;
                    }
                }
            }
            finally
            {
                // The enumerator is disposed if it supports that, the same way foreach does.
                IDisposable disposable = en as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            if (intervalComboBox.SelectedItem == null)
            {
                // An unknown resolution is added as an int and selected, so the list grows by one
                // item for each new value.
                intervalComboBox.Items.Add(resolution);
                intervalComboBox.SelectedItem = resolution;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyRulerSettings()
        {
            // Each setting is applied only when it is stored. A missing key leaves the menu check
            // and the pane as they are, and the chained assignment gives both the same value.
            bool? th = (bool?)Brideno.UserSettings.Get("RulerH");
            if (th != null) depthScrollMenuItem.Checked = graphPane.HRulerVisible = th.Value;
            bool? tv = (bool?)Brideno.UserSettings.Get("RulerV");
            if (tv != null) rulerMenuItem.Checked = graphPane.VRulerVisible = tv.Value;

            bool? vertlast = (bool?)Brideno.UserSettings.Get("VertToLastRegData");
            if (vertlast != null)
            {
                SetGraphTableVisible(graphPane, vertlast.Value);
                gridMenuItem.Checked = vertlast.Value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SyncPlanshetFile()
        {
            Planshet planshet = new Planshet();
            Planshet opened = (Planshet)OpenPlanshet(planshet, null);
            if (opened != null)
            {
                SetPlanshet2(opened);
                SetLastPlanshet(GetConfigInstance(), GetXmlFileName(opened));
                return;
            }
            // The default planshet gets a road distance of 10 before it is saved.
            AddRoadDistance(planshet.Roads, 10m);
            string folder = RegPaths.PlanshPath + LookupString(5642);
            // The folder is created if it is missing, so the Save below has a directory to write
            // into.
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            PriborConfig pribor = new PriborConfig();
            string priborName = (string)LookupString(5652);
            SetPriborName(planshet, priborName);
            planshet.Save(folder + LookupString(5670));
            SaveSerializedObject(pribor, LookupString(5718) + priborName + LookupString(5730));
            SetPlanshet2(planshet);
            SetLastPlanshet(GetConfigInstance(), GetXmlFileName(planshet));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateStatusText()
        {
            // The step is divided by 100, e.g. a step of 250 gives 2.5, which is shown after the
            // localized text as "2.5%".
            decimal percent = GetConfigStep(GetConfigInstance()) / 100m;
            percentLabel.Text = String.Concat(LocalizeText2(LookupString(5612), LookupString(5626), null), percent.ToString(), "%");
        }
    }
}
