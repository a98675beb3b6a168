using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators.Forms;

namespace Brideno.Registrators
{
    public class TcpClientRegistrator : Registrator
    {
        public TcpClientRegistrator()
        {
            CheckHasp = true;
        }

        /// <summary>
        /// Static, so every instance shares this flag, and each constructor call sets it back to
        /// true for all of them.
        /// </summary>
        public static bool CheckHasp;
#if ORIGINAL_PROTOCOL
        private ServerChatForm _serverChatForm;
#endif
        private AdditionalRegistratorData _additionalRegistratorData;
        private TCPTestForm _testForm;
        private TCPClient _tcpClient;
        private PlanshCfgComplect _planshCfgComplect;

#if ORIGINAL_PROTOCOL
        /// <summary>
        /// Chat text is shown only when the chat form exists and is visible and the message carries
        /// exactly one parameter; anything else is dropped without notice.
        /// </summary>
        private void tcpClient_ChatMessageReceived(object sender, ChatMessageEventArgs e)
        {
            if (_serverChatForm != null && _serverChatForm.Visible && e.Params.Length == 1)
                _serverChatForm.AddChatMessageFromOperator(e.Params[0]);
        }

#endif
        public void OpenChatForm()
        {
            
        }

        /// <summary>
        /// A client that only watches a remote registration (set once it has connected); the main
        /// form's Connect tcp client asks a watcher's station for its settings.
        /// </summary>
        public bool IsWatcher { get; set; }

        /// <summary>
        /// Asks the station named NetName (Settings → Network) for its planshet and configuration;
        /// what it answers is kept in PlanshCfgComplect and handed to ObjectReceived as the sender.
        /// </summary>
        public void AskClientSettings()
        {
            PlanshCfgComplect complect = _tcpClient?.AskClientSettings(Reg3Config.Instance.NetName);
            if (complect == null)
            {
                OnTextMessage("Реестратор не ответил на запрос");
                return;
            }
            PlanshCfgComplect = complect;
            _objectReceived?.Invoke(complect, EventArgs.Empty);
        }

        /// <summary>
        /// Always reports true for this registrator type.
        /// </summary>
        public override bool DepthSetAtStart
        {
            get { return true; }
        }

        /// <summary>
        /// Plain get and set with no checks; null is stored as given.
        /// </summary>
        public AdditionalRegistratorData AdditionalRegistratorData
        {
            get
            {
                return _additionalRegistratorData;
            }
            set
            {
                _additionalRegistratorData = value;
            }
        }


        public override void PriborTest(object param)
        {
            _tcpClient?.CallTest();
        }

        public override async Task Close(object param)
        {
            await base.Close(param);
            _tcpClient?.Disconnect();
        }

        public override void OnStartRegistration()
        {
            _tcpClient?.StartRegistring();
        }

        public override void OnStopRegistring(object param)
        {
            _tcpClient?.StopRegistring();
        }


        /// <summary>
        /// Plain get and set with no checks; null is stored as given.
        /// </summary>
        public PlanshCfgComplect PlanshCfgComplect
        {
            get
            {
                return _planshCfgComplect;
            }
            set
            {
                _planshCfgComplect = value;
            }
        }

        /// <summary>
        /// The private backing event is wrapped by ObjectReceived, so outside code can subscribe
        /// and unsubscribe but cannot raise it.
        /// </summary>
        private event EventHandler<EventArgs> _objectReceived;

        public event EventHandler<EventArgs> ObjectReceived
        {
            add { _objectReceived += value; }
            remove { _objectReceived -= value; }
        }

        private void DataReceived(object sender, TCPDataReceivedEventArgs e)
        {
        }

        protected override void OnReceiveStatusTimer(object sender, EventArgs e)
        {
        }

        private void RegistratorComplited(object sender, RegTcpClientComplitedEventArgs e)
        {
        }

        /// <summary>
        /// param: the monitoring server's address, "host" or "host:port".
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            await base.Connect(config, param);
            _tcpClient = new TCPClient();
            _tcpClient.Connect(RegistratorName, param as string);
            if (!_tcpClient.TryConect())
            {
                OnTextMessage("Нет связи с сервером " + param);
                return;
            }
            _Connected = true;
            IsWatcher = true;
            StartExchange();
        }

        public override String RegistratorName
        {
            // Fixed name reported for this registrator type, independent of the connection
            // settings.
            get { return "TCP"; }
        }

        public override void VoltageSet(object param)
        {
            _tcpClient?.CallVoltage();
        }

        public override async Task OSC(object param)
        {
            _tcpClient?.CallOSC();
        }

        public override void PerformComand(RegCommand command, object param)
        {
        }

        public override void DeviceControl(object param)
        {
            _tcpClient?.CallPriborControl();
        }

        /// <summary>
        /// Hands on each record the server sent until the registrator is closed.
        /// </summary>
        public override void Exchange(object param)
        {
            while (!CancellationPending)
            {
                RegData d = _tcpClient.ReceiveData();
                if (d != null) SendData(d);
                else System.Threading.Thread.Sleep(10);
            }
            SetCancelationStatus();
        }

        /// <summary>
        /// Device control, oscilloscope, device test and voltage control are all reported as
        /// supported, so the corresponding actions stay available for this registrator.
        /// </summary>
        public override bool DeviceControlSuported
        {
            get
            {
                return true;
            }
        }

        public override bool OSCSuported
        {
            get
            {
                return true;
            }
        }

        public override bool DeviceTestSuported
        {
            get
            {
                return true;
            }
        }

        public override bool VoltageControlSuported
        {
            get
            {
                return true;
            }
        }
    }
}
