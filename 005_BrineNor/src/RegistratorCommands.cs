/*
 * Declares the registrator commands of the main window and binds each one, in the static
 * constructor, to an execute handler and usually an enable check. The enable checks read the
 * shared Brideno.Registrator state and the Registration flags. Bindings are registered per class
 * on MainReg3Window, so they serve every window of that type. They exist only after the static
 * constructor has run, which C# triggers on first access to any static member, such as a reference
 * to one of the commands. Execute handlers mostly forward to MainWindowHelper, to Registration or
 * to the current registrator object, and connection-dependent actions stay disabled while no
 * registrator is connected.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;


namespace BrineNor
{
    /// <summary>
    /// Each command gets its display text from Loc, given an English and a Russian string, plus a
    /// fixed command name and MainReg3Window as owner type; some also get a keyboard gesture from
    /// GetInputGesture.
    /// </summary>
    public class RegistratorCommands : CommandsBase
    {
        public static RoutedUICommand SelectDepthSensor { get; set; } = new RoutedUICommand(Loc("Select Depth Sensor Type", "Тип датчика глубины"), "Select Depth Sensor Type", typeof(MainReg3Window));

        /// <summary>
        /// F9 connects and Ctrl+F9 disconnects; Connect needs no connection and Disconnect needs
        /// one, so at most one of the two is enabled at any moment.
        /// </summary>
        public static RoutedUICommand Connect { get; set; } = new RoutedUICommand(Loc("Connect to Registrator", "Подключить регистратор"), "Connect", typeof(MainReg3Window), GetInputGesture(Key.F9, ModifierKeys.None));
        

        public static RoutedUICommand Disconnect { get; set; } = new RoutedUICommand(Loc("Disconnect", "Отключить регистратор"), "Disconnect", typeof(MainReg3Window), GetInputGesture(Key.F9, ModifierKeys.Control));
       
        public static RoutedUICommand ShowPower { get; set; } = new RoutedUICommand(Loc("Power", "Питание прибора"), "ShowPower", typeof(MainReg3Window), GetInputGesture(Key.F10, ModifierKeys.None));

        public static RoutedUICommand ShowTest { get; set; } = new RoutedUICommand(Loc("Tool Test", "Тест прибора"), "ShowTest", typeof(MainReg3Window), GetInputGesture(Key.F11, ModifierKeys.None));
       
        public static RoutedUICommand DepthSet { get; set; } = new RoutedUICommand(Loc("Depth Set", "Установка глубины"), "DepthSet", typeof(MainReg3Window), GetInputGesture(Key.S, ModifierKeys.Control));
        
        public static RoutedUICommand DepthShift { get; set; } = new RoutedUICommand(Loc("Depth Shift", "Смещение глубины"), "DepthShift", typeof(MainReg3Window));


        public static RoutedUICommand CaptureMark { get; set; } = new RoutedUICommand(Loc("Capture Magnet Mark", "Захват метки"), "CaptureMark", typeof(MainReg3Window));

        public static RoutedUICommand DeviceControl { get; set; } = new RoutedUICommand(Loc("Device Control", "Управление прибором"), "DeviceControl", typeof(MainReg3Window));

        public static RoutedUICommand Talrezo { get; set; } = new RoutedUICommand(Loc("Talrezo", "Ясон"), "Talrezo", typeof(MainReg3Window));

        public static RoutedUICommand TalrezoDepthImm { get; set; } = new RoutedUICommand(Loc("Talrezo Depth Imitator", "Имитатор глубины Ясон"), "TalrezoDepthImm", typeof(MainReg3Window));

        public static RoutedUICommand TalrezoParams { get; set; } = new RoutedUICommand(Loc("Talrezo Settings", "Параметры Ясон"), "TalrezoParams", typeof(MainReg3Window));

        public static RoutedUICommand OSC { get; set; } = new RoutedUICommand(Loc("Oscilloscope", "Осциллограф"), "OSC", typeof(MainReg3Window));

        public static RoutedUICommand Aktor { get; set; } = new RoutedUICommand(Loc("AC Power (Aktor, Kairos)", "Источник переменного тока (Актор, Кайрос)"), "Aktor", typeof(MainReg3Window));

        public static RoutedUICommand Gekat { get; set; } = new RoutedUICommand(Loc("DC Power (Gekat, Kairos)", "Источник постоянного тока (Гекат, Кайрос)"), "Gekat", typeof(MainReg3Window));

        public static RoutedUICommand Kronos { get; set; } = new RoutedUICommand(Loc("Kronos", "Кронос"), "Kronos", typeof(MainReg3Window));

        /// <summary>
        /// A plain RoutedCommand with no display text; its handler acts only on a
        /// RegTypeMenuItemModel passed as command parameter.
        /// </summary>
        public static RoutedCommand SetRegType { get; set; } = new RoutedCommand(nameof(SetRegType), typeof(MainReg3Window));

        /// <summary>
        /// Several Execute handlers are async lambdas that await tasks from MainWindowHelper or
        /// Registration, so WPF gets control back at the first incomplete await while that work is
        /// still running.
        /// </summary>
        static RegistratorCommands()
        {
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Connect, ExecuteConnect, CanExecuteConnect));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Disconnect, async (s, e) => await Registration.DisconnectFromRegistrator(), CanExecuteDisconnect));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ShowTest, ExecuteShowTest, CanExecuteShowTest));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(ShowPower, ExecuteShowPower, CanExecuteShowPower));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthSet, async (s, e) => await MainWindowHelper.DepthSet(), CanExecuteDepthSet));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DepthShift, async (s, e) => await ExecuteDepthShift(s, e), CanExecuteDepthShift));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(CaptureMark, ExecuteCaptureMark, CanExecuteCaptureMark));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(DeviceControl, ExecuteDeviceControl, CanExecuteDeviceControl));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(OSC, async (s, e) => await MainWindowHelper.OSC(), CanExecuteOSC));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Talrezo, ExecuteTalrezo, CanExecuteTalrezo));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(TalrezoParams, ExecuteTalrezoParams, CanExecuteTalrezoParams));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(TalrezoDepthImm, ExecuteTalrezoDepthImm, CanExecuteTalrezoDepthImm));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Aktor, ExecuteAktor, CanExecuteAktor));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Gekat, ExecuteGekat, CanExecuteGekat));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(Kronos, ExecuteKronos, CanExecuteKronos));
            // No CanExecute handler is given here, so WPF treats SetRegType as executable wherever
            // this binding is reached.
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SetRegType, ExecuteSetRegType));
            CommandManager.RegisterClassCommandBinding(typeof(MainReg3Window), new CommandBinding(SelectDepthSensor, ExecuteSelectDepthSensor, CanExecuteSelectDepthSensor));
        }

        private static void ExecuteSelectDepthSensor(object sender, ExecutedRoutedEventArgs e)
        {
            MainWindowHelper.SelectDepthSensor();
        }

        /// <summary>
        /// Same condition as CanExecuteConnect, so the depth sensor type can be chosen only while
        /// no registrator is connected.
        /// </summary>
        private static void CanExecuteSelectDepthSensor(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !Brideno.Registrator.CurrentConnected;
        }

        /// <summary>
        /// The routed event handler signature requires void, so the connect task is awaited inside
        /// an async void method and the command returns before the connection attempt finishes.
        /// </summary>
        private static async void ExecuteConnect(object sender, ExecutedRoutedEventArgs e) => await Registration.ConnectToRegistrator();

        private static void CanExecuteConnect(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !Brideno.Registrator.CurrentConnected;

        private static async Task ExecuteDisconnect(object sender, ExecutedRoutedEventArgs e)
        {
            await Registration.DisconnectFromRegistrator();
        }

        /// <summary>
        /// Both conditions must hold; for example, connected with Recording true gives false, so a
        /// running recording must end before Disconnect becomes available.
        /// </summary>
        private static void CanExecuteDisconnect(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected && !Registration.Recording;

        private static void ExecuteShowPower(object sender, ExecutedRoutedEventArgs e) => MainWindowHelper.ShowPowerControl();

        /// <summary>
        /// The &amp;&amp; short-circuits, so Current.PSUController is read only after
        /// CurrentConnected is true, and a registrator without a PSUController keeps the power
        /// dialog disabled.
        /// </summary>
        private static void CanExecuteShowPower(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current.PSUController != null;

        /// <summary>
        /// Passes null as the argument; CanExecuteShowTest enables this only when connected and the
        /// current registrator reports DeviceTestSuported.
        /// </summary>
        private static void ExecuteShowTest(object sender, ExecutedRoutedEventArgs e) => Brideno.Registrator.Current.PriborTest(null);

        private static void CanExecuteShowTest(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current.DeviceTestSuported;

        private static void CanExecuteDepthSet(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected;

        private static async Task ExecuteDepthShift(object sender, ExecutedRoutedEventArgs e) => await MainWindowHelper.ShiftDepth();
        /// <summary>
        /// DepthSet, DepthShift and CaptureMark all need nothing beyond an active connection.
        /// </summary>
        private static void CanExecuteDepthShift(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected;

        private static void ExecuteCaptureMark(object sender, ExecutedRoutedEventArgs e) => MainWindowHelper.CaptureMark();
        private static void CanExecuteCaptureMark(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected;
        private static void ExecuteDeviceControl(object sender, ExecutedRoutedEventArgs e) => Brideno.Registrator.Current.DeviceControl(null);
        /// <summary>
        /// Short-circuit order matters: GetCommandsCollection is called only on a connected,
        /// DeviceControlSuported registrator. The ?. gives a null count for a null collection and
        /// null &gt; 0 is false, so a null collection and an empty one (Count 0) both disable the
        /// command, while a collection of 3 enables it.
        /// </summary>
        private static void CanExecuteDeviceControl(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current.DeviceControlSuported && Brideno.Registrator.Current.GetCommandsCollection()?.Count > 0;

        private static void ExecuteTalrezo(object sender, ExecutedRoutedEventArgs e) => MainWindowHelper.OpenTalrezo();
        private static void CanExecuteTalrezo(object sender, CanExecuteRoutedEventArgs e)
        {
            // Opening Talrezo is allowed unless the current unit is a connected V6Registrator;
            // TalrezoParams below uses the exact opposite condition, so only one of the two is
            // enabled at a time.
            e.CanExecute = !(Brideno.Registrator.Current is Brideno.V6Registrator v6 && v6.Connected);
        }

        private static void ExecuteTalrezoDepthImm(object sender, ExecutedRoutedEventArgs e) => MainWindowHelper.TalrezoDepthImit();
        /// <summary>
        /// Always enabled; unlike Talrezo and TalrezoParams it does not depend on which registrator
        /// is current or on its connection.
        /// </summary>
        private static void CanExecuteTalrezoDepthImm(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

        private static void ExecuteTalrezoParams(object sender, ExecutedRoutedEventArgs e) => MainWindowHelper.TalrezoParamsViaV6();
        private static void CanExecuteTalrezoParams(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Brideno.Registrator.Current is Brideno.V6Registrator v6 && v6.Connected;
        }

        /// <summary>
        /// Oscilloscope needs both a connection and OSCSuported on the current registrator.
        /// </summary>
        private static void CanExecuteOSC(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current.OSCSuported;

        /// <summary>
        /// The Aktor command opens the form in Aktor mode, as Registration3's Aktor menu does; all
        /// three power dialogs take the frequency from GetActorFreq.
        /// </summary>
        private static void ExecuteAktor(object sender, ExecutedRoutedEventArgs e) => Brideno.Dialogs.Registrators.AktorGekatForm.ShowAktorGekatForm(Brideno.Registrators.AktorGekatMode.Aktor, Registration.PriborCfg.GetActorFreq());
        /// <summary>
        /// The three power-source commands are always enabled, whether or not a registrator is
        /// connected.
        /// </summary>
        private static void CanExecuteAktor(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

        /// <summary>
        /// Opens the same form as ExecuteAktor; only the AktorGekatMode passed differs.
        /// </summary>
        private static void ExecuteGekat(object sender, ExecutedRoutedEventArgs e) => Brideno.Dialogs.Registrators.AktorGekatForm.ShowAktorGekatForm(Brideno.Registrators.AktorGekatMode.Gekat, Registration.PriborCfg.GetActorFreq());
        private static void CanExecuteGekat(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;


        /// <summary>
        /// Same form again, in Kronos mode.
        /// </summary>
        private static void ExecuteKronos(object sender, ExecutedRoutedEventArgs e) => Brideno.Dialogs.Registrators.AktorGekatForm.ShowAktorGekatForm(Brideno.Registrators.AktorGekatMode.Kronos, Registration.PriborCfg.GetActorFreq());
        private static void CanExecuteKronos(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

        /// <summary>
        /// Any other parameter, including null, is ignored, and SelectedRegType keeps its previous
        /// value.
        /// </summary>
        private static void ExecuteSetRegType(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is RegTypeMenuItemModel arg)
            {
                MainWindowHelper.SelectedRegType = arg;
            }
        }
    }
}
