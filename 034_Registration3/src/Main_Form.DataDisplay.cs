/*
 * Processes incoming registration data for the main window. Raw packets go to remoting, and new
 * ones are recorded and written. Each depth record goes to the mobile app, a curve export file
 * and, in curves server mode, a TCP client, and is then checked against planshet warnings.
 * UpdateDisplayValues may step an imitated depth, fills the status labels and stores values in
 * channelValues, the dictionary HandleRecordWarnings uses to evaluate warnings. Both warning paths
 * read and reset lastRecordTime, so a notification from either one delays the other. The blink
 * timer flashes a status label only while UpdateDisplayValues keeps setting alarmPending.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Brideno;
using Brideno.WinForms;
using System.Windows.Forms;
using Brideno.Plugins;
using Brideno.TCPExchange;
using BrineNor;



namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// The record is passed on in a fixed order (mobile app, remoting, export file, optional
        /// TCP send) before any warning checks, so a slow warning notification cannot hold back
        /// these outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNewDataAtDepth(object a, NewDataAtDepthEventArgs b)
        {
            SetMobileAppStepData(b.Record);
            RemotingRegData.CurrentData = (OneStepRecord)GetDepthRecord(b);
            this.ExportCurvesToFile((OneStepRecord)GetDepthRecord(b));
            if (GetServerMode(GetConfigInstance()) == ServerMode.CurvesData)
                this.SendToTcpClient(new TCPCurvesData((OneStepRecord)GetDepthRecord(b)));
            // On the first record after recording starts, its destination index is saved as
            // lastRecordNumber, and IsActive is set so that later records do not overwrite it.
            if (Registration.Recording && !this.IsActive)
            {
                this.lastRecordNumber = GetDestIndex(GetDepthRecord(b));
                this.IsActive = true;
            }
            this.HandleRecordWarnings((OneStepRecord)GetDepthRecord(b));
            // Research warnings are checked only in research mode, and only when there is a
            // current research with a current method.
            if (!Registration.ResearchMode)
                return;
            if (Brideno.Registration.Research.CurrentResearch != null)
            {
                if (Brideno.Registration.Research.CurrentResearch.CurrentMethod != null)
                {
                    string index = (string)CheckResearchWarnings(GetCurrentResearchMethod(Brideno.Registration.Research.CurrentResearch), b.Record);
                    if (index != null && GetStringLength(index) > 0)
                    {
                        TimeSpan timeSpan = SubtractDateTimes(GetNow(), lastRecordTime);
                        // Research warnings are throttled to one every four seconds. For example,
                        // a warning 3 s after the last notification is dropped, not queued.
                        if (timeSpan.TotalSeconds > 4.0)
                        {
                            ShowNotification(LookupString(5018), index, NotifyIconType.Warning);
                            lastRecordTime = GetNow();
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleRecordWarnings(OneStepRecord a)
        {
            System.Text.StringBuilder length = new System.Text.StringBuilder();
            // Each line curve with a non-empty save channel whose curve is in this record writes
            // its value into channelValues under the save channel name. Channels missing from this
            // record keep their previous value.
            foreach (Brideno.Registration.LineCurve lineCurve in ((Brideno.Registration.Planshet)GetPlanshet()).LineCurves)
            {
                if (GetStringLength(GetSaveChannel(lineCurve)) > 0 && a.CurvesData.ContainsKey(((Brideno.Registration.Curve)lineCurve).Name))
                    Utils.Set<double>((IDictionary<string, double>)this.channelValues, ((Brideno.Registration.LineCurve)lineCurve).SaveChanel, (double)a.CurvesData[(string)GetCurveName(lineCurve)]);
            }
            List<string> stringList = new List<string>();
            foreach (Warning warning in ((List<Warning>)((Brideno.Registration.Planshet)GetPlanshet()).Warnings))
            {
                // A warning fires if its condition holds on channelValues and either registration
                // is running or the warning is not limited to registration. A warning with
                // non-empty error text is reported even when it has not fired.
                bool occurred = warning.IsOccur(this.channelValues) && (IsRegistering() || !GetWarningOnlyWhenRegistering(warning));
                if (!occurred && GetStringLength(GetWarningError(warning)) <= 0)
                    continue;
                // An empty warning message falls back to a looked-up string. A non-empty error
                // text replaces the message completely.
                string text = GetStringLength(GetWarningMessage(warning)) == 0 ? (string)LookupString(3770) : (string)GetWarningMessage(warning);
                if (((string)GetWarningError(warning)).Length > 0)
                    text = (string)ConcatFourStrings(LookupString(5050), GetWarningName(warning), LookupString(5112), GetWarningError(warning));
                AppendToBuilder(length, ConcatFourStrings(GetWarningName(warning), LookupString(5112), text, LookupString(5120)));
                // A sound is queued only if its file exists under the sounds path.
                if (FileExists(ConcatStrings(GetSoundsPath(), GetWarningPlaySound(warning))))
                    stringList.Add((string)ConcatStrings(RegPaths.SoundsPath, warning.PlaySound));
            }
            if (GetBuilderLength(length) <= 0)
                return;
            TimeSpan timeSpan = SubtractDateTimes(GetNow(), lastRecordTime);
            // All collected warnings go out as one notification, at most once every two seconds.
            // Sounds play only together with that notification, and an exception from one player
            // is caught so the others still play.
            if (timeSpan.TotalSeconds > 2.0)
            {
                Registration.ShowNotifyMessage((string)LookupString(5130), length.ToString(), NotifyIconType.Warning);
                lastRecordTime = GetNow();
                foreach (string soundLocation in stringList)
                {
                    try
                    {
                        new System.Media.SoundPlayer(soundLocation).Play();
                    }
                    catch
                    {
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBlinkTimerTick(object a, EventArgs b)
        {
            // The label toggles only while a graph pane exists and new data arrived since the last
            // tick. The flag is cleared on every tick, so the blinking stops one tick after new
            // data stops arriving.
            if (this.graphPane != null && this.alarmPending)
            {
                this.blinkState = !this.blinkState;
                this.blinkStatusLabel.ForeColor = this.blinkState ? GetDarkGreenColor() : GetLightGreenColor();
            }
            this.alarmPending = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTestDataReceived(object a, DataReceiveEventArgs b)
        {
            // Raw data goes to the WCF side only when remoting is enabled in the config and the
            // provider has started.
            if (Brideno.Reg3Config.Instance.DoStartRemoting && IsWcfProviderStarted())
                this.SetWcfRawData(GetReceivedData(b));
            RemotingRegData.CurrentSourceRegData = (RegData)GetReceivedData(b);
            // Raw data is published to remoting before this check, so listeners see every packet;
            // recording and writing go on only for new data (VulkanMode has no controller mode,
            // so no mode lets other data through).
            if (!HasNewRegData(GetReceivedData(b)))
                return;
            // The recorder gets the raw packet before WriteData handles it.
            if (this.IsDataRecording(this.dataRecorder))
                this.AddRecorderData(this.dataRecorder, b.Data);
            this.WriteData((RegData)GetReceivedData(b));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDisplayValues(RegData a)
        {
            if (HasNewRegData(a))
                this.alarmPending = true;
            // Depth imitation runs only when the configured depth speed is zero and the packet is
            // new. Up subtracts the configured step from depthValue and Down adds it. For example,
            // depthValue 1000 with step 5 in Down mode becomes 1005.
            if (DecimalEquals(GetDepthSpeed(GetConfigInstance()), Decimal.Zero) && a.HasNewData)
            {
                if (this.depthImitationMode == DepthImitationMode.Up)
                {
                    this.depthValue = Subtract(this.depthValue, ToDecimal(GetConfigStep(GetConfigInstance())));
                    SetDepthCm(a, (int)this.depthValue);
                }
                if (this.depthImitationMode == DepthImitationMode.Down)
                {
                    this.depthValue = Add2(this.depthValue, (decimal)GetConfigStep(Brideno.Reg3Config.Instance));
                    SetDepthCm(a, ConvertToInt(this.depthValue));
                }
            }
            DepthUnits depthUnits = GetConfigDepthUnits(Brideno.Reg3Config.Instance);
            string units = (string)ToLowerText(depthUnits.ToString());
            // While ClearButton is unchecked, the packet's depth is replaced by depthValue, and
            // its speed by imitationSpeed if that is non-zero. Otherwise the received values are
            // kept.
            if (!IsToolButtonChecked(this.ClearButton))
            {
                SetDepthCm(a, ConvertToInt(this.depthValue));
                if (DecimalNotEquals(this.imitationSpeed, Decimal.Zero))
                    SetSpeed(a, (double)ConvertToDouble(this.imitationSpeed));
            }
            // ReceiveRegData is called after the overrides above, so it gets the imitated depth
            // and speed.
            ReceiveRegData(a);
            // The prefix of the depth label depends on the ClearButton state, and the label ends
            // with the configured depth units in lower case.
            SetToolStripItemText(this.depthStatusLabel, ConcatStrings(new string[]
      {
        (string) (this.ClearButton.Checked ? GetCurrentDepth() : GetImmDepth()),
        (string) LookupString(3986),
        GetDepthM(a).ToString((string) LookupString(2324)),
        (string) LookupString(3770),
        units
      }));
            SetToolStripItemText(this.modeStatusLabel, ConcatStrings(new string[]
      {
        (string) LocalizeText2(LookupString(5152), LookupString(5172), Resources2.Strings.GetString(5186)),
        (string) LookupString(3770),
        GetNabeg(a).ToString(),
        (string) LookupString(5200)
      }));
            SetToolStripItemText(this.detailStatusLabel, ConcatStrings(new string[]
      {
        (string) LocalizeText2(Resources2.Strings.GetString(5210), LookupString(5224), LookupString(5244)),
        (string) LookupString(3986),
        GetRoundedSpeed(a).ToString((string) LookupString(5258)),
        (string) Resources2.Strings.GetString(3770),
        units,
        (string) LookupString(5270),
        (string) LocalizeText2(LookupString(5276), LookupString(5282), null)
      }));
            // These values are stored in channelValues so that HandleRecordWarnings can test
            // warning conditions against depth, speed, tension, current and voltage channels.
            Utils.Set<double>((IDictionary<string, double>)this.channelValues, (string)LookupString(5288), a.Depth_M);
            Utils.Set<double>((IDictionary<string, double>)this.channelValues, (string)LookupString(5302), GetSpeed(a));
            Utils.Set<double>((IDictionary<string, double>)this.channelValues, (string)LookupString(5316), GetTense(a));
            Utils.Set<double>((IDictionary<string, double>)this.channelValues, (string)LookupString(5330), (double)GetIValue(a));
            Utils.Set<double>((IDictionary<string, double>)this.channelValues, (string)LookupString(5336), (double)GetUValue(a));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScaleResolutionChanged(object a, EventArgs b)
        {
            // The unit converter is rebuilt from the configured scale and the scaled resolution
            // whenever either one changes.
            this.graphPane.UnitConvert = new Brideno.Registration.UnitConvert(((Brideno.Reg3Config)GetConfigInstance()).Scale, GetResolutionScaled(Brideno.Reg3Config.Instance));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRenderPlanshRequested(object a, RenderPlanshEventArgs b)
        {
            // The planshet that is applied is the result of GetClone on the requested one, not the
            // event's object itself.
            SetPlanshet2((Brideno.Registration.Planshet)b.PlanshToApply.GetClone());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRegCommandRequested(object a, RegCmdEventArgs b)
        {
            // Commands are ignored while no registrator is connected.
            if (!Registrator.CurrentConnected)
                return;
            InvokePerformCommand(GetCurrentRegistrator(), GetCommand(b), (Exception)null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarkPlanshetChanged(object a, EventArgs b)
        {
            // Marks the planshet as changed for serialization.
            SetSerializedChanged(GetPlanshet(), true);
        }
    }
}
