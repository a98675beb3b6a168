/*
 * Keeps the cloud client's view of the current planshet, logs in to the cloud API and handles
 * remote-desktop access requests. Login posts credentials and stores the returned bearer token in
 * the default headers of the shared HttpClient, which CheckLogin and other calls on that client
 * then send. GetPlanshetInfo turns the current planshet into a PlanshetInfo of its category, name
 * and road-bound curves. Remote access goes through the UI thread, where the user is asked before
 * the external remote-desktop process is started. The constructor creates the HttpClient with its
 * base address and sets the change flags true.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno.RemoteDesktop;
using Brideno.Registration;
using Microsoft.AspNetCore.SignalR.Client;

namespace Brideno.GeoCloudClient
{
    public partial class CloudClient
    {
        public bool WellInfoChanged { get => _WellInfoChanged; private set => _WellInfoChanged = value; }
        public Planshet CurrentPlanshet
        {
            // Any assignment, even of the same planshet or null, sets PlanshetChanged.
            get => _CurrentPlanshet; set
            {
                _CurrentPlanshet = value;
                PlanshetChanged = true;
            }
        }

        /// <summary>
        /// Static entry point that flags the singleton only when cloud use is enabled in the
        /// configuration.
        /// </summary>
        public static void SetPlanshetChanged()
        {
            if (Reg3Config.Instance.UseGeoCloud)
                Instance.PlanshetChanged = true;
        }

        /// <summary>
        /// Returns an empty PlanshetInfo when there is no current planshet. Category is the name of
        /// the folder holding the file, so a FileName of C:\Data\Wells\a.plt gives "Wells". Curves
        /// with Road 0 or less are skipped.
        /// </summary>
        public PlanshetInfo GetPlanshetInfo()
        {
            PlanshetInfo pi = new PlanshetInfo();
            if (CurrentPlanshet != null)
            {
                pi.Category = Path.GetFileName(Path.GetDirectoryName(CurrentPlanshet.FileName));
                pi.PlanshetName = CurrentPlanshet.Name;
                foreach (var c in CurrentPlanshet.LineCurves.Where(c => c.Road > 0))
                {
                    // A curve without its own precision falls back to the configured default.
                    int decimals = c.DecimalPieces ?? Reg3Config.Instance.DecimapPieces;
                    CurveInfo ci = new CurveInfo()
                    {
                        Name = c.Name,
                        Units = c.Unit,
                        Color = c.LineColor.ToArgb(),
                        DecimalPieces = decimals
                    };
                    pi.Curves.Add(ci);
                }
            }
            return pi;
        }
        
        public async Task DoStationExhangeJob()
        {
            // LongRunning asks the scheduler for a dedicated thread rather than a pool thread.
            await Task.Factory.StartNew(() => DoStationExhangeWork(), TaskCreationOptions.LongRunning);
        }

        public async Task SendMetrology(string moduleName, DeviceConstants dc)
        {
            await Task.Factory.StartNew(() => SendMetrologyAsync(moduleName, dc), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Polls every 50 ms for as long as the hub is connecting or reconnecting. It returns false
        /// when there is no hub or it ends up in any state other than Connected.
        /// </summary>
        public async Task<bool> TestConnection()
        {
            while (hubConnection != null && (hubConnection.State == HubConnectionState.Connecting
                || hubConnection.State == HubConnectionState.Reconnecting))
            {
                await Task.Delay(50);
            }
            return hubConnection != null
                && hubConnection.State == HubConnectionState.Connected;

        }
        /// <summary>
        /// Uses the stored credentials and the instance's HttpClient, so the token is set on the
        /// headers this client uses afterwards.
        /// </summary>
        public async Task<string> Login()
        {
            return await Login(Reg3Config.Instance.GeoCloudLogin,
                Reg3Config.Instance.GeoCloudPassword, HttpClient);
        }

        /// <summary>
        /// Returns null on success and an error text otherwise. Exceptions, including cancellation
        /// after the 2-second timeout, are caught and their message returned.
        /// </summary>
        public static async Task<string> Login(string login, string pass, HttpClient httpClient)
        {
            try
            {
                string error = null;
                using (CancellationTokenSource cts = new CancellationTokenSource())
                {
                    cts.CancelAfter(2000);
                    var payload = new { login = login, password = pass };
                    using (var response = await httpClient.PostAsJsonAsync("Auth/login", payload, cts.Token))
                    {
                        if (!response.IsSuccessStatusCode)
                            return "Ошибка аутентификации:" + response.ReasonPhrase;
                        var result = await response.Content.ReadAsStringAsync();
                        System.Text.Json.JsonDocument jd = System.Text.Json.JsonDocument.Parse(result);
                        if (jd.RootElement.TryGetProperty("access_token", out var t1))
                        {
                            // The old header is removed first because Add would put a second
                            // Authorization value beside it.
                            httpClient.DefaultRequestHeaders.Remove("Authorization");
                            httpClient.DefaultRequestHeaders.Add("Authorization", "bearer " + t1.GetString());
                        }
                        else
                        {
                            // If the reply has neither access_token nor error, GetProperty throws
                            // and the catch returns that exception's message.
                            error = jd.RootElement.GetProperty("error").GetString();
                        }
                    }
                }
                if (error != null)
                    return error;

                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns false when cloud use is disabled, on any exception including the 1-second
        /// timeout, or on a non-success status. The request carries this machine's name.
        /// </summary>
        public async Task<bool> CheckLogin()
        {
            while (HttpClient.DefaultRequestHeaders == null)
            {
                await Task.Delay(100);
            }
            if (!Reg3Config.Instance.UseGeoCloud)
                return false;
            CancellationTokenSource cts = new CancellationTokenSource();
            cts.CancelAfter(1000);
            var payload = new { station = Environment.MachineName };
            HttpResponseMessage httpResponseMessage = null;
            try
            {
                httpResponseMessage = await HttpClient.PostAsJsonAsync("Auth/checklogin", payload, cts.Token);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            using (httpResponseMessage)
            {
                if (httpResponseMessage.IsSuccessStatusCode)
                    return true;
                else
                    return false;
            }
        }

        public void AskRemoteAccess()
        {
            if (MainForm == null)
                return;
            // Invoke blocks the calling thread until the UI-thread handler has finished.
            MainForm.Invoke(new Action(AskRemoteAccessUIThread));
        }
        public void AskRemoteAccessUIThread()
        {
            // Guards against re-entry, since the dialog's modal loop keeps pumping messages and a
            // further Invoke can run while it is open.
            if (AskingRemoteAccess)
                return;
            // Once access has been granted, a stopped app is restarted without asking. If the app
            // is still running, the user is asked again.
            if (RemoteAcessGranted && !RemoteDesktopAppRunning())
            {
                RunRemoteDesktopApp();
                return;
            }
            AskingRemoteAccess = true;
            var res = MessageBox.Show("Разрешить доступ к текущему окну на рабочем месте для удаленного пользователя?", "Запрос удаленного доступа", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                RemoteAcessGranted = true;
                RunRemoteDesktopApp();
            }
            AskingRemoteAccess = false;
        }

        public bool RemoteDesktopAppRunning()
        {
            return Process.GetProcessesByName(RemoteDesktopAppName).Length != 0;
        }
        public void RunRemoteDesktopApp()
        {
            // Every running instance is killed before a fresh one starts from the application
            // folder, so only the new copy remains.
            string fname = Path.Combine(Brideno.RegPaths.App, RemoteDesktopAppName + ".exe");
            var processes = Process.GetProcessesByName(RemoteDesktopAppName);
            for (int i = 0; i < processes.Length; i++)
            {
                processes[i].Kill();
            }
            Process.Start(fname);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CloudClient()
        {
            // Both change flags start true.
            ImageCapture = new RemoteDesktopCapture();
            SendPltPictureAlfa = true;
            PlanshetChanged = true;

            HttpClient = new HttpClient();
            HttpClient.BaseAddress = new Uri("http://127.0.0.1/GeoCloud/api/");

            fuelFlowCounter.Start();
            _WellInfoChanged = true;
            LastApiTestTime = DateTime.Now;
            RemoteDesktopAppName = "GCIntegrationObjectAcceptor";

        }
    }
}
