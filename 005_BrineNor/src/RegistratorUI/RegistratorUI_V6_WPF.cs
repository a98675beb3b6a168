/*
 * Holds two WPF registrator UIs. RegistratorUI_File_WPF serves a FileRegistrator: it offers a test
 * window, and its device-control and AktorGekat members do nothing or return null.
 * RegistratorUI_V6_WPF extends the V3 UI for a V6Registrator and replaces its oscilloscope
 * handling. Its oscilloscope window is reused while open, is switched on by a text command to the
 * device, and is filled through SetOSCData instead of a DataReceived subscription.
 */
using Brideno;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators;
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace BrineNor.RegistratorUI
{
   public class RegistratorUI_File_WPF : RegistratorUI_Base
   //-----------------------------------------------------------------------------------------------
   {
      private FileTestWindow FileTestWindow;


      public FileRegistrator FileReg => Registrator as FileRegistrator;


      public RegistratorUI_File_WPF(Registrator registrator) : base(registrator)
      {
      }


      /// <summary>
      /// The base PriborTest runs first. Then a new file test window is created and subscribed to
      /// raw test data and processed data, or an open one is activated.
      /// </summary>
      public override void PriborTest(object param)
      {
         base.PriborTest(param);

         if(FileTestWindow == null || !FileTestWindow.IsLoaded)
         {
            FileTestWindow = new FileTestWindow(FileReg);
            FileReg.TestDataReceived += FileTestWindow.OnTestDataReceived;
            FileReg.DataReceived += FileTestWindow.OnProcessedDataReceived;
            FileTestWindow.Show();
         }
         else
         {
            FileTestWindow.Activate();
         }
      }


      public override void CloseAllWindows()
      {
         base.CloseAllWindows();

         if(FileTestWindow != null)
         {
            FileTestWindow.Close();
         }
      }


      /// <summary>
      /// These device-control and AktorGekat overrides are empty, and GetDeviceControlControl
      /// returns null, so callers get no panel or window for a file registrator.
      /// </summary>
      public override void CloseDeviceControl()
      {
      }


      public override object GetDeviceControlControl()
      {
         return null;
      }


      public override void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
      {
      }


      public override void ShowDeviceControlDlg()
      {
      }
   }


   public class RegistratorUI_V6_WPF : RegistratorUI_V3_WPF
   //--------------------------------------------------------
   {
      /// <summary>
      /// This field is separate from the private OSCForm of the V3 base class, and CloseAllWindows
      /// closes both.
      /// </summary>
      private OSCWindow OSCForm;


      public V6Registrator V6 => Registrator as V6Registrator;


      public RegistratorUI_V6_WPF(Registrator registrator)
          : base(registrator)
      {
      }


      /// <summary>
      /// The osc_turn_on command is sent only when a new window is created. In both cases the
      /// window is activated at the end.
      /// </summary>
      public override void OSC(object param)
      {
         if(OSCForm == null || !OSCForm.IsLoaded)
         {
            V6.SendCommandToV6("osc_turn_on");
            OSCForm = new OSCWindow(V6);
            OSCForm.RegCommandSent += V6.OnSendCommand;
            OSCForm.Closed += async (s, e) => await V3.OnOSCClose(s, e);
            OSCForm.Show();
         }

         OSCForm.Activate();
      }


      public override void CloseAllWindows()
      {
         base.CloseAllWindows();
         if(OSCForm != null)
         {
            OSCForm.Close();
         }
      }


      /// <summary>
      /// Data that arrives while no oscilloscope window is loaded is dropped.
      /// </summary>
      public override void SetOSCData(ushort[] data)
      {
         if(OSCForm != null && OSCForm.IsLoaded)
         {
            OSCForm.SetData(data);
         }
      }
   }
}
