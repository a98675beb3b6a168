/*
 * Supplies the WPF user interface for a VulcanRegistrator: AC gain and threshold control, voltage
 * management, the device-control window and panel, the instrument test window and the oscilloscope
 * window. The V3 property casts the shared Registrator with as, so members that use it need the
 * registrator to be a VulcanRegistrator. Controls send commands to the device either through
 * Registrator.SendRegComand or through OnSendCommand handlers, and they receive device data
 * through DataReceived subscriptions. Modeless windows are kept in fields so they can be reused,
 * replaced or closed by CloseAllWindows.
 */
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators;

namespace BrineNor.RegistratorUI
{
   public class RegistratorUI_V3_WPF : RegistratorUI_Base
   {
      private VulcanTestWindow VulcanTestWindow;
      private DeviceControlWindow DeviceControlWindow;
      /// <summary>
      /// Oscilloscope window; OSC replaces it on every call, closing the previous one first.
      /// </summary>
      private OSCWindow OSCForm;
      private Brideno.VoltageAutoControl VoltageAutoControl;

      public VulcanRegistrator V3 => Registrator as VulcanRegistrator;

      public RegistratorUI_V3_WPF(Registrator registrator) : base(registrator)
      {
      }


      public override void CreateVoltageAutoControl()
      {
         // The control is stored on the registrator and in the VoltageAutoControl field of this class.
         VoltageAutoControl = new VoltageAutoControl();
         V3.VoltageAutoControl = VoltageAutoControl;
      }


      /// <summary>
      /// Returns null when the current config declares no AC gain channels, that is when
      /// V3AcGainNumber is 0. Otherwise the control gets the channel count and the current AC gain
      /// converted to float. Its PorogGainChanged events are turned into device commands by
      /// Gc_PorogGainChanged.
      /// </summary>
      public override object GetGainControl()
      {
         if(Registrator.CurrentConfig.V3AcGainNumber == 0)
         {
            return null;
         }
         var res = new VulcanAcGainControl { AcGainNum = Registrator.CurrentConfig.V3AcGainNumber, Gain = (float)Registrator.CurrentAcGain };


         res.PorogGainChanged += Gc_PorogGainChanged;

         return res;

      }

      private void Gc_PorogGainChanged(object sender, PorogGainChangedEventArgs e)
      {
         RegCommand cmd;
         // Every type other than Porog is sent as AcGain; the parameters are channel number,
         // then value, for example {2, 15.5}.
         if(e.Type == PorogGainChangedType.Porog)
         {
            cmd = new RegCommand(RegCommandType.AcPorog, new decimal[] { e.Num, (decimal)e.Value });
         }
         else
         {
            cmd = new RegCommand(RegCommandType.AcGain, new decimal[] { e.Num, (decimal)e.Value });
         }

         // The UI object is passed as the sender of the command.
         Registrator.SendRegComand(cmd, this);
      }


      /// <summary>
      /// A window that is null or closed is recreated and subscribed to raw test data and processed
      /// data from V3; an open window is only activated.
      /// </summary>
      public override void PriborTest(object param)
      {
         if(VulcanTestWindow == null || !VulcanTestWindow.IsLoaded)
         {
            VulcanTestWindow = new VulcanTestWindow(V3);
            V3.TestDataReceived += VulcanTestWindow.OnTestDataReceived;
            V3.DataReceived += VulcanTestWindow.OnProcessedDataReceived;
            VulcanTestWindow.Show();
         }
         else
         {
            VulcanTestWindow.Activate();
         }
      }


      /// <summary>
      /// The base class closes its own windows first. The device-control window is private to this
      /// class and is left to CloseDeviceControl.
      /// </summary>
      public override void CloseAllWindows()
      {
         base.CloseAllWindows();

         if(VulcanTestWindow != null)
         {
            VulcanTestWindow.Close();
         }

         if(OSCForm != null)
         {
            OSCForm.Close();
         }
      }


      public override void CloseDeviceControl()
      {
         if(DeviceControlWindow != null && DeviceControlWindow.IsLoaded)
         {
            DeviceControlWindow.Close();
         }
      }


      /// <summary>
      /// Returns null when there are no commands. Otherwise it returns a panel seeded with the last
      /// commands and device values, listening to GlobalRegComand, and sending each chosen command
      /// as a DeviceControl RegCommand with this as the sender.
      /// </summary>
      public override object GetDeviceControlControl()
      {
         var commands = Registrator.GetCommandsCollection();
         if(commands != null && commands.Count > 0)
         {
            var rc = new DeviceControlControl();
            Registrator.GlobalRegComand += rc.OnGlobalRegCmd;
            rc.SetCommands(commands, Registrator.LastCommands, Registrator.DeviceCommandValues);
            rc.DeviceControlCommand += (sender, e) =>
            {
               Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = e.Command }, this);
            };

            return rc;
         }

         return null;
      }


      /// <summary>
      /// Requires a connection, a loaded config and a non-empty command list. A closed window is
      /// replaced by a new one, and an open one is activated.
      /// </summary>
      public override void ShowDeviceControlDlg()
      {
         if(!Registrator.Connected)
         {
            return;
         }

         if(Registrator.CurrentConfig != null)
         {
            var commands = Registrator.GetCommandsCollection();
            if(commands != null && commands.Count > 0)
            {
               if(DeviceControlWindow == null || !DeviceControlWindow.IsLoaded)
               {
                  DeviceControlWindow = new DeviceControlWindow(commands, Registrator.LastCommands, Registrator.DeviceCommandValues);
                  DeviceControlWindow.Show();
               }
               else
               {
                  DeviceControlWindow.Activate();
               }
            }
         }
      }


      /// <summary>
      /// Any earlier oscilloscope window is closed and a new one is built on each call, so only the
      /// newest stays open. The new window receives V3 data, sends its commands through
      /// V3.OnSendCommand, and awaits V3.OnOSCClose when it closes.
      /// </summary>
      public override void OSC(object param)
      {
         if(OSCForm != null)
         {
            OSCForm.Close();
         }

         OSCForm = new OSCWindow(V3);
         V3.DataReceived += OSCForm.OnDataReceived;
         OSCForm.Closed += async (s, e) => await V3.OnOSCClose(s, e);
         OSCForm.RegCommandSent += V3.OnSendCommand;
         OSCForm.Show();
         OSCForm.Activate();
      }


      public override void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
      {
         AktorGekatForm.ShowAktorGekatForm(mode, aktorFreq);
      }


      /// <summary>
      /// Starts from VulkanU and VulkanI in UserDeviceSettings, or from 0 and 0 when there are no
      /// settings. The tuning box is checked before SetUI receives the values. The returned control
      /// then follows Registrator.DataReceived and sends its commands through
      /// Registrator.OnSendCommand.
      /// </summary>
      public override object GetVoltageControl()
      {
         var vc = new Voltage_ManageControl();

         int u = 0;
         int i = 0;

         if(Registrator.UserDeviceSettings != null)
         {
            u = Registrator.UserDeviceSettings.VulkanU;
            i = Registrator.UserDeviceSettings.VulkanI;
         }

         // VoltageAutoControl is set in CreateVoltageAutoControl; the box is checked while it works.
         if(VoltageAutoControl != null && VoltageAutoControl.Working)
         {
            vc.VoltageTuning_checkBox.Checked = true;
         }

         vc.SetUI(u, i);

         Registrator.DataReceived += vc.OnDataReceived;
         vc.RegCommandSent += Registrator.OnSendCommand;

         return vc;
      }
   }

}
