/*
 * Provides the WPF windows and controls for a Horiz registrator, built on the WinForms-based
 * registrator UI it derives from. The device-control window and the instrument test window are
 * modeless and kept in fields, so a repeated request brings an open window forward instead of
 * creating a second one. The service, terminal, task and self-test windows are shown modally
 * through ShowDialogGetOwner. Commands chosen in the device-control panel go back to the device
 * through Registrator.SendRegComand, with this object passed as the sender.
 */
using BrineNor.Horiz;
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Plugins;
using Brideno.Registrators.Horiz;
using RalnoRia;
using System.Threading.Tasks;
using System.Windows;

namespace BrineNor.RegistratorUI
{
   public class RegistratorUI_Horiz_WPF : RegistratorUI_Horiz_WinForms
   //-----------------------------------------------------------------
   {
      /// <summary>
      /// ShowDeviceControlDlg reuses this window while it is loaded, and CloseDeviceControl closes
      /// it.
      /// </summary>
      private DeviceControlWindow DeviceControlWindow;
      private HorizTestWindow PriborTestForm;

      public RegistratorUI_Horiz_WPF(Registrator registrator) : base(registrator)
      {
      }


      public override void CloseDeviceControl()
      {
         if(DeviceControlWindow != null && DeviceControlWindow.IsLoaded)
         {
            DeviceControlWindow.Close();
         }
      }


      /// <summary>
      /// Builds an embeddable command panel rather than a window, and returns null when the
      /// registrator has no commands. The panel is seeded with the last sent commands and the
      /// current device values, and it listens to GlobalRegComand. Each DeviceControlCommand it
      /// raises becomes a DeviceControl RegCommand whose Param is the chosen command.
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
      /// Does nothing unless the device is connected, a config is loaded and at least one command
      /// exists. A window that has been closed is no longer IsLoaded, so a new one is created; a
      /// live window is only activated.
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

      public override IHorizSidePanel GetHorizSidePanel()
      {
         return new Brideno.Plugins.HorizSidePanelControlWpf();
      }

      public override async Task OpenTask()
      {
         // Awaiting an already completed task lets the method continue at once, so the task window
         // opens modally within this call.
         await Task.FromResult(0);
         new HorizTaskWindow().ShowDialogGetOwner();
      }


      public override void ShowServiceWindow()
      {
         new HorizServiceWindow(Horiz).ShowDialogGetOwner();
      }


      public override void ShowTerminal()
      {
         // The current suspension flag is saved, exchange is suspended while the terminal dialog
         // is open, and the flag is restored in finally, so the earlier state comes back even if
         // the dialog throws.
         var susp = Horiz.SuspendExchange;
         try
         {
            Horiz.SuspendExchange = true;
            new HorizTerminalWindow(Horiz).ShowDialogGetOwner();
         }
         finally
         {
            Horiz.SuspendExchange = susp;
         }
      }


      public override void StartSelTest()
      {
         new HorizSelfTestWindow(Horiz, HorizSelfTestEntry.GetTests()).ShowDialogGetOwner();
      }


      /// <summary>
      /// Needs a connected device. The first time the window opens, it is subscribed to both raw
      /// test data and processed data from Horiz; later calls only activate it while it is loaded.
      /// </summary>
      public override void PriborTest(object param)
      {
         if(!Horiz.Connected)
         {
            return;
         }

         if(PriborTestForm != null && PriborTestForm.IsLoaded)
         {
            PriborTestForm.Activate();
         }
         else
         {
            PriborTestForm = new HorizTestWindow(Horiz);
            Horiz.TestDataReceived += PriborTestForm.OnDataReceived;
            Horiz.DataReceived += PriborTestForm.OnProcessedDataReceived;
            PriborTestForm.Show();
            PriborTestForm.Activate();
         }
      }
   }
}
