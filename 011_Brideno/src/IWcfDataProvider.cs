/*
 * Declares two contracts. One is a duplex, session-based service through which a client reloads
 * the driver, suspends exchange, sends registrator commands and subscribes to event callbacks. It
 * also polls the latest channels, curves, raw samples, depth, speed and tool status. The other is
 * a registrator interface for locking technical parameters and listing or choosing KIP drivers.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.ServiceModel;

namespace Brideno
{
    /// <summary>
    /// Sessions are required because the server keeps each client's callback channel and calls
    /// IWcfDataProviderEvents on it later.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IWcfDataProviderEvents), SessionMode = SessionMode.Required)]
    public interface IWcfDataProvider
    {
        [OperationContract]
        void ReloadDriver();
        [OperationContract]
        void SuspendExchange(Boolean suspend);
        [OperationContract]
        Boolean TestConnection();
        [OperationContract]
        void SubscribeEvents();

        [OperationContract]
        WcfDataProviderToolStatus GetToolStatus();

        [OperationContract]
        void SendRegistratorCmd(string cmd);
        [OperationContract]
        Dictionary<string, double> GetCurrentChannels();
        [OperationContract]
        Dictionary<string, double> GetCurrentCurves();

        [OperationContract]
        ushort[] GetCurrentRawData();
        [OperationContract]
        ushort[] GetCurrentProcRawData();

        [OperationContract]
        double GetCurrentDepth();
        [OperationContract]
        double GetCurrentSpeed();
    }

    public interface IWcfDataSetRegistrator
    {
        bool LockTechParams(bool locked);

        [OperationContract]
        List<KIPInfo> GetDriverKIPs();

        [OperationContract]
        List<KIPInfo> GetAvailableListOfDrivers();
        [OperationContract]
        List<KIPInfo> ReloadListOfDrivers();

        [OperationContract]
        void SetCurrentDriverKIP(KIPInfo kip);
    }
}
