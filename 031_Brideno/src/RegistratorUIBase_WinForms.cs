/*
 * Supplies the WinForms windows shared by registrator UIs: one device-control dialog per instance,
 * an embeddable device-control control, and the aktor/gekat form. Both the dialog and the control
 * are built from the registrator's command collection, and neither is created when that collection
 * is null or empty. Commands chosen in either are sent back through Registrator.SendRegComand.
 */
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
using System.Windows.Forms;

namespace Brideno
{
  /// <summary>
  /// Базовый класс для регистраторов под WinForms
  /// </summary>
  public class RegistratorUIBase_WinForms : RegistratorUI_Base
  {
    /// <summary>
    /// Null until the first successful ShowDeviceControlDlg; later calls reuse it while it is not
    /// disposed.
    /// </summary>
    private DeviceControlDlg DeviceControlDlg;

    public RegistratorUIBase_WinForms(Registrator registrator)
      : base(registrator)
    {
    }
        
    public override void CloseDeviceControl()
    {
      if (DeviceControlDlg != null && !DeviceControlDlg.IsDisposed)
      {
        DeviceControlDlg.Close();
      }
    }

    /// <summary>
    /// Returns a new control on each call, or null when there are no commands; its
    /// DeviceControlCommand wraps the chosen command in a DeviceControl RegCommand with this UI as
    /// the sender.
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
            // Local copy so the close handler unsubscribes this very dialog even if the field is
            // later replaced.
            var dlg = DeviceControlDlg;
            dlg.FormClosed += (s, e) => Registrator.UIChanged -= dlg.OnUIChanged;
            DeviceControlDlg.Show();
            UIUtils.ActivateWindow(DeviceControlDlg);
          }
        }
      }
    }

    public override void ShowAktorGekatForm(AktorGekatMode mode, int aktorFreq)
    {
      AktorGekatForm.ShowAktorGekatForm(mode, aktorFreq);
    }

  }
}
