using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace Brideno
{
    /// <summary>
    /// Отдаёт текущие данные регистрации другим программам через Remoting (Reg3Config.DoStartRemoting):
    /// объект "RegData" на TCP-порту Port; принимает команды регистратору.
    /// </summary>
    public class RemotingRegData : MarshalByRefObject, IRemotingRegData
    {
        public const int Port = 8086;
        public const string ObjectUri = "RegData";

        static TcpChannel channel;
        static Dictionary<string, double> curvesData = new Dictionary<string, double>();

        /// <summary>Последняя запись на глубине (кривые).</summary>
        public static OneStepRecord CurrentData { get; set; }
        /// <summary>Последний обработанный кадр регистратора.</summary>
        public static RegData CurrentRegData { get; set; }
        /// <summary>Последний кадр в том виде, в каком пришёл от регистратора.</summary>
        public static RegData CurrentSourceRegData { get; set; }

        public static void StartRemoting()
        {
            if (channel != null)
                return;
            channel = new TcpChannel(Port);
            ChannelServices.RegisterChannel(channel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemotingRegData), ObjectUri, WellKnownObjectMode.Singleton);
        }

        public static void SetCurvesData(Dictionary<string, double> curves)
        {
            lock (curvesData)
                curvesData = new Dictionary<string, double>(curves);
        }

        public override object InitializeLifetimeService() => null;

        public RemotingCurvesData CurveInfo
        {
            get
            {
                RemotingCurvesData res = new RemotingCurvesData();
                Dictionary<string, double> curves = CurrentData != null ? CurrentData.CurvesData : null;
                lock (curvesData)
                    if (curves == null || curves.Count == 0)
                        curves = new Dictionary<string, double>(curvesData);
                foreach (var c in curves)
                    res.Add(new RemotingCurveInfo { Name = c.Key, Value = c.Value });
                RegData rd = CurrentRegData;
                if (rd != null)
                {
                    res.Time = rd.Time;
                    res.Speed = rd.Speed;
                    res.Depth = rd.TrueDepth;
                    res.DataCounter = rd.Counter;
                    res.DataB = rd.DataB;
                }
                if (CurrentSourceRegData != null)
                    res.DataBSource = CurrentSourceRegData.DataB;
                if (Registrator.Current != null)
                    res.CurrentRegistartorType = Registrator.Current.GetType().Name;
                return res;
            }
        }

        public RemotingCurvesData ReadRemoteData(string adress, bool raiseException)
        {
            try
            {
                return GetRemote(adress).CurveInfo;
            }
            catch
            {
                if (raiseException)
                    throw;
                return null;
            }
        }

        public void SendRegistratorCmd(RegCommand cmd, string adress, bool raiseException)
        {
            try
            {
                GetRemote(adress).SendRegistratorCmd(cmd);
            }
            catch
            {
                if (raiseException)
                    throw;
            }
        }

        public void SendRegistratorCmd(RegCommand cmd)
        {
            Registrator.Current?.OnSendCommand(this, new RegCmdEventArgs(cmd));
        }

        static IRemotingRegData GetRemote(string adress)
        {
            return (IRemotingRegData)Activator.GetObject(typeof(IRemotingRegData), "tcp://" + adress + ":" + Port + "/" + ObjectUri);
        }
    }
}
