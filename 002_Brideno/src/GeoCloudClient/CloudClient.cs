/*
 * Keeps this station's single shared link to the cloud server. A static timer runs an exchange
 * job: it logs in over HTTP, retests the API at most every ten seconds, keeps a SignalR hub
 * connection open, and pings and pushes template or well info while their changed flags are set.
 * The server requests data through the hub's AskData callback, and OnAskData routes each request.
 * Most of those requests post a payload over HTTP and then notify the hub with the caller's
 * connection id. Remote access requests and incoming chat go to the UI. The latest record and
 * template are set from outside through OnData and CurrentPlanshet, and the static Log holds
 * recent status lines.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Linq;
using System.Net.Http;
using MyAspNetCore.Common;
using System.IO;
using Brideno.RemoteDesktop;
using Brideno.Registration;
using System.Net.Http.Json;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Brideno.GeoCloudClient
{
    public class CloudClient
    {
        /// <summary>
        /// Backing field for Instance, created on first access and then reused by the timer job and
        /// all callers.
        /// </summary>
        static CloudClient _CloudClient;
        HttpClient _HttpClient;
        HubConnection hubConnection;
        RemoteDesktopCapture ImageCapture = new RemoteDesktopCapture();

        /// <summary>
        /// Passed as the last argument to MakeSendFrame. It starts true, is cleared after each
        /// picture is encoded, and is set again only by a PltPictureAlfa request.
        /// </summary>
        bool SendPltPictureAlfa = true;
        /// <summary>
        /// Both image fields are filled by MakeFormBitmap on the UI thread and read afterwards by
        /// SendPltPicture.
        /// </summary>
        private byte[] FormBitmapData;
        private PixelImageData FormPixelImageData;
        private Planshet _CurrentPlanshet;

        /// <summary>
        /// Starts true, so template info is sent on the first tick that finds the hub connected.
        /// </summary>
        bool PlanshetChanged = true;
        public IMainRegWindow MainForm { get; set; }

        static System.Timers.Timer _Timer = new System.Timers.Timer();

        public static List<CloudEventItem> Log { get; private set; } = new List<CloudEventItem>();

        /// <summary>
        /// Runs on first use of the type, so the exchange timer starts as soon as anything touches
        /// CloudClient.
        /// </summary>
        static CloudClient()
        {
            _Timer.Elapsed += async (s, e) => { await OnExchangeTimerTick(s, e); };
            _Timer.Interval = 2000;
            _Timer.Start();
        }

        static async Task OnExchangeTimerTick(object source, System.Timers.ElapsedEventArgs e)
        {
            // Stopping during the job and restarting afterwards keeps ticks from overlapping. A
            // job that runs longer than 2 s delays the next tick instead of running alongside it.
            _Timer.Stop();
            if (Reg3Config.Instance.UseGeoCloud)
                await Instance.DoStationExhangeJob();



            _Timer.Start();
        }

        public static CloudClient Instance
        {
            get
            {
                if (_CloudClient == null)
                    _CloudClient = new CloudClient();
                return _CloudClient;
            }
        }

        public HttpClient HttpClient
        {
            get
            {
                // Created once, using the server address from config at the time of first access;
                // the static Login later sets the token header on this same client.
                if (_HttpClient == null)
                    _HttpClient = new HttpClient() { BaseAddress = new Uri(Reg3Config.Instance.GeoCloudServerAdress) };
                return _HttpClient;
            }
        }

        public static void AddGeoClientLogInfo(string message, int level = 0)
        {
            Log.Add(new CloudEventItem { Event = message, Level = level });
            // The list is trimmed only once it passes 1000 entries: the 1001st entry drops the
            // oldest 100, leaving 901. The property then points to a new list.
            if (Log.Count > 1000)
            {
                Log = Log.Skip(100).ToList();
            }
        }

        public static event EventHandler<ChatMessageEventArgs> ChatMessageReceived;

        /// <summary>
        /// Any failure, including a network error, is swallowed and yields an empty list.
        /// </summary>
        public async Task<List<ChatMessage>> GetMessagesHistory(string receiverLogin)
        {
            try
            {
                return await HttpClient.ApiPost<List<ChatMessage>>("api/ChatMessages", receiverLogin);
            }
            catch
            {
            }
            return new List<ChatMessage>();
        }



        /// <summary>
        /// Runs from the hub handler; exceptions thrown by subscribers are logged and do not
        /// propagate back into the hub.
        /// </summary>
        void OnChatMessage(ChatMessage message)
        {
            try
            {
                CloudClient.AddGeoClientLogInfo("Message from " + message.SenderName);
                ChatMessageReceived?.Invoke(this, new ChatMessageEventArgs
                {
                    Message = message
                });
            }
            catch (Exception exc)
            {
                Logger.LogError(exc, "CloudClient OnChatMessage");
            }
        }

        public async Task SendChatMesssage(ChatMessage msg)
        {
            CloudClient.AddGeoClientLogInfo("Message to " + msg.ReceiverName);
            // When the hub is not connected, the message is logged but not sent.
            if (hubConnection != null && hubConnection.State == HubConnectionState.Connected)
            {
                await hubConnection.SendAsync(StationDataHubMethodNames.ChatMessage, msg.ReceiverLogin, msg.SenderLogin, msg.Message);
            }
        }

        public bool HubConnected => hubConnection != null && hubConnection.State == HubConnectionState.Connected;

        /// <summary>
        /// Builds the hub when none exists and restarts it only when it is Disconnected. A hub that
        /// is connecting or reconnecting is left to its automatic reconnect.
        /// </summary>
        public async Task CheckHubConnected()
        {
            if (hubConnection == null)
                await InitHub();
            else
            {
                if (hubConnection.State == HubConnectionState.Disconnected)
                    await hubConnection.StartAsync();
            }
        }

        /// <summary>
        /// Соединение с Hub'ом
        /// </summary>
        async Task InitHub()
        {
            AddGeoClientLogInfo("Init Hub...");
            try
            {
                // Trimming a trailing slash from the configured address keeps exactly one
                // separator before "station-data".
                hubConnection = new HubConnectionBuilder().WithUrl(Reg3Config.Instance.GeoCloudServerAdress.TrimEnd('/') + "/station-data")
                     .WithAutomaticReconnect()
                    .Build();

                // Handlers are registered before StartAsync so that server calls arriving right
                // after connect are not missed.
                hubConnection.On<string, StationDataType>(StationDataHubMethodNames.AskData,
                async (connID, t) =>
                {
                    await OnAskData(connID, t);
                });

                hubConnection.On<ChatMessage>(StationDataHubMethodNames.ChatMessage,
                    (msg) =>
                    {
                        OnChatMessage(msg);
                    });

                await hubConnection.StartAsync();
                AddGeoClientLogInfo("Init Hub compited");
            }
            catch (Exception exc)
            {
                // Clearing the field makes the next CheckHubConnected build a fresh connection
                // instead of restarting a broken one.
                hubConnection = null;
                AddGeoClientLogInfo("Init Hub Error: " + exc.Message);
            }
        }

        string StationLogin => Reg3Config.Instance.GeoCloudLogin;

        private System.Threading.CancellationToken GetTimeOutToken()
        {
            return GetTimeOutToken(5000);
        }

        /// <summary>
        /// Every hub send made with this token is cancelled after the timeout. DoStationExhangeJob
        /// treats the resulting OperationCanceledException as a dead hub.
        /// </summary>
        private System.Threading.CancellationToken GetTimeOutToken(int timeOut)
        {
            System.Threading.CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();

            cancellationTokenSource.CancelAfter(timeOut);
            return cancellationTokenSource.Token;
        }


        public async Task SendPing()
        {
            // Dereferences hubConnection without a null check; the exchange job calls this only
            // after HubConnected is true. The log line is written even when nothing was sent.
            if (hubConnection.State == HubConnectionState.Connected)
            {
                await hubConnection.SendAsync(StationDataHubMethodNames.Ping, StationLogin, GetTimeOutToken());
            }
            CloudClient.AddGeoClientLogInfo("Send Hub Ping");
        }

        /// <summary>
        /// Послать текущие данные каротажа
        /// </summary>
        async Task SendCurrentData(string connectionID)
        {

            // The record and template are copied to locals first, so all values come from one
            // record even if OnData replaces it meanwhile. DestIndex is in hundredths, so 12345
            // becomes depth 123.45. Speed is sent as a magnitude. The hub is notified only when a
            // template is set.
            if (CurrentRecord != null)
            {
                var rec = CurrentRecord;
                var pl = CurrentPlanshet;
                var d = new CloudStationCurrentData
                {
                    Depth = (decimal)rec.DestIndex / (decimal)100,
                    Speed = (decimal)Math.Abs(rec.Speed)
                };
                if (rec.Chanels.ContainsKey("k_tense"))
                    d.Tense = (decimal)rec.Chanels["k_tense"];

                if (pl != null)
                {
                    // Only curves with Road above zero are sent, and only when the record has a
                    // non-NaN value for them.
                    foreach (var c in pl.LineCurves.Where(c => c.Road > 0))
                    {
                        if (rec.CurvesData.ContainsKey(c.Name) && !double.IsNaN(rec.CurvesData[c.Name]))
                            d.Data[c.Name] = rec.CurvesData[c.Name];
                    }
                    CloudClient.AddGeoClientLogInfo("Send Current Data");

                    await hubConnection.SendAsync(StationDataHubMethodNames.NewCurrentData, connectionID, d, GetTimeOutToken());
                }
            }

        }

        /// <summary>
        /// WellInfoChanged is cleared only after both the HTTP post and the hub notification
        /// succeed. Otherwise the exchange job retries on its next tick.
        /// </summary>
        private async Task SendWellInfo()
        {
            var d = new CloudStationWellInfo()
            {
                Well = WellInfo.CurrentWellInfo.Well,
                Operator = WellInfo.CurrentWellInfo.Operator
            };

            var response = await HttpClient.PostAsJsonAsync<CloudStationWellInfo>("api/stations/well-info", d);
            if (response.IsSuccessStatusCode && hubConnection.State == HubConnectionState.Connected)
            {
                CloudClient.AddGeoClientLogInfo("Send Well Info");
                await hubConnection.SendAsync(StationDataHubMethodNames.NewWellInfo, StationLogin, GetTimeOutToken());
                WellInfoChanged = false;
            }
        }

        /// <summary>
        /// Reads the main form's image, so it must run on the UI thread; SendPltPicture invokes it
        /// through MainForm.Invoke.
        /// </summary>
        void MakeFormBitmap()
        {
            if (MainForm != null)
            {
                FormBitmapData = MainForm.GetFormImageData();
                FormPixelImageData = MainForm.GetFormImagePixelData();
            }
        }


        public static void WriteErrorLog(Exception exception)
        {
            string fileName = "Registration3_error.log";
            try
            {
                // OpenOrCreate followed by a seek to the end appends to any existing log. Any I/O
                // error is ignored.
                using var fs = new FileStream(Path.Combine(RegPaths.App, fileName), FileMode.OpenOrCreate, FileAccess.Write);
                fs.Seek(0, SeekOrigin.End);
                StreamWriter w = new StreamWriter(fs);
                w.Write(GetErrorLogString(exception));
                w.Flush();
                fs.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds one entry containing a timestamp, the message, the source and target site, and
        /// the stack trace. Only the first level of InnerException is included.
        /// </summary>
        private static string GetErrorLogString(Exception exception)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString());
            sb.AppendLine(exception.Message);
            sb.AppendLine(exception.Source + "  " + exception.TargetSite);
            sb.AppendLine(exception.StackTrace);
            if (exception.InnerException != null)
            {
                sb.AppendLine("InnerException:");
                sb.AppendLine(exception.InnerException.Message);
                sb.AppendLine(exception.InnerException.Source + "  " + exception.InnerException.TargetSite);
                sb.AppendLine(exception.InnerException.StackTrace);
                exception = exception.InnerException;
            }
            sb.Append("\r\n\r\n");
            return sb.ToString();
        }


        private async Task SendPltPicture(string connectionID)
        {
            try
            {
                CloudClient.AddGeoClientLogInfo("Send Plt Picture");
                // Invoke blocks until the UI thread has captured the form, so the image fields are
                // current before encoding starts.
                if (MainForm != null && !MainForm.IsDisposed)
                    MainForm.Invoke(new Action(MakeFormBitmap));
                // Without a MainForm the fields stay null and nothing is sent. Errors go to the
                // error log file rather than to Logger.
                if (FormBitmapData != null)
                {
                    byte[] sendFrmeData = ImageCapture.MakeSendFrame(FormPixelImageData.Data, FormPixelImageData.Width,
                        FormPixelImageData.Height, SendPltPictureAlfa).ToArray();
                    SendPltPictureAlfa = false;
                    var d = new PltPictureData
                    {
                        SendFrameData = sendFrmeData
                    };
                    var response = await HttpClient.PostAsJsonAsync<PltPictureData>("api/stations/plt-image", d);
                    if (response.IsSuccessStatusCode)
                        await hubConnection.SendAsync(StationDataHubMethodNames.NewPltPicture, connectionID, GetTimeOutToken());
                }
            }
            catch (Exception exc)
            {
                WriteErrorLog(exc);
            }
        }


        /// <summary>
        /// Needs both a template and a record. Depth uses the same hundredths scaling as
        /// SendCurrentData, and the HTTP response is not checked.
        /// </summary>
        public async Task SendGtiData()
        {
            if (CurrentPlanshet != null)
            {
                if (CurrentRecord != null)
                {
                    var d = new Standard.Cloud.GtiDataModel
                    {
                        ToolName = CurrentPlanshet.Name,
                        Depth = (double)CurrentRecord.DestIndex / 100,
                        Time = CurrentRecord.Time
                    };
                    if (CurrentRecord.Chanels.ContainsKey("k_tense"))
                    {
                        d.Tense = (double)CurrentRecord.Chanels["k_tense"];
                    }

                    await HttpClient.PostAsJsonAsync<Standard.Cloud.GtiDataModel>("api/GtiData/set-gti-data", d);
                    CloudClient.AddGeoClientLogInfo("Send Gti Data");
                }
            }
        }

        /// <summary>
        /// Request types not listed in the switch are ignored. PltPictureAlfa only sets the flag
        /// for the next picture. Exceptions are logged so the hub callback never faults.
        /// </summary>
        private async Task OnAskData(string connectionID, StationDataType t)
        {
            try
            {
                switch (t)
                {
                    case StationDataType.CurrentData:
                        await SendCurrentData(connectionID);
                        break;
                    case StationDataType.WellInfo:
                        await SendWellInfo();
                        break;
                    case StationDataType.PltPicture:
                        await SendPltPicture(connectionID);
                        break;

                    case StationDataType.PltPictureAlfa:
                        SendPltPictureAlfa = true;
                        break;
                    case StationDataType.PltInfo:
                        await SendPltInfo();
                        break;
                    case StationDataType.GTIData:
                        await SendGtiData();
                        break;
                    case StationDataType.RemoteAccessPremission:
                        AskRemoteAccess();
                        break;
                }
            }
            catch (Exception exc)
            {
                Logger.LogError(exc, "GeoCloudClient OnAskData ");
            }
        }

        public OneStepRecord CurrentRecord { get; set; }

        /// <summary>
        /// Meant as an event handler; each event simply replaces the record that later sends will
        /// read.
        /// </summary>
        public void OnData(object sender, NewDataAtDepthEventArgs e)
        {
            CurrentRecord = e.Record;
        }

        /// <summary>
        /// Has no effect while the cloud is disabled. Otherwise the flag is picked up by the next
        /// exchange tick.
        /// </summary>
        public static void SetWellInfoChanged()
        {
            if (Reg3Config.Instance.UseGeoCloud)
                Instance.WellInfoChanged = true;
        }

        public bool WellInfoChanged { get; private set; }

        public Planshet CurrentPlanshet
        {
            get => _CurrentPlanshet;
            // Any assignment marks the template as changed, even assigning the same template
            // again.
            set
            {
                PlanshetChanged = true;
                _CurrentPlanshet = value;
            }
        }

        public static void SetPlanshetChanged()
        {
            if (Reg3Config.Instance.UseGeoCloud)
                Instance.PlanshetChanged = true;
        }

        /// <summary>
        /// Информация о шаблоне
        /// </summary>
        /// <returns></returns>
        public PlanshetInfo GetPlanshetInfo()
        {
            // Category is the name of the folder holding the template file: a file at
            // Acoustic\a.plt gives "Acoustic". A curve without its own DecimalPieces uses the
            // configured default. Without a template the result has no category, name or curves.
            PlanshetInfo res = new PlanshetInfo();
            if (CurrentPlanshet != null)
            {
                res.Category = Path.GetFileName(Path.GetDirectoryName(CurrentPlanshet.FileName));
                res.PlanshetName = CurrentPlanshet.Name;
                foreach (var c in CurrentPlanshet.LineCurves.Where(c => c.Road > 0))
                {
                    var decimalP = c.DecimalPieces.HasValue ? c.DecimalPieces.Value : Reg3Config.Instance.DecimapPieces;
                    CurveInfo ci = new CurveInfo
                    {
                        Name = c.Name,
                        Units = c.Unit,
                        Color = c.LineColor.ToArgb(),
                        DecimalPieces = decimalP
                    };
                    res.Curves.Add(ci);
                }
            }
            return res;
        }

        /// <summary>
        /// When not connected, a tick only tries to log in, and the rest waits for the next tick.
        /// Because LastApiTestTime starts at construction, the first API test comes about ten
        /// seconds later. A failed test clears Connected, which sends the next tick back to Login.
        /// </summary>
        public async Task DoStationExhangeJob()
        {
            try
            {
                if (Connected)
                {
                    if ((DateTime.Now - LastApiTestTime).TotalSeconds > 10)
                    {
                        await TestConnection();
                        LastApiTestTime = DateTime.Now;
                    }
                    await CheckHubConnected();
                    if (HubConnected)
                    {
                        await SendPing();
                        if (PlanshetChanged)
                        {
                            await SendPltInfo();
                        }
                        if (WellInfoChanged)
                        {
                            await SendWellInfo();
                        }
                    }
                }
                else
                {
                    await Login();
                }
            }
            catch (OperationCanceledException exc)
            {
                Logger.LogError(exc, "DoStationExhangeJob");
                // A timed-out hub send lands here. The hub is detached before it is disposed, so
                // the next CheckHubConnected builds a new one even if DisposeAsync fails.
                var oldHub = hubConnection;
                hubConnection = null;
                if (oldHub != null)
                {
                    try
                    {
                        await oldHub.DisposeAsync();
                    }
                    catch (Exception disposeExc)
                    {
                        Logger.LogError(disposeExc, "DoStationExhangeJob");
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.LogError(exc, "DoStationExhangeJob");
                CloudClient.AddGeoClientLogInfo("Init Hub Error: " + exc.Message);
            }
        }

        /// <summary>
        /// PlanshetChanged is cleared only when the post succeeds and the hub notification is sent,
        /// so a failure is retried on later ticks.
        /// </summary>
        public async Task SendPltInfo()
        {
            if (CurrentPlanshet != null)
            {
                var d = GetPlanshetInfo();
                var response = await HttpClient.PostAsJsonAsync<PlanshetInfo>("api/stations/plt-info", d);
                if (response.IsSuccessStatusCode && hubConnection.State == HubConnectionState.Connected)
                {
                    CloudClient.AddGeoClientLogInfo("Send Plt Info");
                    await hubConnection.SendAsync(StationDataHubMethodNames.NewPltInfo, StationLogin, GetTimeOutToken());
                    PlanshetChanged = false;
                }
            }
        }

        /// <summary>
        /// Copies each curve's record point and constants into the model. A non-success response
        /// throws with the server's response body as the message; network errors propagate to the
        /// caller.
        /// </summary>
        public async Task SendMetrology(string moduleName, DeviceConstants dc)
        {
            var d = new MetrologyNumModel
            {
                Number = dc.Number,
                Date = dc.Date,
                ToolLenghtM = dc.DeviceLength,
                ModuleName = moduleName
            };
            foreach (CurveConstants cc in dc.Collection)
            {
                var mcc = new MetrologyCurveConstantsModel
                {
                    CurveName = cc.Name,
                    RecordPoint = cc.AdditCurveInfo.RecordPoint
                };
                foreach (Constant c in cc.Collection)
                {
                    mcc.Constants.Add(new MetrologyConstantModel { Name = c.Name, Value = c.Value });
                }
                d.Constants.Add(mcc);
            }

            var response = await HttpClient.PostAsJsonAsync<MetrologyNumModel>("api/Metrology/UpdateNum", d);
            if (!response.IsSuccessStatusCode)
            {
                string answer = await response.Content.ReadAsStringAsync();
                throw new Exception(answer);
            }

        }

        public bool Connected { get; private set; }

        /// <summary>
        /// Can only clear Connected; only Login sets it back to true.
        /// </summary>
        public async Task<bool> TestConnection()
        {
            try
            {
                var response = await HttpClient.GetAsync("api/login/test");
                AddGeoClientLogInfo($"Test Api Connection : {response.IsSuccessStatusCode}");
                if (!response.IsSuccessStatusCode)
                    Connected = false;
                return response.IsSuccessStatusCode;
            }
            catch(Exception exc)
            {
                Connected = false;
                AddGeoClientLogInfo("TestConnection : " + exc.Message);
            }
            return false;
        }

        /// <summary>
        /// Connected is cleared before the attempt, so any failure leaves it false until a later
        /// login succeeds.
        /// </summary>
        public async Task<string> Login()
        {
            Connected = false;
            var res = await Login(Reg3Config.Instance.GeoCloudLogin, Reg3Config.Instance.GeoCloudPass, HttpClient);
            if (res != null)
                Connected = true;
            return res;
        }

        /// <summary>
        /// Returns null on a non-success status or an exception. On success, all default headers
        /// are cleared and replaced by the token header.
        /// </summary>
        public static async Task<string> Login(string login, string pass, HttpClient httpClient)
        {
            AddGeoClientLogInfo("Login as " + login + "...");
            try
            {
                var loginModel = new LoginInfoModel()
                {
                    LoginName = login,
                    Password = pass
                };
                var response = await httpClient.PostAsJsonAsync<LoginInfoModel>("api/login", loginModel);
                if (response.IsSuccessStatusCode)
                {
                    string token = await response.Content.ReadAsStringAsync();
                    if (token != null)
                    {
                        httpClient.DefaultRequestHeaders.Clear();
                        httpClient.DefaultRequestHeaders.Add("token", token);
                        AddGeoClientLogInfo("Login as " + login + " complited");
                    }
                    return token;
                }
            }
            catch(Exception exc)
            {
                AddGeoClientLogInfo("Login as " + login + " error: " + exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns false without a request when not connected, and also on any non-success
        /// response.
        /// </summary>
        public async Task<bool> CheckLogin()
        {
            if (Connected)
            {
                var response = await HttpClient.GetAsync("api/login");
                if (response.IsSuccessStatusCode)
                    return await response.Content.ReadFromJsonAsync<bool>();
            }
            return false;
        }

        public void AskRemoteAccess()
        {
            if (MainForm != null)
                MainForm.Invoke(new Action(AskRemoteAccessUIThread));
        }

        bool AskingRemoteAccess = false;
        bool RemoteAcessGranted = false;

        /// <summary>
        /// The AskingRemoteAccess flag drops requests that arrive while the dialog is open. After a
        /// grant, a request made while the app is not running starts it without asking; while it is
        /// running, the question is shown again.
        /// </summary>
        public void AskRemoteAccessUIThread()
        {
            if (AskingRemoteAccess)
                return;

            if (RemoteAcessGranted && !RemoteDesktopAppRunning())
            {
                RunRemoteDesktopApp();
                return;
            }

            AskingRemoteAccess = true;
            if (MainForm != null && GlobalUI.UI.ShowQuestionMessageBox(
                "Получен запрос на удаленное управление компьютером.\r\nРазрешить управление?", "Облако Эликом", false))
            {
                RemoteAcessGranted = true;
                RunRemoteDesktopApp();
            }
            AskingRemoteAccess = false;
        }

        private string RemoteDesktopAppName = "RemoteDesktopAppCore";

        public bool RemoteDesktopAppRunning()
        {
            var processes = System.Diagnostics.Process.GetProcessesByName(RemoteDesktopAppName);
            return processes.Length > 0;
        }

        /// <summary>
        /// Every running process with the app's name is killed before the executable is started
        /// from the application folder, so only one copy remains.
        /// </summary>
        public void RunRemoteDesktopApp()
        {
            string appFullName = Path.Combine(RegPaths.App, RemoteDesktopAppName + ".exe");
            var processes = System.Diagnostics.Process.GetProcessesByName(RemoteDesktopAppName);
            foreach (var p in processes)
            {
                p.Kill();
            }
            System.Diagnostics.Process.Start(appFullName);
        }

        private DateTime LastApiTestTime = DateTime.Now;

    }
}
