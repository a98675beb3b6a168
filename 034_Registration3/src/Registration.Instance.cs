extern alias Core;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3
{
    public abstract partial class Registration
    {
        /// <summary>
        /// The static registration as the IRegistration that the time, restore and big-depth
        /// dialogs take (RegByTimeDlg, RegByTimeRDResore, BigDepth).
        /// </summary>
        /// The shared code (plug-ins, BrineNor) that asks for the core's Registration.Instance gets it too.
        public static readonly IRegistration Instance = Core::Registration3.Registration.Instance = new StaticRegistration();

        /// <summary>
        /// Hands each member on to the static Registration or its Main_Form. The members that
        /// this program runs through Main_Form and no dialog calls throw NotSupportedException.
        /// </summary>
        sealed class StaticRegistration : IRegistration
        {
            public bool TimeRegistring { get; set; }
            public DateTime StartRecordTime { get => Registration.StartRecordTime; set => Registration.StartRecordTime = value; }
            public DataProcessor DataProcessor { get => Registration.DataProcessor; set => Registration.DataProcessor = value; }
            public DepthImitationMode DepthImitation { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public decimal ImmDepth { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public decimal ImmSpeed { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public DateTime EndDateTime { get => Registration.MainForm.EndDateTime; set => Registration.MainForm.EndDateTime = value; }
            public DateTime StartDateTime { get => Registration.MainForm.StartDateTime; set => Registration.MainForm.StartDateTime = value; }
            public RegData LastDepthData { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public IMainRegWindow MainForm { get => Registration.MainForm; set => Registration.MainForm = (Main_Form)value; }

            public event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated { add => Registration.ChannelsCalculated += value; remove => Registration.ChannelsCalculated -= value; }
            public event EventHandler<NewDataAtDepthEventArgs> DataCalcByTimer { add => Registration.DataCalcByTimer += value; remove => Registration.DataCalcByTimer -= value; }
            public event EventHandler<NewDataAtDepthEventArgs> NewDataAtDepth { add => Registration.NewDataAtDepth += value; remove => Registration.NewDataAtDepth -= value; }
            public event EventHandler<EventArgs> PlanshetChanged { add => Registration.PlanshetChanged += value; remove => Registration.PlanshetChanged -= value; }
            public event EventHandler<RawDataReceivedEventArgs> RawDataReceived { add => Registration.RawDataReceived += value; remove => Registration.RawDataReceived -= value; }
            // The static registration raises no property notices.
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

            public Planshet Planshet => Registration.Planshet;
            public Task SetPlanshet(Planshet planshet) { Registration.SetPlanshet(planshet); return Task.CompletedTask; }
            public IRegPlugin[] Plugins { get => Registration.Plugins; set => Registration.Plugins = value; }
            public PriborConfig PriborCfg => Registration.PriborCfg;
            public Task SetPriborConfig(PriborConfig cfg) => throw new NotSupportedException();
            public bool Recording { get => Registration.Recording; set => Registration.Recording = value; }
            public bool Registring { get => Registration.Registring; set => Registration.Registring = value; }
            public RecSession Session => Registration.Session;
            public bool Triger { get => Registration.Triger; set => Registration.Triger = value; }

            public void ClearData() => Registration.ClearData();
            public Task ConnectToRegistrator() => throw new NotSupportedException();
            public Task DisconnectFromRegistrator() => throw new NotSupportedException();
            public Task GetDeviceNumbers() => throw new NotSupportedException();
            public RecSession GetSession() => Registration.GetSession();
            public Task LoadPlanshet(string fileName) { Registration.LoadPlanshet(fileName); return Task.CompletedTask; }
            public Task LoadPlugins() { Registration.LoadPlugins(); return Task.CompletedTask; }
            public void OnTestDataReceived(object sender, DataReceiveEventArgs e) => throw new NotSupportedException();
            public void ReCalculateAll() => Registration.ReCalculateAll();
            public Task Receive(RegData r) { Registration.Receive(r); return Task.CompletedTask; }
            public void RegistratorDeviceControl() => throw new NotSupportedException();
            public void SetManualMM() => Registration.SetManualMM();
            public void ShowNotifyMessage(string title, string msg, NotifyIconType icon) => Registration.ShowNotifyMessage(title, msg, icon);
            public void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time) => Registration.ShowNotifyMessage(title, msg, icon, time);
            public Task Start() => throw new NotSupportedException();
            public Task StartRecording(int recordDiapasonCm) => throw new NotSupportedException();
            public void StartRegOnPoint() => Registration.StartRegOnPoint();
            public Task Stop() => throw new NotSupportedException();
            public Task StopRecording() => throw new NotSupportedException();
        }
    }
}
