/*
 * Declares the members a registration mode exposes: async calls to connect to a registrator, to
 * start and stop registration and recording, and to load a planshet and plugins, plus events for
 * raw and calculated data. It holds no logic, so each member's behaviour and call order come from
 * the implementing class.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

/// <summary>
/// интерфейс реализации режима регистрации каротажа и измерения
/// </summary>
namespace Registration3
{
    public interface IRegistration
    {
        bool TimeRegistring { get; set; }
        DateTime StartRecordTime { get; set; }
        DataProcessor DataProcessor { get; set; }
        DepthImitationMode DepthImitation { get; set; }
        decimal ImmDepth { get; set; }
        decimal ImmSpeed { get; set; }
        DateTime EndDateTime { get; set; }
        RegData LastDepthData { get; set; }
        IMainRegWindow MainForm { get; set; }
        event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated;
        event EventHandler<NewDataAtDepthEventArgs> DataCalcByTimer;
        event EventHandler<NewDataAtDepthEventArgs> NewDataAtDepth;
        event EventHandler<EventArgs> PlanshetChanged;
        /// <summary>
        /// The event is declared here directly, because the interface does not inherit
        /// INotifyPropertyChanged, so a reference of that type cannot reach it without a cast.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
        event EventHandler<RawDataReceivedEventArgs> RawDataReceived;
        /// <summary>
        /// The property has no setter in the interface, so callers replace the planshet through the
        /// awaited SetPlanshet.
        /// </summary>
        Planshet Planshet { get; }
        Task SetPlanshet(Planshet planshet);
        IRegPlugin[] Plugins { get; set; }
        /// <summary>
        /// The same pattern holds here: callers change the config only through the awaited
        /// SetPriborConfig.
        /// </summary>
        PriborConfig PriborCfg { get; }
        Task SetPriborConfig(PriborConfig cfg);
        bool Recording { get; set; }
        bool Registring { get; set; }
        RecSession Session { get; }
        DateTime StartDateTime { get; set; }
        bool Triger { get; set; }
        void ClearData();
        Task ConnectToRegistrator();
        Task DisconnectFromRegistrator();
        Task GetDeviceNumbers();
        /// <summary>
        /// This method returns the same type as the Session property, and the interface does not
        /// say whether both give the same object.
        /// </summary>
        RecSession GetSession();
        Task LoadPlanshet(string fileName);
        Task LoadPlugins();
        void OnTestDataReceived(object sender, DataReceiveEventArgs e);
        void ReCalculateAll();
        Task Receive(RegData r);
        void RegistratorDeviceControl();
        void SetManualMM();
        void ShowNotifyMessage(string title, string msg, NotifyIconType icon);
        void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time);
        Task Start();
        Task StartRecording(int recordDiapasonCm);
        void StartRegOnPoint();

        Task Stop();
        Task StopRecording();
    }
}
