/*
 * Callbacks the service pushes to clients, reporting registrator connection, registering and
 * recording changes, a changed planshet, and new raw data, channels and curves.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Brideno
{
  public interface IWcfDataProviderEvents
  {
    /// <summary>
    /// Every operation here is one-way, so the service sends each callback without waiting for a
    /// reply from the client. WCF requires a one-way operation to return void, which is why all of
    /// these are void.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void RegistratorConnectedChanged(bool connected);

    [OperationContract(IsOneWay = true)]
    void RegistringChanged(bool registring);

    [OperationContract(IsOneWay = true)]
    void RecordingChanged(bool recording);

    [OperationContract(IsOneWay = true)]
    void PlanshetChanged();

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
