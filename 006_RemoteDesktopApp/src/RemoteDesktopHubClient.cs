using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Brideno.GeoCloudClient;
using Microsoft.AspNetCore.SignalR.Client;

namespace Brideno.RemoteDesktop
{
    /// <summary>
    /// The remote-desktop side of the station's cloud link, run by RemoteDesktopApp once the user
    /// allowed remote access: it logs in to the cloud API (LoginHelper, the station's login),
    /// keeps the station-data hub connected, and answers the hub's desktop-image requests with
    /// frames of the primary screen (RemoteDesktopCapture: only changed blocks, all of them after
    /// an Alfa request).
    /// </summary>
    public class RemoteDesktopHubClient
    {
        HubConnection hubConnection;
        readonly RemoteDesktopCapture ImageCapture = new RemoteDesktopCapture();
        bool SendAlfa = true;

        public bool ApiConnected { get; private set; }

        public bool HubConnected => hubConnection != null && hubConnection.State == HubConnectionState.Connected;

        /// <summary>
        /// Bytes of desktop frames sent since start.
        /// </summary>
        public long DataTransfered { get; private set; }

        string StationLogin => Reg3Config.Instance.GeoCloudLogin;

        /// <summary>
        /// The window's device scale (1.25 at 120 DPI): screen bounds are in device-independent
        /// units, the capture is in pixels.
        /// </summary>
        public void SetDpiScale(double dpi)
        {
            ImageCapture.DpiAspect = dpi;
        }

        public async Task ApiLogin()
        {
            ApiConnected = await LoginHelper.GetToken(Reg3Config.Instance.GeoCloudLogin, Reg3Config.Instance.GeoCloudPass) != null;
        }

        public async Task TestApiConnection()
        {
            try
            {
                var response = await LoginHelper.Client.GetAsync("api/login/test");
                ApiConnected = response.IsSuccessStatusCode;
            }
            catch
            {
                ApiConnected = false;
            }
        }

        /// <summary>
        /// Builds the hub on first use; later a Disconnected hub is started again.
        /// </summary>
        public async Task CheckHubConnected()
        {
            if (hubConnection == null)
            {
                hubConnection = new HubConnectionBuilder().WithUrl(Reg3Config.Instance.GeoCloudServerAdress.TrimEnd('/') + "/station-data")
                    .WithAutomaticReconnect()
                    .Build();
                hubConnection.On<string, StationDataType>(StationDataHubMethodNames.AskData, async (connID, t) => await OnAskData(connID, t));
                try
                {
                    await hubConnection.StartAsync();
                }
                catch
                {
                    hubConnection = null;
                    throw;
                }
            }
            else if (hubConnection.State == HubConnectionState.Disconnected)
                await hubConnection.StartAsync();
        }

        public async Task SendPing()
        {
            if (HubConnected)
                await hubConnection.SendAsync(StationDataHubMethodNames.Ping, StationLogin);
        }

        async Task OnAskData(string connectionID, StationDataType t)
        {
            if (t == StationDataType.DesktopImageAlfa)
                SendAlfa = true;
            else if (t == StationDataType.DesktopImage)
                await SendDesktopImage(connectionID);
        }

        /// <summary>
        /// Uploads the frame like the station's tablet picture (api/stations/...) and tells the
        /// asking connection through the hub.
        /// </summary>
        async Task SendDesktopImage(string connectionID)
        {
            byte[] frame = CaptureScreen(SendAlfa).ToArray();
            SendAlfa = false;
            var response = await LoginHelper.Client.PostAsJsonAsync("api/stations/desktop-image", new PltPictureData { SendFrameData = frame });
            if (response.IsSuccessStatusCode)
            {
                DataTransfered += frame.Length;
                await hubConnection.SendAsync(StationDataHubMethodNames.NewDesktopImage, connectionID);
            }
        }

        /// <summary>
        /// The primary screen at most MaxPictureWidth wide, as the capture's frame.
        /// </summary>
        SendFrame CaptureScreen(bool alfa)
        {
            var bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            int width = (int)(bounds.Width * ImageCapture.DpiAspect);
            int height = (int)(bounds.Height * ImageCapture.DpiAspect);
            using (var screen = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(screen))
                    g.CopyFromScreen(0, 0, 0, 0, screen.Size);
                ImageCapture.ImageResizeAspect = Math.Max(1, (double)width / ImageCapture.MaxPictureWidth);
                int w = (int)(width / ImageCapture.ImageResizeAspect);
                int h = (int)(height / ImageCapture.ImageResizeAspect);
                using (var bmp = new Bitmap(screen, w, h))
                {
                    var bits = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var row = new int[w];
                    var data = new int[w, h];
                    try
                    {
                        for (int y = 0; y < h; y++)
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, w);
                            for (int x = 0; x < w; x++)
                                data[x, y] = row[x];
                        }
                    }
                    finally
                    {
                        bmp.UnlockBits(bits);
                    }
                    return ImageCapture.MakeSendFrame(data, w, h, alfa);
                }
            }
        }
    }
}
