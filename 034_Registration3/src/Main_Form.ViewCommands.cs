/*
 * Event handlers behind the main registration window's menus, toolbar buttons and combo boxes.
 * They redraw the graph pane, open a depth window that is fed by registration events, show a
 * statistics dialog tied to the graph cursor, change scale and interval settings and save them to
 * the config, send oscillograph and device-control commands to plugins or the current registrator,
 * switch the depth imitation mode, and remove a road. The handlers share the graph pane, the depth
 * window field and the current depth imitation mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        void RenderGraph(object sender, EventArgs e)
        {
            graphPane.Render();
        }

        void OnIdle(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when no depth window exists or it has been disposed, so it can be called at
        /// any time.
        /// </summary>
        public void UpdateBigDepth()
        {
            if (bigDepth == null)
                return;
            if (bigDepth.IsDisposed)
                return;
            RefreshBigDepthControls(bigDepth);
        }

        /// <summary>
        /// Any still-open depth window is closed first, so at most one stays live. The new window
        /// then receives raw data and depth curves, and the depth-calculated and timer events both
        /// go to the same handler.
        /// </summary>
        private void SubscribeBigDepth(object sender, EventArgs e)
        {
            if (bigDepth != null && !IsControlDisposed(bigDepth))
                CloseMainForm(bigDepth);
            bigDepth = new BigDepth();
            Registration.RawDataReceived += bigDepth.OnData;
            Registration.NewDataAtDepth += bigDepth.CurvesByDepthCalculated;
            Registration.DataCalcByTimer += bigDepth.CurvesByDepthCalculated;
            OpenBigDepthWindow(bigDepth);
        }

        void OnActorPowerClick(object sender, EventArgs e)
        {
            ApplyActorPower();
        }

        /// <summary>
        /// If the device config reports actor power, the actor dialog opens with the configured
        /// frequency and nothing else happens. Otherwise, and only when a registrator is current,
        /// the voltage is set with a null argument.
        /// </summary>
        private void ApplyActorPower()
        {
            if (((PriborConfig)GetPriborConfig()).IsActorPower())
            {
                ShowAktorGekatDialog(AktorGekatMode.Aktor, ((PriborConfig)GetPriborConfig()).GetActorFreq());
                return;
            }
            if (Registrator.Current != null)
                ((Registrator)Registrator.Current).VoltageSet(null);
        }

        /// <summary>
        /// The dialog is shown without blocking. Its cursor subscription is removed when it closes,
        /// so the graph pane stops calling into a closed dialog, and cursor picks made in the
        /// dialog move the main graph cursor through OnCursorSet.
        /// </summary>
        private void ShowStatistics(object sender, EventArgs e)
        {
            StatisticForm dlg = new StatisticForm(Registration.Planshet, Registration.Session);
            graphPane.CursorWasSet += dlg.OnCursor;
            dlg.FormClosed += (s, a) => graphPane.CursorWasSet -= dlg.OnCursor;
            dlg.SetCursor += OnCursorSet;
            dlg.Show();

        }

        /// <summary>
        /// The depth scroll bar is touched only while registering, and is enabled only when auto
        /// scale is off. Depth locking and the active item always follow the auto scale check.
        /// </summary>
        void RefreshActiveState(object sender, EventArgs e)
        {
            if (Registration.Registring)
                SetControlEnabled(GetDepthScrollBar(graphPane), !IsMenuItemChecked(AutoScaleMenu));
            SetDepthLocked(graphPane, IsMenuItemChecked(AutoScaleMenu));
            activeMenuItem.Checked = IsMenuItemChecked(AutoScaleMenu);
        }

        /// <summary>
        /// Text that is not a number, or that equals the current resolution, returns without saving
        /// or redrawing. For example, "10" when the resolution is already 10 changes nothing.
        /// </summary>
        void ApplyInterval(object sender, EventArgs e)
        {
            int interval;
            if (!int.TryParse(intervalComboBox.Text, out interval))
                return;
            if (interval == GetConfigResolution(GetConfigInstance()))
                return;
            SetResolution(Reg3Config.Instance, interval);
            SaveReg3Config();
            RenderTablePane(GetTablePane(graphPane), true);
        }

        /// <summary>
        /// The grid item's state is applied to the table, mirrored to the second check item and
        /// stored in user settings.
        /// </summary>
        private void SyncGridOptions(object sender, EventArgs e)
        {
            SetGraphTableVisible(graphPane, gridMenuItem.Checked);
            gridCheckMenuItem.Checked = gridMenuItem.Checked;
            SaveUserSetting(Resources2.Strings.FqYXV7RdmY(5584), IsTableVisible(graphPane));
        }

        private void OnCursorSet(object sender, SetCursorEventArgs e)
        {
            SetGraphicsCursor(GetMainGraph(graphPane), e.Depth);
        }

        /// <summary>
        /// The centre depth is taken before the scale changes so the view can jump back to it. For
        /// example, Up 1000 and Down 1400 give 1000 + 400/2 = 1200. The new scale is parsed from
        /// the selected item's text after its first three characters, and the combo stays disabled
        /// until redraw and focus are done.
        /// </summary>
        void RestoreDepthPosition(object s, EventArgs e)
        {
            channelCombo.Enabled = false;
            Brideno.Registration.DepthDiapason dd = graphPane.DepthDiapason;
            int centerDepth = (int)(GetDepthDiapasonUp(dd) + (GetDepthDiapasonDown(dd) - dd.Up) / 2L);
            string glubstr = GetComboSelectedItem(channelCombo).ToString();
            SetScale(GetConfigInstance(), ParseInt(SubstringFrom(glubstr, 3)));
            SaveReg3Config();
            SyncChannelMenu();
            graphPane.JumpToDepth(centerDepth);
            RenderGraphPane(graphPane);
            FocusControl(graphPane);
            SetToolStripItemEnabled(channelCombo, true);
        }

        void ResetVoltage(object s, EventArgs e)
        {
            if (Registrator.Current == null)
                return;

            TestPribor(Registrator.Current, null);
        }

        /// <summary>
        /// When the registrator is set to stop on OSC, registration stops first. The first plugin
        /// that passes HasOscPlugin starts OSC and ends the loop, and the registrator gets the OSC
        /// command only if none does.
        /// </summary>
        void StartPluginsOsc(object s, EventArgs e)
        {
            if (Registrator.Current == null)
                return;

            if (((Registrator)Registrator.Current).StopOnOSC)
                Stop();

            IRegPlugin[] plugarr = Registration.Plugins;
            for (Int32 i = 0; i < plugarr.Length; i++)
            {
                IRegPlugin plug = plugarr[i];
                if (HasOscPlugin(plug))
                {
                    ((IRegPluginBase)plug).StartOSC();
                    return;
                }
            }

            SendOsc(Registrator.Current, null);
        }

        private void OnFormRefresh(object sender, EventArgs e)
        {
            ConnectRegistrator();
        }

        /// <summary>
        /// The registrator gets the command only when connected, but every plugin is run whatever
        /// the connection state.
        /// </summary>
        private void StopPlugins(object sender, EventArgs e)
        {
            if (IsRegistratorConnected())
                SendDeviceControl(Registrator.Current, null);
            Brideno.IRegPlugin[] rpArr = Registration.Plugins;
            for (Int32 i = 0; i < rpArr.Length; i++)
                RunDeviceControlButton(rpArr[i]);
        }

        /// <summary>
        /// Clears every button and item, then checks the pair that matches the mode: Off with
        /// ClearButton, Up with PauseButton, Down with RecordButton, Stop with StopButton.
        /// </summary>
        private void UpdateDepthButtons()
        {
            PauseButton.Checked = false;
            SetToolButtonChecked(RecordButton, false);
            SetToolButtonChecked(StopButton, false);
            ClearButton.Checked = false;
            SetMenuItemChecked(upMenuItem, false);
            SetMenuItemChecked(downMenuItem, false);
            stopMenuItem.Checked = false;
            SetMenuItemChecked(offMenuItem, false);

            switch (depthImitationMode)
            {
                case DepthImitationMode.Off:
                    SetMenuItemChecked(offMenuItem, true);
                    SetToolButtonChecked(ClearButton, true);
                    break;
                case DepthImitationMode.Up:
                    SetMenuItemChecked(upMenuItem, true);
                    SetToolButtonChecked(PauseButton, true);
                    break;
                case DepthImitationMode.Down:
                    SetMenuItemChecked(downMenuItem, true);
                    SetToolButtonChecked(RecordButton, true);
                    break;
                case DepthImitationMode.Stop:
                    SetMenuItemChecked(stopMenuItem, true);
                    SetToolButtonChecked(StopButton, true);
                    break;
            }
        }

        /// <summary>
        /// The item's Tag must be a string naming a DepthImitationMode member. Otherwise the mode
        /// stays unchanged and the buttons are only resynced. The defined-name check keeps
        /// Enum.Parse from throwing.
        /// </summary>
        private void OnDepthModeClicked(object sender, EventArgs e)
        {
            if (!(sender is ToolStripItem))
                return;
            String strdi = (sender as ToolStripItem).Tag as String;
            if (strdi == null)
            {
                UpdateDepthButtons();
                return;
            }
            if (!IsEnumDefined(typeof(DepthImitationMode), strdi))
            {
                UpdateDepthButtons();
                return;
            }
            depthImitationMode = (DepthImitationMode)Enum.Parse(typeof(DepthImitationMode), strdi);

            UpdateDepthButtons();
        }

        /// <summary>
        /// Road numbers are one-based, so road sod sits at index sod-1. Curves on that road or any
        /// higher road move down by one. For example, choosing 2 turns curves on roads 2 and 3 into
        /// 1 and 2 before the road at index 1 is removed.
        /// </summary>
        private void SelectRoadsToOrder(object sender, EventArgs e)
        {
            Planshet pl = Registration.Planshet;
            OneItemSelectDlg dlg = new OneItemSelectDlg((from int i in GetCurveIndices() select (object) i).ToArray());
            SetControlText(dlg, LocalizeText2(LookupString(11500), LookupString(11532), Resources2.Strings.FqYXV7RdmY(11562)));
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            Int32 sod = (Int32)dlg.SelectedItem;
            foreach (var c in pl.Curves)
            {
                if (c.Road >= sod)
                    c.Road -= 1;

            }
            RemoveRoadAt(pl.Roads, sod - 1);
            pl.Roads.OrderRoads();
            RenderGraphPane(graphPane);
            RenderTablePane(GetTablePane(graphPane), true);
        }

        /// <summary>
        /// The samples item is shown only when at least one curve index exists.
        /// </summary>
        void UpdateSamplesMenu(object sender, CancelEventArgs e)
        {
            SetItemVisible(samplesMenuItem, GetCurveIndices().Length != 0);
        }


    }
}
