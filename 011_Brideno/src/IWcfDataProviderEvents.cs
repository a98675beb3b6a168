/*
 * Defines a duplex WCF contract. Clients call IWcfDataProvider for registrator status, current
 * channel and curve values, raw data, depth and speed, and receive IWcfDataProviderEvents
 * callbacks on the same channel. The callbacks are one-way, so the service does not wait for a
 * client's reply.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Brideno
{
    [ServiceContract(CallbackContract = typeof(IWcfDataProviderEvents))]
    public interface IWcfDataProvider
    {
        [OperationContract] WcfDataProviderToolStatus GetToolStatus();
        [OperationContract] void SubscribeEvents();
        [OperationContract] bool TestConnection();
        [OperationContract] void SendRegistratorCmd(string cmd);
        [OperationContract] Dictionary<string, double> GetCurrentChannels();
        [OperationContract] Dictionary<string, double> GetCurrentCurves();
        [OperationContract] ushort[] GetCurrentRawData();

        [OperationContract] ushort[] GetCurrentProcRawData();
        [OperationContract] double GetCurrentDepth();
        [OperationContract] double GetCurrentSpeed();
        [OperationContract] void SuspendExchange(bool suspend);
        [OperationContract] void ReloadDriver();
        /// <summary>
        /// ConnectBasic has no OperationContract attribute, so WCF does not expose it as a service
        /// operation.
        /// </summary>
        IWcfDataProvider ConnectBasic(string adr, bool subscribeEvents = true);
    }

    public interface IWcfDataProviderEvents
    {
        [OperationContract(IsOneWay = true)]
        void RegistratorConnectedChanged(bool connected);
        [OperationContract(IsOneWay = true)]
        void RegistringChanged(bool registring);
        [OperationContract(IsOneWay = true)]
        void RecordingChanged(bool recording);
        [OperationContract(IsOneWay = true)]
        void PlanshetChanged();
        /// <summary>
        /// Raw and processed data callbacks carry the depth as an integer named depthCm, a
        /// timestamp and the sample array.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RawDataReceived(int depthCm, DateTime time, ushort[] data);
        [OperationContract(IsOneWay = true)]
        void ProcRawDataReceived(int depthCm, DateTime time, ushort[] data);
        [OperationContract(IsOneWay = true)]
        void ChannelsCalculated(Dictionary<string, double> ch);
        [OperationContract(IsOneWay = true)]
        void CurvesCalculated(Dictionary<string, double> ch);
    }
}
