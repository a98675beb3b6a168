/*
 * WinForms UI for the Gektor registrator: a gain control, a test window and an oscilloscope
 * window. Opening the oscilloscope switches the device connection to the osc.drv driver, and
 * closing its window reconnects with the current driver. Both switches pause the exchange with
 * SuspendExchange and wait half a second before reconnecting. The finally blocks clear the pause
 * even if the connection throws.
 */
using System;
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators.Forms;
using System.Threading;

namespace Brideno
{
  /// <summary>
  /// Регистратор Гектор под WinForms
  /// </summary>
  public class RegistratorUI_Gektor_WinForms : RegistratorUIBase_WinForms
    {
        public RegistratorUI_Gektor_WinForms(Registrator registrator)
            : base(registrator)
        {
        }

        /// <summary>
        /// Null when the registrator is not a GektorRegistrator; the members below use it directly.
        /// </summary>
        public GektorRegistrator Gektor { get { return Registrator as GektorRegistrator; } }

        private GektorTestForm PriborTestForm;

        private GektorOSCForm OSCForm;

        #region GainControl

        public override object GetGainControl()
        {
            // A new control on each call, preset to the device's current gain code.
            GektorGainControl c = new GektorGainControl();
            c.SetCurrentGain(Gektor.CurrentGainCode);
            return c;
        }

        #endregion

        public override void PriborTest(object param)
        {
            base.PriborTest(param);
            if (!Gektor.Connected)
            {
                return;
            }
            if (PriborTestForm != null && !PriborTestForm.IsDisposed)
            {
                UIUtils.ActivateWindow(PriborTestForm);
            }
            else
            {
                PriborTestForm = new GektorTestForm(Gektor);
                // The test form's commands go straight to Gektor.OnSendCommand, and it receives
                // both processed and test data.
                PriborTestForm.RegCommandSent += Gektor.OnSendCommand;
                PriborTestForm.SetCurrentGain(Gektor.CurrentGainCode);
                Gektor.DataReceived += PriborTestForm.OnDataReceived;
                Gektor.TestDataReceived += PriborTestForm.OnTestDataReceived;
                PriborTestForm.Show();
                UIUtils.ActivateWindow(PriborTestForm);
            }
        }

        public override void CloseAllWindows()
        {
            base.CloseAllWindows();
            if (OSCForm != null && !OSCForm.IsDisposed)
            {
                OSCForm.Close();
            }
            if (PriborTestForm != null && !PriborTestForm.IsDisposed)
            {
                PriborTestForm.Close();
            }
        }

        #region OSC

        public override void OSC(object param)
        {
            base.OSC(param);
            try
            {
                Gektor.OnTextMessage(Brideno.Standard.Properties.ComLoc.OSCDriverLoading);
                Gektor.SuspendExchange = true;
                Thread.Sleep(500);
                base.OSC(param);
                // If the previous window is still open, closing it fires its FormClosed handler,
                // OnOSCClose, which reconnects with the current driver before osc.drv is connected
                // below.
                if (OSCForm != null) OSCForm.Close();
                Gektor.Connect(RegPaths.DrvPath + "osc.drv");
                OSCForm = new GektorOSCForm();
                Gektor.DataReceived += OSCForm.OnDataReceived;
                OSCForm.FormClosed += OnOSCClose;
                OSCForm.RegCommandSent += Gektor.OnSendCommand;
                OSCForm.Show();
                UIUtils.ActivateWindow(OSCForm);
                // OSCOn is set only after the window is shown; OnOSCClose resets it.
                Gektor.OSCOn = true;
            }
            finally
            {
                Gektor.SuspendExchange = false;
            }
        }


        /// <summary>
        /// Runs when the oscilloscope window closes and restores the regular driver given by
        /// CurrentDriver.
        /// </summary>
        private void OnOSCClose(object sender, EventArgs e)
        {
            try
            {
                Gektor.OnTextMessage(Brideno.Standard.Properties.ComLoc.OSCDriverRusuming);
                Gektor.SuspendExchange = true;
                Thread.Sleep(500);
                Gektor.Connect(Gektor.CurrentDriver);
            }
            finally
            {
                Gektor.OSCOn = false;
                Gektor.SuspendExchange = false;
            }
        }

        #endregion
  }
}
