/*
 * Hooks that a registration plugin implements. Its methods take the planshet, the configuration
 * and the Asm, the connection and disconnection of the registrator, raw data, computed channels
 * and curves, the start and stop of registering and recording, and interval writing. Its events
 * let the plugin ask for a new planshet, a redraw of the panels, clearing of data, a text message
 * or a registrator command.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brideno
{
  public interface IRegPluginBase
  {
    void AfterSetAsm(Planshet plt, PriborConfig cfg, Asm asm);

    /// <summary>
    /// AfterSetAsm comes in a synchronous form and a Task form, and both take the same three
    /// arguments.
    /// </summary>
    Task AfterSetAsmAsync(Planshet plt, PriborConfig cfg, Asm asm);

    /// <summary>
    /// BeforeConnectToRegistrator returns Task&lt;bool&gt;, so the caller must await it before it
    /// has the answer.
    /// </summary>
    Task<bool> BeforeConnectToRegistrator(Planshet plt, PriborConfig cfg);

    event EventHandler<SetNewPltEventArgs> SetNewPlanshet;

    event EventHandler<EventArgs> ReRenderMainPanel;

    event EventHandler<EventArgs> UpdateSidePanel;

    event EventHandler<EventArgs> ClearAllData;

    event EventHandler<TextMessageEventArgs> TextMessage;

    void StartOSC();

    bool HasOSC { get; }

    /// <summary>
    /// ExtractRegData turns one RegData into a list, which may hold more than one item.
    /// </summary>
    List<RegData> ExtractRegData(RegData rd);

    void RedrawFromInterval(RecSession s, long depth);

    bool WorkInInterval { get; }

    void WritingInterval(string fileName, IntervalInfo info, RecSession session);

    void AfterWriteInterval(string fileName, IntervalInfo info, RecSession session);

    void Activate(string argument, Planshet plt, PriborConfig cfg);

    void Close();

    void JustReceived(RegData rd);

    void BeforeGetSerialNumbers();

    void StartRegistring();

    void StopRegistring();

    void RegDataReceived(RegData raw);

    void ChannelsCalculated(RegistredData data, RegData raw);

    void ChannelsCalculated2(RegistredData data, RegData raw);

    void SkDataReceived(OneStepRecord data);

    void CurvesCalcByTime(OneStepRecord data);

    void CurvesCalculated(OneStepRecord data);

    void StartRecord();

    void StopRecord();

    void StopRecordPressed();

    void DeviceControlButton();

    string GetDataFilesDescription();

    event EventHandler<RegCmdEventArgs> SendRegCommand;

    string HelpString { get; }

    /// <summary>
    /// VariantAction passes an object in and an object out, and the kind of action is chosen by
    /// VariantActionType.
    /// </summary>
    object VariantAction(VariantActionType actionType, object argument);

    void RegistratorDisconnected();

    void RegistratorConnected();

    void AcWaveInWindowOnOff(string name, Dictionary<string, bool> state);
  }
}
