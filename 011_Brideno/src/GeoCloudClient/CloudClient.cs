/*
 * Keeps one shared client connected to a cloud server over HTTP and a SignalR hub, and uses it for
 * chat, status pings and images of the main form. Reconnect_Hub replaces the hub connection, wires
 * its callbacks, starts it, reports the change through HubConnectionChanged and then registers the
 * client. Incoming chat arrives on the hub, is raised through the static ChatMessageReceived event
 * and is acknowledged. Outgoing chat, history and pings go through the lazily created HttpClient.
 * Screenshots of MainForm are stored in last_capture by captureDesktop and sent either over the
 * hub to one connection or posted over HTTP, with a darkness check deciding when a fresh capture
 * is taken.
 */
using MongoDB.Bson;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Net.Http.Json;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno.DataContracts;
using Brideno.RemoteDesktop;
using Brideno.WebConstructor.DataContracts;
using EPPlus = OfficeOpenXml;
using Http = System.Net.Http;
using HubProxy = Microsoft.AspNetCore.SignalR.Client;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient  
    {        
        /// <summary>
        /// Ссылка на главную форму приложения
        /// </summary>
        public Form MainForm { get; set; }
        /// <summary>
        /// Ссылка на HTTP Client
        /// </summary>
        private Http.HttpClient httpClient;

        /// <summary>
        /// Set true after StartAsync succeeds and on Reconnected, and false on Closed, Reconnecting
        /// or a failed reconnect; unlike HubConnected it does not read the live hub state.
        /// </summary>
        public bool Connected { get; private set; } = false;

        /// <summary>
        /// Лог событий для геоиндикатора
        /// </summary>
        public static List<CloudEventItem> Log { get; private set; } = new List<CloudEventItem>();

        static System.Windows.Forms.Timer chatUpdateTimer;
        /// <summary>
        /// Runs once before the class is first used; each tick reads Instance, so the first tick
        /// creates the singleton if nothing else has yet.
        /// </summary>
        static CloudClient()
        {
            chatUpdateTimer = new System.Windows.Forms.Timer();
            chatUpdateTimer.Tick += async(o, e) => 
                await CloudClient.Instance.SendReceiveMessages();
            // A WinForms timer raises Tick on the thread that created it through its message loop,
            // here every 2000 ms.
            chatUpdateTimer.Interval = 2000;
            chatUpdateTimer.Start();
        }

        /// <summary>
        /// When an add makes the count exceed 1000, the oldest 100 entries are dropped: the 1001st
        /// add leaves 901 entries. The trim assigns a new list to Log, so code that kept the old
        /// list object no longer sees later entries.
        /// </summary>
        public static void AddGeoClientLogInfo(string message, int level = 0)
        {
            Log.Add(new CloudEventItem() { Message = message, Level = level });
            if (Log.Count > 1000)
            {
                Log=Log.Skip(100).ToList();
            }
        }

        /// <summary>
        /// Вызывается при получении сообщения чата
        /// </summary>
        public static event EventHandler<ChatMessageEventArgs> ChatMessageReceived;

        
        /// <summary>
        /// The path is relative and resolves against the BaseAddress set in HttpClient;
        /// receiverLogin is placed in the query exactly as given. GetFromJsonAsync throws on a
        /// non-success status.
        /// </summary>
        public async Task<List<ChatMessage>> GetMessagesHistory(string receiverLogin)
        {
            string url = $"api/Chat/GetMessagesHistory?senderID={Brideno.Reg3Config.Instance.ClientId}&receiverLogin={receiverLogin}";
            var res =
                await HttpClient.GetFromJsonAsync<List<ChatMessage>>(url);
            return res;
        }

        /// <summary>
        /// Вызывается при получении сообщений из Cloud - RECEIVE_CHAT_MESSAGES
        /// </summary>
        /// <param name="message"></param>
        private void OnChatMessageReceived(ChatMessage message)
        {
            AddGeoClientLogInfo("Message received from: "+message.SenderName);
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null delegate to invoke.
            var h = ChatMessageReceived;
            if (h != null)
            {
                var args = new ChatMessageEventArgs();
                args.Message = message;
                h(this, args);
            }

        }
       

        public async Task SendChatMesssage(ChatMessage msg)
        {
            // The message travels in the query string, not the body. After ToJson, every &, / and
            // = is replaced by $amp$, $slh$ and $eqq$ before escaping, so "a=b" becomes "a$eqq$b"
            // and then "a%24eqq%24b".
            var url = $"api/chat/BroadCastMsgAsync?msg={Uri.EscapeDataString(msg.ToJson().Replace("&", "$amp$").Replace("/", "$slh$").Replace("=", "$eqq$"))}";
            var res = await HttpClient.PostAsync(url, null);
            // The log entry is written before the status check, so it is recorded even when
            // EnsureSuccessStatusCode then throws.
            AddGeoClientLogInfo("Message sent to: "+msg.ReceiverName);
            res.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// False both when no hub connection has been built and when one exists but is not in the
        /// Connected state.
        /// </summary>
        public bool HubConnected
        {
            get
            {
                if (hubConnection != null)
                    return hubConnection.State == HubProxy.HubConnectionState.Connected;
                return false;
            }
        }

        public async Task CheckHubConnected()
        {
            // Nothing is done when the hub already reports Connected.
            bool conn = HubConnected;
            if(!conn)
            {
                await Reconnect_Hub();
                // This waits in 100 ms steps until the hub reports Connected, and stops waiting
                // if Reconnect_Hub failed and left the hub missing or disconnected.
                while(!HubConnected && hubConnection != null && hubConnection.State != HubProxy.HubConnectionState.Disconnected) { await Task.Delay(100); }
            }
        }

        /// <summary>
        /// Replaced on every Reconnect_Hub call; after a failed start it stays set in the
        /// Disconnected state, which lets the wait loop in CheckHubConnected end.
        /// </summary>
        HubProxy.HubConnection hubConnection = null;

        async Task Reconnect_Hub()
        {            
            if (hubConnection != null)
            {
                // The old connection's disposal is started but not awaited before the field is
                // cleared and a new connection is built.
                _ = hubConnection.DisposeAsync();
                hubConnection = null;
            }
            try
            {
                // The hub URL is the server address with "signalr" appended directly, so the
                // address needs a trailing "/" for this to form a separate path segment.
                hubConnection = new HubProxy.HubConnectionBuilder().WithUrl($"{Brideno.Reg3Config.Instance.GeoCloudServerAdress}signalr").Build();

                // Every state callback wraps the HubConnectionChanged call in try/catch, so an
                // exception from a subscriber is only written to debug output and never reaches
                // SignalR.
                hubConnection.Closed += async (o) =>
                {
                    this.Connected = false;
                    try
                    {
                        if (HubConnectionChanged != null)
                            HubConnectionChanged(this, new ChangedEventArguments() { Connected = false });
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                };

                hubConnection.Reconnecting += async (o) =>
                {
                    this.Connected = false;
                    try
                    {
                        if (HubConnectionChanged != null)
                            HubConnectionChanged(this, new ChangedEventArguments() { Connected = false });
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                };

                hubConnection.Reconnected += async (o) =>
                {
                    this.Connected = true;
                    try
                    {
                        if (HubConnectionChanged != null)
                            HubConnectionChanged(this, new ChangedEventArguments() { Connected = true });
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                    // The client registers again once the connection is restored.
                    await ClientRegister();
                };



                // OnLog and OnConnected only write what the server sends to debug output.
                hubConnection.On<string, string>("OnLog", (mess, conn) =>
                {
                    System.Diagnostics.Debug.WriteLine($"OnLog {mess}");
                });

                hubConnection.On<string>("OnConnected", (conn) =>
                {
                    System.Diagnostics.Debug.WriteLine($"OnConnected {conn}");
                });

                // The first argument is ignored; only the JSON in the second is parsed. The
                // acknowledgement is sent after subscribers have run, so if parsing or a
                // subscriber throws, no IAmReceived is sent. The InvokeAsync task is not awaited.
                hubConnection.On<string, string>("SendChatMessage", (message, json) =>
                {
                    try
                    {
                        var mess = json.FromJson<ChatMessage>();
                        OnChatMessageReceived(mess);
                        hubConnection.InvokeAsync("IAmReceived", mess.Id);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine(e.ToString());
                    }
                });




                // If the server cannot be reached this throws, and control goes to the catch block
                // below.
                await hubConnection.StartAsync();

                this.Connected = true;

                try
                {
                    if (HubConnectionChanged != null)
                        HubConnectionChanged(this, new ChangedEventArguments() { Connected = true });
                }
                catch(Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e);
                }
                await ClientRegister();
                // Starting an already running timer leaves it running.
                chatUpdateTimer.Start();
            }
            catch(Exception e)
            {
                // A false notification is raised only if the client was reported connected, so
                // repeated failed attempts do not raise repeated notifications.
                if(this.Connected)
                {
                    this.Connected = false;
                    try
                    {
                        if (HubConnectionChanged != null)
                            HubConnectionChanged(this, new ChangedEventArguments() { Connected = false });
                    }
                    catch(Exception f)
                    {
                        System.Diagnostics.Debug.WriteLine(f);
                    }
                    
                }
                System.Diagnostics.Debug.WriteLine(e);
            }
        }

        /// <summary>
        /// last_capture holds the latest image of the form and stays null until the first capture.
        /// </summary>
        Brideno.RemoteDesktop.RemoteDesktopCapture RemoteDesktopCapture = new Brideno.RemoteDesktop.RemoteDesktopCapture();
        Bitmap last_capture = null;

        /// <summary>
        /// Set when SendData issues a darkness request and cleared once darkness reads 0 or less,
        /// so only one request is made per dark period.
        /// </summary>
        bool requestedDarkness = false;

        OneStepRecord currentRecord = null;

        public OneStepRecord CurrentRecord
        {
            get { return currentRecord; }
            set { currentRecord = value; }
        }

        /// <summary>
        /// Keeps only the most recent record from each new-data-at-depth event.
        /// </summary>
        public void OnData(object sender, Brideno.NewDataAtDepthEventArgs e)
        {
            CurrentRecord = e.GetCurrentData();
        }

        /// <summary>
        /// Does nothing unless UseGeoCloud is on; reading Instance creates the singleton if needed.
        /// </summary>
        public static void SetWellInfoChanged()
        {
            if (Brideno.Reg3Config.Instance.UseGeoCloud)
            {
                Instance.WellInfoChanged = true;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; captureDesktop marshals itself to the UI thread. A failed
        /// desktop capture is only logged, and the darkness check still runs.
        /// </summary>
        async Task SendData()
        {
            await Task.Run(() =>
            {

                try
                {
                    RemoteDesktopCapture.CaptureDesktop();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e);
                }
                if (Brideno.Reg3Config.Instance.DarknessMode == Brideno.DataContracts.LcdMode.Darkness)
                {
                    int darkness = RemoteDesktopCapture.CalculateDarkness();
                    if (darkness > 0)
                    {
                        System.Diagnostics.Debug.WriteLine($"darkness={darkness}");
                        SendLogMessage($"darkness={darkness}");
                    }
                    // Traced cases: -1 captures and clears the flag; 0 without a pending request
                    // captures nothing; 5 without a request logs, sets the flag and requests
                    // darkness without capturing; 5 with the flag set is forced to 0, captures and
                    // clears the flag. While it stays dark, calls alternate between requesting and
                    // capturing.
                    if (darkness < 0) //image is different
                    {
                        captureDesktop();
                    }
                    else if (requestedDarkness)
                    {
                        darkness = 0;
                        captureDesktop();
                    }
                    if (darkness > 0 && !requestedDarkness)
                    {
                        requestedDarkness = true;
                        ProcessRequest("", StationDataType.REQUEST_DARKNESS);
                    }
                    if (darkness <= 0)
                    {
                        requestedDarkness = false;
                    }
                }
                else
                {
                    captureDesktop();
                }

            });
        }

        /// <summary>
        /// Does nothing when MainForm is null. Invoke is synchronous, so a caller on another thread
        /// waits until the bitmap is drawn.
        /// </summary>
        void captureDesktop()
        {
            if (MainForm != null)
            {
                if (MainForm.InvokeRequired)
                {
                    MainForm.Invoke(new Action(captureDesktop));
                    return;
                }
                // The form is drawn on its UI thread, and each capture
                // replaces last_capture without disposing the previous bitmap.
                var b = new Bitmap(MainForm.Width, MainForm.Height);
                MainForm.DrawToBitmap(b, new Rectangle(0, 0, MainForm.Width, MainForm.Height));
                last_capture = b;
            }
        }

        /// <summary>
        /// Sends the text as a one-row table with a single Message column through DataManager; any
        /// exception is swallowed without logging.
        /// </summary>
        void SendLogMessage(string message)
        {
            try
            {
                var tableIn = new DataContracts.DataTable();
                tableIn.AddColumn("Message", message);

                var l = new List<DataRow>();
                l.Add(new DataRow() { Table = tableIn });
                DataManager.Instance.SendNewRemoteData(new RemoteDataEventArgs() { Datas = l });
                return;
            }
            catch
            {
            }

        }

        #region Send Logic
        /// <summary>
        /// If this SendData pass did not capture, for example darkness 0 with no pending request,
        /// the previous last_capture is sent again.
        /// </summary>
        async Task SendRequestedImage(string connectionID)
        {

            await SendData();

            if (last_capture != null)
            {
                var bytes2 = Brideno.ImageUtils.GetCompressedImage(last_capture);

                // Up to three hub attempts, with a blocking 500 ms sleep after each failure; after
                // the third failure the image is dropped without notice.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        await hubConnection.InvokeAsync("SendImage", bytes2, connectionID);
                        break;
                    }
                    catch
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }

        /// <summary>
        /// Сформировывается такое же сообщение как и основного Клиента
        /// </summary>
        /// <returns></returns>
        public async Task SendGtiData()
        {
            ProcessRequest("", StationDataType.GEO_INDICATOR_INFO_2);
        }
        /// <summary>
        /// Отправка информации о ПЛТ
        /// </summary>
        /// <returns></returns>
        public async Task SendPltInfo()
        {
            ProcessRequest("", StationDataType.PLT_POSITION);
        }

        /// <summary>
        /// Becomes true only when ProcessDarknessRequest runs with MainForm set; until then each
        /// call builds a new ProtocolServerGEO.
        /// </summary>
        bool inited = false;

        Brideno.Registration.Planshet planshet = null;
        bool planshetSent = false;
        DateTime lastSendTime;
        bool wellInfoSending = false;
        bool pltSending = false;
        string lastWellName;

        /// <summary>
        /// connectionID is not used. Each call captures the form and, if darkness is still above 0,
        /// issues another REQUEST_DARKNESS, which waits one second and returns here. The check
        /// therefore repeats about once per second until darkness reads 0 or less.
        /// </summary>
        async Task ProcessDarknessRequest(string connectionID)
        {
            if (!inited)
            {
                server = new ProtocolServerGEO(this);
                if (MainForm != null)
                {
                    AddGeoClientLogInfo("MainForm is null", 0);
                    captureDesktop();

                    if (RemoteDesktopCapture.CalculateDarkness() > 0)
                    {
                        ProcessRequest("", StationDataType.REQUEST_DARKNESS);
                    }

                    inited = true;
                }
            }
            else
            {
                captureDesktop();
                if (RemoteDesktopCapture.CalculateDarkness() > 0)
                {
                    ProcessRequest("", StationDataType.REQUEST_DARKNESS);
                }
            }
        }
        /// <summary>
        /// Posts the raw compressed bytes and logs their size through SendLogMessage. It retries
        /// only when PostAsync throws; the response status is not checked.
        /// </summary>
        async Task SendAutoImage()
        {
            await SendData();
            if (last_capture != null)
            {
                var bytes2 = Brideno.ImageUtils.GetCompressedImage(last_capture);

                if (bytes2 == null)
                {
                    SendLogMessage("WebClient: Bytes is null!");
                }
                else
                {
                    SendLogMessage("Bytes size is: " + bytes2.Length);
                }

                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        var res = await HttpClient.PostAsync("api/image/UpdateImage", new Http.ByteArrayContent(bytes2));
                        break;
                    }
                    catch
                    {
                        Thread.Sleep(500);
                    }
                }
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it or observe its exceptions. For
        /// REQUEST_DARKNESS, Thread.Sleep blocks the calling thread for one second before
        /// continuing. Types without a case are ignored.
        /// </summary>
        async void ProcessRequest(string connectionID, StationDataType t)
        {
            switch (t)
            {
                case Brideno.StationDataType.REQUEST_IMAGE:
                    await SendRequestedImage(connectionID);
                    break;
                case Brideno.StationDataType.REQUEST_DARKNESS:
                    Thread.Sleep(1000);
                    await ProcessDarknessRequest(connectionID);
                    break;
                case Brideno.StationDataType.REQUEST_AUTOSEND_IMAGE:
                    await SendAutoImage(); //only for autosend images
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Internet methods

        /// <summary>
        /// The configured ClientId, used as the station id in SendPing.
        /// </summary>
        string hostname { get { return Brideno.Reg3Config.Instance.ClientId; } }
        /// <summary>
        /// Each call creates a new CancellationTokenSource that cancels after the given
        /// milliseconds, 5000 by default.
        /// </summary>
        private CancellationToken GetDefaultCancellationToken()
        {
            return GetCancellationToken(5000);
        }
        private CancellationToken GetCancellationToken(int ms)
        {
            var cts = new CancellationTokenSource();
            cts.CancelAfter(ms);
            return cts.Token;
        }
        /// <summary>
        /// Retries every 2 seconds until a POST completes without throwing. A non-success status
        /// counts as done, and the loop never ends while the server stays unreachable.
        /// </summary>
        public async Task SendPing()
        {
            while (true)
            {
                try
                {
                    await HttpClient.PostAsync($"api/Mapmystation/setping?id={hostname}",null);
                    return;
                }
                catch
                {
                    await Task.Delay(2000);
                }
            }
        }

        #endregion

        #region HTTP and signalR
        /// <summary>
        /// Built on first access, so the base address is read once; later changes to
        /// GeoCloudServerAdress do not affect this client. Relative paths such as "api/Chat/..."
        /// replace the base's last segment unless the base ends in "/".
        /// </summary>
        public Http.HttpClient HttpClient
        {
            get
            {
                if (httpClient == null)
                    httpClient = new Http.HttpClient() { BaseAddress = new Uri(Brideno.Reg3Config.Instance.GeoCloudServerAdress) };
                return httpClient;
            }
        }
        #endregion

        #region SignalR
        
        private static CloudClient instance;
        /// <summary>
        /// Created on first access, which may be the first timer tick from the static constructor.
        /// </summary>
        public static CloudClient Instance
        {
            get
            {
                if (instance == null)
                    instance = new CloudClient();
                return instance;
            }
        }
        #endregion


    }
}
