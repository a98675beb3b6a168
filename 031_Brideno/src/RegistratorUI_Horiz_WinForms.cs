/*
 * WinForms UI for the Horiz registrator, derived from RegistratorUI_Horiz_Base rather than the
 * common WinForms base, so it carries its own device-control dialog logic matching that base. It
 * adds modal terminal, self-test, service, firmware-loader and task dialogs, a reusable test
 * window and a side panel. The terminal and loader dialogs run with the exchange suspended, then
 * restore the previous SuspendExchange value rather than clearing it.
 */
using System;
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
using Brideno.Controls.Registrators;
using Brideno.Registrators.Horiz;

namespace Brideno
{
  /// <summary>
  /// Регистратор Горизонталь под WinForms
  /// </summary>
  public class RegistratorUI_Horiz_WinForms : RegistratorUI_Horiz_Base
  {
        /// <summary>
        /// Null when the registrator is not a HorizRegistrator; the dialog methods pass it on as
        /// is.
        /// </summary>
        public HorizRegistrator Horiz { get { return Registrator as HorizRegistrator; } }

        public RegistratorUI_Horiz_WinForms(Registrator registrator)
        : base(registrator)
        {
        }

        /// <summary>
        /// Null until ShowDeviceControlDlg builds a dialog; reused while it is not disposed.
        /// </summary>
        DeviceControlDlg DeviceControlDlg;

        public override void CloseDeviceControl()
        {
            if (DeviceControlDlg != null && !DeviceControlDlg.IsDisposed)
            {
                DeviceControlDlg.Close();
            }
        }

        /// <summary>
        /// A new control on each call, or null with no commands; its commands are sent as
        /// DeviceControl RegCommands with this UI as the sender.
        /// </summary>
        public override object GetDeviceControlControl()
        {
            PriborCommandCollecton cc = Registrator.GetCommandsCollection();
            if (cc != null && cc.Count > 0)
            {              
                Brideno.Controls.Registrators.DeviceControlControl c = new Brideno.Controls.Registrators.DeviceControlControl();
                Brideno.Registrator.GlobalRegComand += c.OnGlobalRegCmd;
                c.SetCommands(cc, Registrator.LastCommands, Registrator.DeviceCommandValues);
                c.DeviceControlCommand += (object sender, Controls.Registrators.DeviceControlCommandEventArgs e) =>
                {
                    Registrator.SendRegComand(new RegCommand(RegCommandType.DeviceControl) { Param = e.Command }, this);
                };
                return c;
            }
            else
            {
                return null;
            }
        }

        public override void ShowDeviceControlDlg()
        {
            if (!Registrator.Connected)
            {
                return;
            }

            if (DeviceControlDlg != null && !DeviceControlDlg.IsDisposed)
            {
                UIUtils.ActivateWindow(DeviceControlDlg);
            }
            else
            {
                if (Registrator.CurrentConfig != null)
                {
                    PriborCommandCollecton cc = Registrator.GetCommandsCollection();
                    if (cc != null && cc.Count > 0)
                    {
                        DeviceControlDlg = new DeviceControlDlg(cc, Registrator.LastCommands, Registrator.DeviceCommandValues);
                        Registrator.UIChanged += DeviceControlDlg.OnUIChanged;
                        // Captured copy so the close handler unsubscribes this dialog, not a later
                        // one held in the field.
                        var dlg = DeviceControlDlg;
                        dlg.FormClosed += (s, e) => Registrator.UIChanged -= dlg.OnUIChanged;
                        DeviceControlDlg.Show();
                        UIUtils.ActivateWindow(DeviceControlDlg);
                    }
                }
            }
        }

        public override void ShowTerminal()
        {
            // The previous value is saved so a caller that had already suspended the exchange
            // keeps it suspended after the terminal closes.
            bool sp = Horiz.SuspendExchange;
            try
            {
                Horiz.SuspendExchange = true;
                HorizTerminalForm f = new Brideno.Registrators.Horiz.HorizTerminalForm(Horiz);
                // ShowDialog blocks until the terminal closes, so the exchange stays suspended the
                // whole time.
                f.ShowDialog();
            }
            finally
            {
                Horiz.SuspendExchange = sp;
            }
        }

        public override void StartSelTest()
        {
            // The self-test dialog gets its list from HorizSelfTestEntry.GetTests(); it does not
            // touch SuspendExchange.
            HorizSelfTestForm f = new Brideno.Registrators.Horiz.HorizSelfTestForm(Horiz, Brideno.Registrators.Horiz.HorizSelfTestEntry.GetTests());
            f.ShowDialog();
        }

        public override void ShowServiceWindow()
        {
            HorizServiceForm f = new Brideno.Registrators.Horiz.HorizServiceForm(Horiz);
            f.ShowDialog();
        }

        public override void OpenLoaderWindow()
        {
            bool sp = Horiz.SuspendExchange;
            // Suspended before the try, so the finally restores it also when the loader form fails
            // to construct.
            Horiz.SuspendExchange = true;
            try
            {
                FirmwareLoaderForm f = new FirmwareLoaderForm(Horiz);
                f.ShowDialog();
            }
            finally
            {
                Horiz.SuspendExchange = sp;
            }
        }

        HorizTestForm PriborTestForm;

        /// <summary>
        /// No base.PriborTest call here, unlike the other registrator UIs; a connected device is
        /// required, and an open window is reused.
        /// </summary>
        public override void PriborTest(object param)
        {
            if (!Horiz.Connected)
            {
                return;
            }
            if (PriborTestForm != null && !PriborTestForm.IsDisposed)
            {
                UIUtils.ActivateWindow(PriborTestForm);
            }
            else
            {
                PriborTestForm = new HorizTestForm(Horiz);
                Horiz.TestDataReceived += PriborTestForm.OnDataReceived;
                // The test form receives both raw test data and processed data.
                Horiz.DataReceived += PriborTestForm.OnProcessedDataReceived;                
                PriborTestForm.Show();
                UIUtils.ActivateWindow(PriborTestForm);
            }
        }


        public override async System.Threading.Tasks.Task OpenTask()
        {
            // Awaiting an already completed task lets the method continue synchronously, so the
            // dialog opens on the caller's thread.
            await System.Threading.Tasks.Task.FromResult(0);

            // The dialog is modal; the returned task completes only after it closes.
            HorizTaskDlg d = new HorizTaskDlg(6, 10, true);
            d.ShowDialog();
        }

        public override void CloseAllWindows()
        {
            base.CloseAllWindows();
            if (PriborTestForm != null)
            {
                PriborTestForm.Close();
            }
        }

        #region AktorGekat

        /// <summary>
        /// Empty body: for this registrator the call shows nothing.
        /// </summary>
        public override void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
        {
        }



        #endregion


        #region SidePanel

        /// <summary>
        /// A new side panel on each call, tagged with the fixed string shown.
        /// </summary>
        public override Brideno.Plugins.IHorizSidePanel GetHorizSidePanel()
        {
            return new Brideno.Plugins.HorizSidePanelControl()
            {
                Tag = "Горизонталь",
            };
        }
        #endregion
    }
}
