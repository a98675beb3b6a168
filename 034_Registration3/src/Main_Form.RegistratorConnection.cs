/*
 * Connects the form to the data-acquisition device chosen by the configured registrator type and
 * routes that device's events into the UI. ConnectRegistrator first has each plugin check the
 * current planshet and device config. It then disables the parameter toolbar, calls Stop, builds
 * the matching registrator and its connection parameters, applies depth, step and interval
 * settings, subscribes events through SubscribeRegistratorEvents and calls Connect. Plugins are
 * attached, record, view and export commands are enabled and plugins are notified only after the
 * connection succeeds. OnReceiveStatusChanged and OnMMRaised handle events raised by the connected
 * registrator.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using static Brideno.Utils;
using System;
using System.Text.Json;
using System.Windows.Forms;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// The finally block re-enables the parameter toolbar on every exit, including each early
        /// return and any exception.
        /// </summary>
        private void ConnectRegistrator()
        {
            string comPort;
            object connectParams;
            OpenFileDialog openFileDialog;
            ushort[] channels;
            IRegPlugin[] plugins;
            try
            {
                PriborConfig priborConfig = (PriborConfig)GetPriborConfig();
                plugins = (IRegPlugin[])GetPlugins();
                for (int i = 0; i < plugins.Length; i++)
                {
                    // One rejected check returns before Stop is called, so nothing about the
                    // current connection has been changed yet.
                    if (!CheckPlugin(plugins[i], GetPlanshet(), priborConfig))
                        return;
                }
                RegParams_toolStrip.Enabled = false;
                Stop();
                comPort = ((Reg3Config)GetConfigInstance()).ComPort;
                // connectParams stays null for the cases that set none, such as Vulcan3, Horiz or
                // Vulcan7, and Connect then receives null. A type with no case creates no
                // registrator and leaves Registrator.Current as it was.
                connectParams = null;
                switch (GetRegistratorType(GetConfigInstance()))
                {
                    case RegistratorType.Gektor:
                        SetCurrentRegistrator(new GektorRegistrator());
                        // Only entries 0, 1 and 6 of the 128-entry channel table are set and the
                        // rest stay zero; entry 1 holds the mark step converted to ushort.
                        channels = new ushort[128];
                        channels[0] = 1000;
                        channels[1] = ConvertToUInt16(GetMmStep(Reg3Config.Instance));
                        channels[6] = 0;
                        connectParams = new GektorConnectParams(comPort, channels, ((Reg3Config)GetConfigInstance()).GektorAcpChannelsNumbers);
                        break;
                    case RegistratorType.Vulcan3:
                        SetCurrentRegistrator(new VulcanRegistrator());
                        break;
                    case RegistratorType.Spectr:
                        SetCurrentRegistrator(new SpectrRegistrator());
                        connectParams = new SpectrInitParams(SpecBGType.BG03, comPort);
                        break;
                    case RegistratorType.Spectr6:
                        Registrator.Current = new SpectrRegistrator();
                        connectParams = new SpectrInitParams(SpecBGType.BG06, comPort);
                        break;
                    case RegistratorType.File:
                        openFileDialog = new OpenFileDialog();
                        openFileDialog.Filter = (string)LookupString(7704);
                        openFileDialog.InitialDirectory = (string)GetRawDataPath();
                        // The last raw-data folder replaces the default raw-data folder only when
                        // it is set and still exists on disk.
                        if (GetLastRawDataPath(Reg3Config.Instance) != null && DirectoryExists(((Reg3Config)GetConfigInstance()).LastRawDataPath))
                            SetDialogInitialDirectory(openFileDialog, ((Reg3Config)GetConfigInstance()).LastRawDataPath);
                        // Cancelling returns after Stop has already run but before any new
                        // registrator is created.
                        if (openFileDialog.ShowDialog() != DialogResult.OK)
                            return;
                        ((Reg3Config)GetConfigInstance()).LastRawDataPath = (string)GetDirectoryName(openFileDialog.FileName);
                        SetCurrentRegistrator(new FileRegistrator());
                        // The file source gets a data interval of 20 here. The generic
                        // SetDataReceiveInterval call further down then overwrites it with the
                        // configured device's interval.
                        SetDataReceiveInterval(GetCurrentRegistrator(), 20);
                        connectParams = openFileDialog.FileName;
                        break;
                    case RegistratorType.Server:
                        Registrator.Current = new TcpClientRegistrator();
                        connectParams = GetServerAddress(GetConfigInstance());
                        break;
                    case RegistratorType.ECN:
                        Registrator.Current = new ECNRegistrator();
                        connectParams = new ECNParams((string)GetEcnPort(Reg3Config.Instance));
                        break;
                    case RegistratorType.Lannolix2Test:
                        Registrator.Current = new A485Registrator();
                        break;
                    case RegistratorType.Horiz:
                        Registrator.Current = new HorizRegistrator();
                        break;
                    case RegistratorType.Vulcan3Train:
                        SetCurrentRegistrator(new VulcanTrainRegistrator());
                        break;
                    case RegistratorType.Vulcan6:
                        SetCurrentRegistrator(new V6Registrator());
                        (GetCurrentRegistrator() as V6Registrator).V6MessageReceived += OnV6MessageReceived;
                        break;
                    case RegistratorType.HorizMini:
                        SetCurrentRegistrator(new HorizRegistratorMini());
                        break;
                    case RegistratorType.Vulcan7:
                        SetCurrentRegistrator(new V7Registrator());
                        break;
                    case RegistratorType.Vulcan8:
                        Registrator.Current = new V8Registrator();
                        (GetCurrentRegistrator() as V6Registrator).V6MessageReceived += OnV6MessageReceived;
                        break;
                }
                // VulcanRegistrator instances get type code 2 and GektorRegistrator gets 1. Every
                // other registrator leaves the current type code unchanged.
                if (GetCurrentRegistrator() is VulcanRegistrator)
                {
                    Registrator.CurrentRegTypeCode = 2;
                    ApplyRegTypeCode(2);
                }
                else if (Registrator.Current is GektorRegistrator)
                {
                    SetCurrentRegTypeCode(1);
                    ApplyRegTypeCode(1);
                }
                Registrator.Current.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(Registrator.Current);
                SetRecordStepCm(GetCurrentRegistrator(), GetSessionStep(GetSession()));
                // The marks-per-metre value comes from a separate setting when depth is kept in
                // feet; in metres it carries the depth coefficient (%) as Compare to current sends it.
                Registrator.Current.SkIn1M = GetConfigDepthUnits(GetConfigInstance()) == DepthUnits.Ft ? GetSkIn1Unit(GetConfigInstance()) : GetSkIn1M(GetConfigInstance()) * 100 / Reg3Config.Instance.DepthCoefficient;
                SetMmCorrectionEnabled(GetCurrentRegistrator(), GetMmDepthCorrect(GetConfigInstance()));
                // The mark step is scaled by 100 and converted to int, so a step of 1.5 becomes
                // 150.
                Registrator.Current.CmBetweenMM = ConvertToInt(Multiply(GetMmStep(Reg3Config.Instance), 100M));
                // Handlers are attached before Connect so that status changes and data raised
                // while connecting already reach the form.
                SubscribeRegistratorEvents();
                GetPriborName(GetPlanshet());
                SetDataReceiveInterval(GetCurrentRegistrator(), GetDataReceiveInterval(GetPriborConfig()));
                // Registration.PriborCfg is passed here, while the interval above was read
                // through GetPriborConfig.
                GetCurrentRegistrator().Connect(Registration.PriborCfg, connectParams);
                UpdateStatusText();
                // Auto start is checked before the connected test below, so it runs whether or not
                // Connect succeeded.
                if (IsAutoStartEnabled(GetConfigInstance()))
                    RunAutoStart();
                if (Registrator.Current is TcpClientRegistrator && GetReceivePlanshetConfig(GetConfigInstance()))
                    (GetCurrentRegistrator() as TcpClientRegistrator).ObjectReceived += HandlePlanshetConfig;
                // A failed connection returns here and leaves the record, view and export commands
                // as they were.
                if (!IsRegistratorConnected(GetCurrentRegistrator()))
                    return;
                AttachPlugins(Registrator.Current, Registration.Plugins);
                bool enabled;
                // Each assignment inside the call stores the same flag for a toolbar item and its
                // menu counterpart, so both always agree.
                SetToolStripItemEnabled(recordToolItem, enabled = CanRecord(GetCurrentRegistrator()));
                recordMenuItem.Enabled = enabled;
                SetToolStripItemEnabled(recordButton, enabled = CanView(GetCurrentRegistrator()));
                viewMenuItem.Enabled = enabled;
                SetToolStripItemEnabled(exportToolItem, enabled = CanExport(GetCurrentRegistrator()));
                SetToolStripItemEnabled(exportMenuItem, enabled);
                yEiolBSHcs.Enabled = true;
                SetToolStripItemEnabled(oscMenuItem, GetCurrentRegistrator().OSCSuported);
                SetMenuItemChecked(modeMenuItem, false);
                RefreshConnectionState();
                // Pending UI messages are pumped, the thread waits 500 ms and then pumps again,
                // before the optional depth command is sent.
                ProcessPendingEvents();
                SleepThread(500);
                ProcessPendingEvents();
                if (CanSetDepth(GetCurrentRegistrator()) && IsSetDepthOnConnect(GetConfigInstance()))
                    SetDepthAndSendCommand();
                BuildSidePanel();
                ResetTablePane(GetTablePane(graphPane));
                // The plugin list is read again, and each plugin is told about the connection only
                // after the side panel and table pane are rebuilt.
                plugins = (IRegPlugin[])GetPlugins();
                for (int i = 0; i < plugins.Length; i++)
                    ((IRegPluginBase)plugins[i]).RegistratorConnected();
                if (acousticViewForm != null && !acousticViewForm.IsDisposed)
                    ReloadAcousticForm(acousticViewForm);
                // Remoting is switched on only when the config asks for it and the WCF provider is
                // already started.
                if (((Reg3Config)GetConfigInstance()).DoStartRemoting && IsWcfProviderStarted())
                    SetRemotingActive(true);
                // The registrator menu is shown only for Vulcan6, and only when the device config
                // allows it. For any other type it is hidden.
                SetItemVisible(registratorMenuItem, GetRegistratorType(GetConfigInstance()) == RegistratorType.Vulcan6 && IsRegistratorMenuAvailable(priborConfig));
            }
            finally
            {
                SetControlEnabled(RegParams_toolStrip, true);
            }
        }

        private void OnV6MessageReceived(object sender, V6MessageEventArgs e)
        {
        }

        private void OnReceiveStatusChanged(object sender, EventArgs e)
        {
            // Only Registrator senders update the status label; any other sender is ignored.
            if (sender is Registrator)
                statusLabel.Text = (string)GetStatusText(sender as Registrator);
        }

        private void SubscribeRegistratorEvents()
        {
            // Each call adds these handlers with += to the registrator that is current at that
            // moment.
            GetCurrentRegistrator().ReceiveStatusChanged += OnReceiveStatusChanged;
            GetCurrentRegistrator().TextMessage += OnServerTextMessage;
            GetCurrentRegistrator().DataReceived += OnDataReceived;
            GetCurrentRegistrator().TestDataReceived += OnTestDataReceived;
            GetCurrentRegistrator().Disconnected += RefreshMenuState;
            GetCurrentRegistrator().MMRaised += OnMMRaised;
            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
                ((IRegPluginBase)plugins[i]).SendRegCommand += GetCurrentRegistrator().OnSendCommand;
            // No recorder file name is set when recording is off or when the source is a file, so
            // replaying raw data does not record it again.
            if (!IsRecordingEnabled(GetConfigInstance()) || GetCurrentRegistrator() is FileRegistrator)
                return;
            // The name is joined from five parts: a looked-up string, a timestamp, a second
            // looked-up string, the device name and a final looked-up string.
            string fileName = (string)ConcatStrings(new string[]
            {
                (string)LookupString(13476),
                (string)GetTimeStamp(true),
                (string)LookupString(44152),
                (string)GetPriborName(GetPlanshet()),
                (string)LookupString(10438)
            });
            // The file name is placed under the raw-data folder.
            SetRecorderFileName(dataRecorder, ConcatStrings(GetRawDataPath(), fileName));
        }

        private void OnMMRaised(object sender, EventArgs e)
        {
            // The event data arrives as the sender rather than in e, so any other sender is
            // ignored.
            if (!(sender is MMRaisedData))
                return;
            MMRaisedData mmRaisedData = sender as MMRaisedData;
            // A depth is added only for a mark that has been processed, has no error, and is
            // actually present.
            if (!mmRaisedData.Mark.MMProc)
                return;
            if (mmRaisedData.Mark.Error)
                return;
            // The mark's depth is appended to Registration.M_Marks.
            if (mmRaisedData.Mark.MMPresent)
                Registration.M_Marks.Add(mmRaisedData.Depth);
        }
    }
}
