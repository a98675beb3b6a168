/*
 * Reacts to main-form events and builds the registration side panel. HandlePlanshetConfig stores
 * the device configuration that comes with a tablet config set, applies it and shows a notice.
 * RefreshMenuState puts the form into a non-recording state: it disables commands and then stops
 * the recorder, the plugins and the remoting provider. ResetSidePanel reloads plugins and rebuilds
 * the side panel. BuildSidePanel wraps each plugin, device and system control in its own group
 * box, keyed by the control's tag. The remaining static helpers cast object arguments to concrete
 * types and perform one step each.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Controls.Registration;
using Brideno.Registration;
using Brideno.Controls;
using System.Text.Json;
using System.Xml.Serialization;
using System.Windows.Forms.Integration;
using System.Security;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        #region Methods of 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandlePlanshetConfig(object sender, EventArgs e)
        {
            // Only a tablet config set is handled, and nothing happens when GetReceiveSettings
            // reports failure for the current configuration.
            if (sender is Brideno.PlanshCfgComplect)
            {
                if (!GetReceiveSettings(GetConfigInstance()))
                    return;

                string comName, message;
                Brideno.PlanshCfgComplect pccom = sender as Brideno.PlanshCfgComplect;
                comName = (string)LookupString(44160);
                // The file path joins the config folder, the looked-up name and a looked-up
                // suffix. The same name is then given to the tablet's PriborName, so the saved
                // file and the tablet share it.
                SaveSerializedObject(GetComplectPriborCfg(pccom), string.Concat(GetConfigPath(), comName, (string)LookupString(5730)));
                ((Planshet)GetComplectPlanshet(pccom)).PriborName = comName;
                // The config is made the registration config before the tablet is replaced, and
                // only then is the user notified.
                SetRegistrationPriborCfg(GetComplectPriborCfg(pccom));
                SetPlanshet2(pccom.Planshet);

                // The notice text alternates two looked-up fragments with the tablet's XML object
                // name and the device config's Name.
                message = (string)ConcatFourStrings(LookupString(44176), GetXmlObjectName(GetComplectPlanshet(pccom)), LookupString(44262), ((XmlSerrializedObject)GetComplectPriborCfg(pccom)).Name);

                ShowNotification(LookupString(44288), message, NotifyIconType.Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshMenuState(object sender, EventArgs e)
        {
            // The UI is switched off first: the status text changes and the record, export and
            // oscilloscope commands are disabled. Only after that are the recorder and the
            // connection state handled.
            CloseChannelsView();
            SetToolStripItemText(statusLabel, LocalizeText2(LookupString(44318), LookupString(44348), null));
            SetToolStripItemEnabled(recordToolItem, false);
            SetToolStripItemEnabled(recordMenuItem, false);
            recordButton.Enabled = false;
            // The inner assignment disables exportToolItem and also passes false to exportMenuItem, so
            // both end up disabled.
            SetToolStripItemEnabled(exportMenuItem, exportToolItem.Enabled = false);
            SetToolStripItemEnabled(oscMenuItem, false);
            yEiolBSHcs.Enabled = false;
            StopDataRecord(dataRecorder);
            RefreshConnectionState();

            // The acoustic view is closed only while it exists and is not disposed, so repeated
            // calls skip a form that is already gone.
            if (acousticViewForm != null && !IsControlDisposed(acousticViewForm))
                CloseMainForm(acousticViewForm);

            Stop();

            // Every loaded plugin is told to stop registering after the form's own Stop call.
            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
                StopPluginRegistring(plugins[i]);

            DisableGraphSidePanels(graphPane);
            // The help item is hidden here, and BuildSidePanel shows it again once a side panel is
            // installed.
            SetItemVisible(helpMenuItem, false);
            ResetTablePane(GetTablePane(graphPane));
            SetItemVisible(registratorMenuItem, false);

            // Remote registering is turned off only when the configuration enables remoting and
            // the provider reports that it has started.
            if (IsRemotingStartEnabled(GetConfigInstance()) && Brideno.WcfDataProvider.Startred)
                SetWcfRegistring(false);

            StopToolRuningHours();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetSidePanel()
        {
            // Plugins are reloaded first, so that BuildSidePanel's GetPlugins call sees the fresh
            // set. Existing side panels are disabled before the new ones are built.
            Registration.LoadPlugins();
            DisableGraphSidePanels(graphPane);
            BuildSidePanel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildSidePanel()
        {
            Registrator r;

            FlowLayoutPanel sidePanel;
            Panel pan;

            List<Control> guiControls; //отображаемые контролы
            Dictionary<string, Control> controlsDic;
            bool hasPluginControls;
            // Plugin controls are placed at the front of guiControls, so indexes below pluginCount
            // mark their group boxes.
            int pluginCount;
            List<string> objs;
            Control ctr;
            GroupBox gb;

            //Инициализируем контролы
            r = (Registrator)GetCurrentRegistrator();

            pan = new Panel();
            SetControlAutoSize(pan, true);
            SetPanelAutoSizeMode(pan, AutoSizeMode.GrowAndShrink);
            pan.AutoScroll = true;  //чтобы не вылезало вниз если много компонентов

            guiControls = new List<Control>();
            controlsDic = new Dictionary<string, Control>();
            hasPluginControls = false;
            pluginCount = 0;
            objs = new List<string>();

            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            foreach (IRegPlugin p in plugins)
            {
                ctr = null;
                // A WPF control is preferred. It is hosted in an ElementHost whose tag comes from
                // the WPF element, and the WinForms control is asked for only when no WPF control
                // is returned.
                System.Windows.Controls.UserControl control = p.GetSidePanelControlWpf() as System.Windows.Controls.UserControl;

                if (control != null)
                {
                    System.Windows.Forms.Integration.ElementHost wpfControl = new System.Windows.Forms.Integration.ElementHost();
                    SetControlAutoSize(wpfControl, true);
                    SetControlTag(wpfControl, GetWpfElementTag(control));
                    SetElementHostChild(wpfControl, control);
                    ctr = wpfControl;
                }

                if (ctr == null) //если нет WPF контрола
                    ctr = (Control)GetPluginSidePanelControl(p);

                // A plugin with neither kind of control is skipped and does not count toward
                // pluginCount.
                if (ctr == null)
                    continue;

                // A null tag becomes an empty string, so the ToString calls below work and the tag
                // can serve as a dictionary key.
                if (ctr.Tag == null)
                    SetControlTag(ctr, "");

                // The looked-up suffix is appended repeatedly until the tag is unused among
                // earlier plugin tags. For example, three plugins tagged "A" end up as "A", "A"
                // plus the suffix, and "A" plus the suffix twice. Keys must differ because
                // Dictionary.Add rejects duplicates.
                while (objs.Contains(GetControlTag(ctr).ToString()))
                    ctr.Tag = ConcatStrings(GetControlTag(ctr).ToString(), LookupString(5502));

                objs.Add(GetControlTag(ctr).ToString());
                guiControls.Add(ctr);
                hasPluginControls = true;
                pluginCount++;
            }

            // The voltage control is added only for a VulcanRegistrator, after all plugin
            // controls, with a localized title as its tag.
            if (r is VulcanRegistrator)
            {
                Voltage_ManageControl _v4 = (Voltage_ManageControl)GetVulcanVoltageControl(r as VulcanRegistrator);
                EnableControlAutoSize(_v4);
                guiControls.Add(_v4);
                SetControlTag(_v4, LocalizeText2(LookupString(44390), LookupString(44408), LookupString(44450)));
            }

            // The device control is optional: a null result, or one that is not a Control, adds
            // nothing.
            Control guiElement = GetRegistratorDeviceControl(r.RegistratorUIHelper) as Control;
            if (guiElement != null)
            {
                guiControls.Add(guiElement);
                SetControlTag(guiElement, LocalizeText2(Resources2.Strings.FqYXV7RdmY(44514), Resources2.Strings.FqYXV7RdmY(44546), LookupString(44588)));
            }

            // The system control is always added, so the list has at least one entry when the
            // placement loop runs.
            var sysControl = new Brideno.Controls.Registration.SidePanelKBControl(Brideno.Registrator.Current);
            guiControls.Add(sysControl);
            SetControlTag(sysControl, LocalizeText2(LookupString(44636), LookupString(44666), LookupString(44688)));

            sidePanel = new FlowLayoutPanel();
            SetFlowDirection(sidePanel, FlowDirection.TopDown);
            sidePanel.AutoSize = true;
            sidePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The flow panel sits inside the scrolling Panel, and that outer Panel is what the
            // graph pane receives.
            AddToControls(GetChildControls(pan), sidePanel);

            //--Размещаем панельки
            for (int j = 0; j < GetControlListCount(guiControls); j++)
            {
                gb = new GroupBox();
                gb.AutoSize = true;
                SetControlDock(gb, DockStyle.Fill);

                ((Control.ControlCollection)GetChildControls(gb)).Add(guiControls[j]);
                // Each control is offset 6 pixels right and 20 pixels down inside its group box.
                SetControlLocation(guiControls[j], new Point(6, 20));

                // The group box copies its child's tag, which serves both as its caption and as
                // its key in controlsDic.
                SetControlTag(gb, GetControlTag(guiControls[j]));
                if (GetControlTag(gb) != null)
                    gb.Text = GetControlTag(gb).ToString();

                ((Control.ControlCollection)GetChildControls(sidePanel)).Add(gb);
                // Every box starts hidden, and only plugin boxes are made visible here. With two
                // plugins, a device control and the system control, boxes 0 and 1 are shown and
                // boxes 2 and 3 stay hidden.
                gb.Visible = false;

                if (hasPluginControls && j < pluginCount)
                    SetControlVisible(gb, true);

                controlsDic.Add(GetControlTag(gb).ToString(), gb);
            }

            // The right padding of 20 is wider than the 3 used on the other sides.
            SetControlPadding(sidePanel, new Padding(3, 3, 20, 3));

            // The panel and its tag-to-box map go to the graph pane, and the help item is shown
            // again after RefreshMenuState hid it.
            if (controlsDic.Count > 0)
            {
                graphPane.SetSidePanel(pan, controlsDic); //на контейнер с компонентами, размеры панели
                SetItemVisible(helpMenuItem, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDriveLabel(DriveInfo drive)
        {
            return GetDriveLabel2(drive);
        }
        #endregion

        #region internal method of
        /// <summary>
        /// The static helpers from here on take object arguments, cast them to the expected type
        /// and do one step. An argument of the wrong type throws InvalidCastException at the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocalizationMode(bool a)
        {
            LocalizationMode.AZ = a;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetItemVisible(object a, bool b)
        {
            ((ToolStripItem)a).Visible = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConfigInstance()
        {
            return Reg3Config.Instance;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMinValue(object a)
        {
            return ((Reg3Config)a).ImMinVal;
        }
        /// <summary>
        /// Random.Next(b) returns a value from 0 up to b minus 1. For b = 5 that is 0 to 4, b = 0
        /// gives 0, and a negative b throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int NextRandom(object a, int b)
        {
            return ((Random)a).Next(b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImRules(object a)
        {
            return ((Reg3Config)a).ImRules;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToLowerText(object a)
        {
            // ToLower uses the current culture's casing rules.
            return ((string)a).ToLower();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitText(object a, object b)
        {
            // Adjacent separators produce empty entries; for example, "a,,b" split on ',' gives
            // "a", "", "b".
            return ((string)a).Split((char[])b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimText(object a)
        {
            return ((string)a).Trim();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StartsWithText(object a, object b)
        {
            // This StartsWith overload compares using the current culture.
            return ((string)a).StartsWith((string)b);
        }
        /// <summary>
        /// The looked-up text is returned as object, so callers cast it to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupString(int a)
        {
            return Resources2.Strings.FqYXV7RdmY(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMark(object a, object b)
        {
            ((RegData)a).Mark = (MMark)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTime(object a, DateTime b)
        {
            ((RegData)a).Time = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCounter(object a, int b)
        {
            ((RegData)a).Counter = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal GetDepthSpeed(object a)
        {
            return ((Reg3Config)a).ImDepthSpeed;
        }
        /// <summary>
        /// The decimal helpers use exact base-10 arithmetic. A result beyond the decimal range
        /// throws OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal Multiply(decimal a, decimal b)
        {
            return a * b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTimerInterval(object a)
        {
            return ((System.Windows.Forms.Timer)a).Interval;
        }
        /// <summary>
        /// Every int converts to decimal exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ToDecimal(int a)
        {
            return (decimal)a;
        }
        /// <summary>
        /// A zero divisor throws DivideByZeroException; for example, 3 divided by 2 returns exactly
        /// 1.5.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal Divide(decimal a, decimal b)
        {
            return a / b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal Add2(decimal a, decimal b)
        {
            return a + b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal Subtract(decimal a, decimal b)
        {
            return a - b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal Negate(decimal a)
        {
            return -a;
        }
        /// <summary>
        /// Each call adds another subscription, so calling it twice for the same handler makes the
        /// handler run twice on close.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddFormClosedHandler(object a, object b)
        {
            ((Form)a).FormClosed += (System.Windows.Forms.FormClosedEventHandler)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlText(object a)
        {
            return ((Control)a).Text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScriptFileName(object a)
        {
            return ((RegScript)a).FileName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNameOnly(object a)
        {
            // Only the part after the last directory separator is kept; for example,
            // "logs\run1.reg" gives "run1.reg".
            return System.IO.Path.GetFileName((string)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b, object c)
        {
            // string.Concat treats a null part as empty, so a missing fragment shortens the result
            // instead of throwing.
            return string.Concat((string)a, (string)b, (string)c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlText(object a, object b)
        {
            ((Control)a).Text = (string)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScriptCommands(object a)
        {
            return ((RegScript)a).Commands;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsScriptCanceling(object a)
        {
            return ((RegScript)a).Canceling;
        }
        #endregion
    }
}
