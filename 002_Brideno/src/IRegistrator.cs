/*
 * A registrator driver. Connect takes a driver file name, the commands and exchanges take an
 * untyped param, and results come back through the DataReceived and TextMessage events.
 */
using System;

namespace Brideno
{
  public interface IRegistrator
  {
    void Connect(string driverFile, object param);

    void ExchangeComplited(object param);

    void Exchange(object param);

    void PerformComand(RegCommand command, object param);

    void Close(object param);

    void VoltageSet(object param);

    void PriborTest(object param);

    void DeviceControl(object param);

    void OSC(object param);

    event EventHandler<DataReceiveEventArgs> DataReceived;

    event EventHandler<TextMessageEventArgs> TextMessage;
  }
}
