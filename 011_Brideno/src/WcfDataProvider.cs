/*
 * Hosts a WCF duplex service that relays registrator data to connected clients. All state is
 * static, so every service instance shares it. Producer code calls SetRawData, SetProcRawData,
 * SetChannelsData, SetCurvesData and the Plt, Registring, Recording and Connected setters; these
 * store the value and broadcast it to each subscribed callback. Clients join the broadcast list
 * through SubscribeEvents, called directly or by ConnectToHost/ConnectBasic, and can also poll the
 * stored values through the contract getters. Every broadcast copies the subscriber list under its
 * lock, calls each client outside the lock, then drops clients whose call threw a
 * CommunicationException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// Reentrant releases the instance lock during an outgoing call, so a client callback can call
    /// back into this service without deadlocking.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public class WcfDataProvider : IWcfDataProvider
    {
        /// <summary>
        /// Last raw record that carried new data; it stays null until the first SetRawData with
        /// HasNewData, and the getters below treat null as no data.
        /// </summary>
        private static RegData raw1_data;
        private static RegData raw1_Proc_data;
        private static Dictionary<string, double> curChannels;
        private static Dictionary<string, double> curCurves;
        private static Planshet planshet;
        /// <summary>
        /// Backing fields for the Registring, Recording and Connected properties; only their
        /// setters write them, and each write also broadcasts the value.
        /// </summary>
        private static Boolean registring;
        private static Boolean recording;

        private static Boolean connected;

        /// <summary>
        /// Callback channels of subscribed clients, also used as the lock for every access to the
        /// list. A client that subscribes twice is held twice and gets each event twice.
        /// </summary>
        private static List<IWcfDataProviderEvents> accessClients;

        /// <summary>
        /// Forwards to WcfDataProviderStarter, so it reports the host state kept there rather than
        /// anything in this class.
        /// </summary>
        public static Boolean Startred { get { return WcfDataProviderStarter.Startred; } }

        //metodo statico da attaccare ae dataprovider creati dai clients
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DuplexChannelFactory<IWcfDataProvider> CreateFactory(
            string adr,
            IWcfDataProviderEvents eventHandler)
        {
            // The eventHandler object becomes the duplex callback target, so calls the server
            // makes through IWcfDataProviderEvents land on it. Binding and address both come from
            // WcfDataProviderStarter, so they match the host.
            DuplexChannelFactory<IWcfDataProvider> retVal =
                new DuplexChannelFactory<IWcfDataProvider>(
                    eventHandler,
                    WcfDataProviderStarter.GetBinding(),
                    new EndpointAddress(WcfDataProviderStarter.GetUri(adr)));
            return retVal;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IWcfDataProvider ConnectToHost(
            string adr,
            IWcfDataProviderEvents eventHandler,
            Boolean subscribeEvents = true)
        {
            // CreateChannel only builds the proxy; the SubscribeEvents call is the first round
            // trip and registers this client's callback on the server. With subscribeEvents false,
            // the client can poll but receives no pushed events.
            IWcfDataProvider retVal = CreateFactory(adr, eventHandler).CreateChannel();
            if (subscribeEvents)
                retVal.SubscribeEvents();
            return retVal;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IWcfDataProvider ConnectBasic(string adr, Boolean subscribeEvents = true)
        {
            // Same as ConnectToHost, but supplies a new WcfDataProviderBasicHandler as the
            // callback target instead of a caller-provided handler.
            IWcfDataProvider retVal = CreateFactory(adr, new WcfDataProviderBasicHandler()).CreateChannel();
            if (subscribeEvents)
                retVal.SubscribeEvents();
            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StartHost()
        {
            // Hosts WcfDataProvider as the implementation of IWcfDataProvider through the shared
            // starter.
            WcfDataProviderStarter.StartHost<WcfDataProvider, IWcfDataProvider>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StopHost()
        {
            WcfDataProviderStarter.StopHost();
        }

        //gestory degli eventi
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnClientError(object err)
        {
        }
        private static IWcfDataProviderEvents[] SnapshotClients()
        {
            // Copying under the lock lets callers iterate and make slow remote calls without
            // holding it, so subscriptions and removals on other threads can proceed without
            // breaking the enumeration.
            lock (accessClients)
                return accessClients.ToArray();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_ProcRawDataReceived(RegData rd)
        {
            // Failing clients are collected and removed after the loop, because the snapshot is
            // being iterated and the shared list must be locked for each change.
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            IWcfDataProviderEvents[] a_cl = SnapshotClients();
            foreach (IWcfDataProviderEvents p_cl in a_cl)
            {
                try
                {
                    // Each client is called in turn with DepthCM, Time and DataB of the record, so
                    // a slow client delays the clients after it.
                    p_cl.ProcRawDataReceived(rd.DepthCM,
                        rd.Time, rd.DataB);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    // Only a CommunicationException removes the client. Any other exception, such
                    // as a TimeoutException, goes to OnClientError and the client stays
                    // subscribed.
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                // Contains covers a client already removed by a broadcast running at the same
                // time. A client listed twice in the snapshot fails twice and appears twice here,
                // so both of its entries are removed.
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }
        /// <summary>
        /// Same broadcast pattern, sending the whole channels dictionary as ChannelsCalculated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_ChConsClc(Dictionary<string, double> chcl)
        {
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            foreach (IWcfDataProviderEvents p_cl in SnapshotClients())
            {
                try
                {
                    p_cl.ChannelsCalculated(chcl);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }
        /// <summary>
        /// Same pattern as the processed-data broadcast, but for unprocessed records via
        /// RawDataReceived.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_RawDataReceived(RegData rd)
        {
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            IWcfDataProviderEvents[] a_cl = SnapshotClients();
            foreach (IWcfDataProviderEvents p_cl in a_cl)
            {
                try
                {
                    p_cl.RawDataReceived(rd.DepthCM,
                        rd.Time, rd.DataB);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }
        /// <summary>
        /// Same pattern, sending the curves dictionary as CurvesCalculated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_CurvesCalc(Dictionary<string, double> ccurs)
        {
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            foreach (IWcfDataProviderEvents p_cl in SnapshotClients())
            {
                try
                {
                    p_cl.CurvesCalculated(ccurs);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }

        /// <summary>
        /// Same pattern with an indexed loop, pushing the new Registring value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_Registring(bool reg)
        {
            IWcfDataProviderEvents[] a_cl = SnapshotClients();
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            for (int i = 0; i < a_cl.Length; ++i)
            {
                var p_cl = a_cl[i];
                try
                {
                    p_cl.RegistringChanged(reg);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_Recording(bool reg)
        {
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            IWcfDataProviderEvents[] a_cl = SnapshotClients();
            for (int i = 0; i < a_cl.Length; ++i)
            {
                var p_cl = a_cl[i];
                try
                {
                    p_cl.RecordingChanged(reg);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void raise_RegestratorConnected(Boolean conn)
        {
            List<IWcfDataProviderEvents> bad_clients = new List<IWcfDataProviderEvents>();
            IWcfDataProviderEvents[] a_cl = SnapshotClients();
            for (int i = 0; i < a_cl.Length; ++i)
            {
                var p_cl = a_cl[i];
                try
                {
                    p_cl.RegistratorConnectedChanged(conn);
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    bad_clients.Add(p_cl);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }
            foreach (IWcfDataProviderEvents p_cl in bad_clients)
            {
                lock (accessClients) if (accessClients.Contains(p_cl))
                    accessClients.Remove(p_cl);
            }
        }

        //metodi di accesso dall'esterno
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRawData(RegData rd)
        {
            // A record with HasNewData false neither replaces raw1_data nor reaches clients, so
            // polled depth, speed and samples stay at the last new record.
            if (rd.HasNewData)
            {
                // Stored before the broadcast, so a client calling GetCurrentRawData from inside
                // its callback sees this record.
                raw1_data = rd;
                raise_RawDataReceived(rd);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetProcRawData(RegData rd)
        {
            if (rd.HasNewData)
            {
                raw1_Proc_data = rd;
                raise_ProcRawDataReceived(rd);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetChannelsData(Dictionary<string, double> ch)
        {
            // Unlike the raw setters there is no filter: every call replaces the stored dictionary
            // and broadcasts it, including null.
            curChannels = ch;
            raise_ChConsClc(ch);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetCurvesData(Dictionary<string, double> curs)
        {
            curCurves = curs;
            raise_CurvesCalc(curs);
        }


        //implementation of the IWcfDataProvider interface
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadDriver()
        {
            // Returns silently when no registrator is connected instead of reaching
            // Registrator.Current.
            if (!Registrator.CurrentConnected)
                return;
            Registrator.Current.ReloadDriver();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SuspendExchange(Boolean suspend)
        {
            if (!Registrator.CurrentConnected)
                return;
            Registrator.Current.SuspendExchange = suspend;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean TestConnection()
        {
            // The value carries nothing: a successful return shows the round trip over the channel
            // works, while a broken channel surfaces on the client as an exception from the proxy.
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SubscribeEvents()
        {
            // The callback channel belongs to the calling client's session; this needs a service
            // operation context, which is why it runs as an operation rather than a static call.
            IWcfDataProviderEvents client_ev = OperationContext.Current.GetCallbackChannel<IWcfDataProviderEvents>();
            lock (accessClients) accessClients.Add(client_ev);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WcfDataProviderToolStatus GetToolStatus()
        {
            // Reads the four static properties at call time, so the returned status is a snapshot
            // that later setter calls do not update.
            return new WcfDataProviderToolStatus(Connected, Registring, Recording, Plt);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendRegistratorCmd(string cmd)
        {
            // Unlike ReloadDriver there is no connected check here; the string is wrapped in a
            // RegCommand and passed along with this service instance.
            Registrator.SendRegComand(new RegCommand(cmd), this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, double> GetCurrentChannels()
        {
            // Returns the stored reference, which is null before SetChannelsData was first called.
            return curChannels;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, double> GetCurrentCurves()
        {
            return curCurves;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort[] GetCurrentRawData()
        {
            // The static is read once into a local, so the null test and the DataB read use the
            // same record even if SetRawData replaces it meanwhile. The result is null before any
            // new data arrives.
            var data = raw1_data;
            return data?.DataB;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort[] GetCurrentProcRawData()
        {
            var data = raw1_Proc_data;
            return data?.DataB;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetCurrentDepth()
        {
            var data = raw1_data;
            // Before the first new raw record, data is null and the depth reported is 0, which
            // looks the same as a real reading of 0.
            return data?.Depth_M ?? 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetCurrentSpeed()
        {
            var data = raw1_data;
            return data?.Speed ?? 0;
        }

        //properties

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WcfDataProvider()
        {
            // Runs before any member is used, so the list, which is also the lock object, exists
            // before the first subscription or broadcast.
            accessClients = new List<IWcfDataProviderEvents>();
        }
        public static Planshet Plt
        {
            get
            {
                return planshet;
            }
            set
            {
                // changed is false while no planshet is set yet, so the first assignment raises no
                // PlanshetChanged. Afterwards it is true only when Name differs: replacing a
                // planshet named A with another named A sends nothing.
                var changed = planshet != null && planshet.Name != value.Name;
                // The field is updated before the notification goes out, so a client querying the
                // status from its callback sees the new planshet.
                planshet = value;
                if (changed)
                    _Plt_changed();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void _Plt_changed()
        {
            // Same broadcast pattern, but PlanshetChanged carries no data, so clients must fetch
            // the new planshet themselves, for example through GetToolStatus.
            var acc = SnapshotClients();
            var arr = new List<IWcfDataProviderEvents>();
            foreach (var item in acc)
            {
                try
                {
                    item.PlanshetChanged();
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    arr.Add(item);
                }
                catch (Exception ex)
                {
                    OnClientError(ex);
                }
            }

            foreach (var item in arr)
            {
                lock (accessClients) if (accessClients.Contains(item))
                    accessClients.Remove(item);
            }
        }

        public static Boolean Registring
        {
            get
            {
                return registring;
            }
            set
            {
                // Broadcasts on every assignment, even when the value is unchanged, so clients can
                // receive repeated identical notifications.
                registring = value;
                raise_Registring(value);
            }
        }
        public static Boolean Recording
        {
            get
            {
                return recording;
            }
            set
            {
                // Same as Registring: stored first, then broadcast on every assignment as
                // RecordingChanged.
                recording = value;
                raise_Recording(value);
            }
        }

        public static bool Connected
        {
            get
            {
                return connected;
            }
            set
            {
                // Same as Registring: stored first, then broadcast on every assignment as
                // RegistratorConnectedChanged.
                connected = value;
                raise_RegestratorConnected(value);
            }
        }
    }
}
