using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Brideno.Registration;
using Newtonsoft.Json;

namespace Brideno
{
    /// <summary>
    /// Поддержка мобильного приложения (Reg3Config.RunMobileAppSuport): на каждое подключение к порту
    /// Port отдаёт одну строку JSON с именем планшета, его кривыми и последними значениями.
    /// </summary>
    public static class MobileAppServer
    {
        public const int Port = 8087;

        static TcpListener listener;
        static Thread thread;
        static readonly object sync = new object();
        static string planshetName = "";
        static List<string> curves = new List<string>();
        static Dictionary<string, double> values = new Dictionary<string, double>();
        static long depth;
        static DateTime time;

        public static void Start()
        {
            if (listener != null)
                return;
            listener = new TcpListener(IPAddress.Any, Port);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "MobileAppServer" };
            thread.Start();
        }

        public static void Stop()
        {
            TcpListener l = listener;
            listener = null;
            l?.Stop();
        }

        public static void SetPlanshet(Planshet plt)
        {
            lock (sync)
            {
                planshetName = plt?.Name ?? "";
                curves = new List<string>();
                if (plt != null)
                    foreach (Curve c in plt.Curves)
                        curves.Add(c.Name);
                values = new Dictionary<string, double>();
            }
        }

        public static void SetData(OneStepRecord record)
        {
            if (record == null)
                return;
            lock (sync)
            {
                values = new Dictionary<string, double>(record.CurvesData);
                depth = record.TrueDepth;
                time = record.Time;
            }
        }

        /// <summary>Кадр регистратора: текущая глубина и время (значения кривых приходят с записью).</summary>
        public static void SetData(RegData data)
        {
            if (data == null)
                return;
            lock (sync)
            {
                depth = data.TrueDepth;
                time = data.Time;
            }
        }

        static string GetState()
        {
            lock (sync)
                return JsonConvert.SerializeObject(new { Planshet = planshetName, Curves = curves, Depth = depth, Time = time, Values = values });
        }

        static void Serve()
        {
            TcpListener l = listener;
            while (l != null && listener == l)
            {
                try
                {
                    using (TcpClient client = l.AcceptTcpClient())
                    using (StreamWriter w = new StreamWriter(client.GetStream(), new UTF8Encoding(false)))
                        w.WriteLine(GetState());
                }
                catch (SocketException)
                {
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
