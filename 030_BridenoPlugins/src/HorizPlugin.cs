/*
 * Adapts the generic plugin hooks to a registrator of the Horiz type. Connecting is refused with a
 * warning unless the configured registrator type is Horiz. Once connected, the plugin caches the
 * Horiz tablets (Planshet) and copies the current tablet's channels into PriborConfig. On each
 * data packet it compares the connected device's settings name with the current tablet and
 * switches to a matching cached tablet when they differ; it also feeds the side panel and finishes
 * charging when a frame reports it. ChannelsCalculated writes serial numbers into channels and
 * instrument numbers, then passes the data to the device's current processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using Brideno.Registration;
namespace Brideno.Plugins
{
    public class HorizPlugin : BasePlugin
    {
        /// <summary>
        /// Returns false after the warning when the configured type is not Horiz; otherwise the
        /// result comes from the base implementation.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> BeforeConnectToRegistrator(Planshet plt, PriborConfig cfg)
        {
            if (Reg3Config.Instance.RegType != RegistratorType.Horiz)
            {
                await GlobalUI.UI.ShowWarningMessageBoxAsync("Необходимо указать тип регистратора 'Горизонталь' в меню 'Регистратор'", "Горизонталь");
                return false;
            }

            return await base.BeforeConnectToRegistrator(plt, cfg);

        }

        /// <summary>
        /// Null when no registrator is current or the current one is not a HorizRegistrator, so
        /// every use below checks it first.
        /// </summary>
        public HorizRegistrator Horiz {
            get { return Registrator.Current as HorizRegistrator; }
        }

        /// <summary>
        /// Static so RegDataReceived can push data to the panel that GetSidePanelControl created;
        /// stays null when Horiz or its UI is missing.
        /// </summary>
        public static IHorizSidePanel Control = null;
        /// <summary>
        /// Refilled on each RegistratorConnected; RegDataReceived searches it by device settings
        /// name.
        /// </summary>
        static List<Planshet> HorizPlts = new List<Planshet>();
        public override object GetSidePanelControl()
        {
            Control = Horiz?.HorizUI?.GetHorizSidePanel();
            return Control;
        }
        public override void StartRegistring()
        {
            // Serials reach the processor only when the device, its settings and its current
            // processor all exist; otherwise nothing happens.
            if (Horiz !=null && Horiz.DeviceConnected  && Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings!=null && Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings.CurrentProcessor!=null)
                Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings.CurrentProcessor.SetSN(Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial, Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial2);
        }
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            info.DeviceName = Planshet.Name;
            var ds = Planshet.HorizDeviceSettings;
            // When the tablet has no Horiz settings, the existing Modules list is left untouched.
            if(ds!= null)
            {
                info.DeviceLengthes.Modules.Clear();
                info.DeviceLengthes.Modules.Add(new DeviceLength(ds.Name, ds.DeviceLengthM) );
            }
            base.WritingInterval(fileName, info, session);
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // Runs after the base handler: the tablet list is cached, then the config channels are
            // replaced with the current tablet's and saved.
            HorizPlts = HorizRegistrator.GetHorizPlanshets();
            PriborConfig.Chanels.Clear();
            PriborConfig.Chanels.AddRange(Planshet.Channels);
            PriborConfig.Save();
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if(Horiz != null && Horiz.RegConnected)
            {
                // Register channels are set whenever the registrator is connected, even with no
                // device attached.
                HorizInfoFrame.SetRegChannels(data, raw);
                if(Horiz.DeviceConnected)
                {
                    data.Chanels.Set("k_num1", Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial);

                    HorizConnectedDeviceInfo inf = Horiz.CurrentModuleState.ConnectedDeviceInfo;
                    // With IsAsm set, both serials are used: for variable instruments ["A","Z"], A
                    // gets Serial and Z gets Serial2; with fewer than two, Inners is only cleared.
                    if (inf.Settings != null && inf.Settings.IsAsm)
                    {
                        data.Chanels.Set("k_num2", inf.Serial2);
                        Planshet.PriborNumber.Inners.Clear();
                        string[] vars = Planshet.GetVariblePribors();
                        if(vars.Length >=2)//AsmAzimutZenit
                        {
                            Planshet.PriborNumber.SetNumber(vars[0], inf.Serial.ToString());
                            Planshet.PriborNumber.SetNumber(vars[1], inf.Serial2.ToString());
                        }
                    }
                    else
                    {
                        // Single-serial case: the serial becomes the default instrument number.
                        Planshet.PriborNumber.Inners.Clear();
                        Planshet.PriborNumber.Default = Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial.ToString();
                    }
                }

                // Runs after k_num1/k_num2 are written, so the processor sees those channel
                // values.
                if (Horiz.DeviceConnected && Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings != null && Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings.CurrentProcessor != null)

                    Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings.CurrentProcessor.ChannelsCalculated(data, raw);

            }
        }
        public override void RegDataReceived(RegData raw)
        {            
            if (Horiz!=null && Horiz.DeviceConnected == true && Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings != null)
            {
                HorizDeviceSettings ds = Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings;
                // Case-insensitive: names "ABC" and "abc" count as equal and no switch happens.
                if (ds.Name.ToLower() != Planshet.Name.ToLower())
                {
                    Horiz.AddLogData("Обновление планшета. " + Planshet.Name + " -> " + ds.Name, HorizLogEventType.Success);
                    // The current tablet is saved and marked unchanged before any switch; if no
                    // cached tablet matches the name exactly, only the log and save happen.
                    Planshet.Save();
                    Planshet.Changed = false;

                    Planshet p = HorizPlts.FirstOrDefault(p3 => p3.HorizDeviceSettings.Name == ds.Name);
                    if (p != null)
                    {
                        PriborConfig.Chanels.Clear();
                        PriborConfig.Chanels.AddRange(p.Channels);
                        SendNewPlanshet(p);
                    }
                }
            }
               
            if (Control != null && !Control.IsDisposed)
                Control.SetData(raw);
            // A frame is built from every packet, even with no device connected; FinishCharge runs
            // only when its ChargeFinished flag is set.
            HorizInfoFrame frame = new HorizInfoFrame(raw);
            if (Horiz!=null && frame.ChargeFinished )
            {
                Horiz.FinishCharge();
            }
        }

    }
}
