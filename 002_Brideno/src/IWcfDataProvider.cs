/*
 * A WCF duplex contract. Clients read tool status, channels, curves, raw data, depth and speed,
 * send commands, suspend exchange or reload the driver, and receive callbacks through
 * IWcfDataProviderEvents.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Brideno
{
  [ServiceContract(CallbackContract = typeof(IWcfDataProviderEvents))]
  public interface IWcfDataProvider
  {
    [OperationContract]
    WcfDataProviderToolStatus GetToolStatus();

    [OperationContract]
    void SubscribeEvents();

    [OperationContract]
    bool TestConnection();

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

    [OperationContract]
    void SuspendExchange(bool suspend);

    [OperationContract]
    void ReloadDriver();

    /// <summary>
    /// ConnectBasic has no OperationContract attribute, so WCF does not expose it as a service
    /// operation. Its subscribeEvents parameter defaults to true.
    /// </summary>
    IWcfDataProvider ConnectBasic(string adr, bool subscribeEvents = true);
  }
}
