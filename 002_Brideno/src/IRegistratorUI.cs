/*
 * UI services for a registrator: device control, gain and voltage controls returned as object,
 * dialogs, DoEvents, timers and oscilloscope data.
 */
using Brideno.Registrators;
using System;

namespace Brideno
{
  public interface IRegistratorUI
  {
    object GetDeviceControlControl();

    void ShowDeviceControlDlg();

    void CloseDeviceControl();

    void DoEvents();

    object GetGainControl();

    /// <summary>
    /// Both timer starters take a period and an Action callback. StopTimers and
    /// RestartReceiveStatusTimer take no arguments.
    /// </summary>
    void StartBufferTimer(int period, Action onBufferTimer);

    void StartReceiveStatusTimer(int period, Action onStartReceiveStatusTimer);

    void RestartReceiveStatusTimer();

    void StopTimers();

    void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq);

    object GetVoltageControl();

    void VoltageSet();

    void CloseAllWindows();

    void PriborTest(object param);

    void UpdateGainPorogOnTest();

    void OSC(object param);

    void STI();

    void CreateVoltageAutoControl();

    void SetOSCData(ushort[] data);
  }
}
