/*
 * Adds an A485 test window to the WinForms registrator UI: PriborTest opens it or brings the
 * existing one forward, and CloseAllWindows closes it.
 */
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
namespace Brideno
{
  /// <summary>
  /// Регистратор А485(магис2) под WinForms
  /// </summary>
  public class RegistratorUI_A485_WinForms : RegistratorUIBase_WinForms
  {
    #region Private Fields
    private A485TestForm Lannolix2TestForm;
    #endregion

    public RegistratorUI_A485_WinForms(Registrator registrator)
      : base(registrator)
    {
    }

    public override void PriborTest(object param)
    {
      base.PriborTest(param);
      // The base test handler runs first even when not connected; only the window depends on a
      // connection.
      if (!Registrator.Connected)
      {
        return;
      }
      if (Lannolix2TestForm != null && !Lannolix2TestForm.IsDisposed)
      {
        UIUtils.ActivateWindow(Lannolix2TestForm);
      }
      else
      {
        // The registrator is cast to A485Registrator, and the form is fed through
        // TestDataReceived.
        Lannolix2TestForm = new A485TestForm(Registrator as Brideno.Registrators.A485Registrator);
        Registrator.TestDataReceived += Lannolix2TestForm.OnDataReceived;
        Lannolix2TestForm.Show();
        UIUtils.ActivateWindow(Lannolix2TestForm);
      }
    }

    public override void CloseAllWindows()
    {
      base.CloseAllWindows();
      if (Lannolix2TestForm != null && !Lannolix2TestForm.IsDisposed)
      {
        Lannolix2TestForm.Close();
      }
    }

  }
}
