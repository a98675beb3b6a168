/*
 * Adds a Spectr test window to the WinForms registrator UI: PriborTest opens it while connected or
 * brings the existing one forward, and CloseAllWindows closes it.
 */
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators.Forms;

namespace Brideno
{
  /// <summary>
  /// Регистратор Спектр под WinForms
  /// </summary>
  public class RegistratorUI_Spectr_WinForms : RegistratorUIBase_WinForms
  {
    #region Private Fields
    private SpectrTestForm PriborTestForm;
    
    #endregion

    public RegistratorUI_Spectr_WinForms(Registrator registrator)
      : base(registrator)
    {
    }

    public override void PriborTest(object param)
    {
      base.PriborTest(param);
      if (!Registrator.Connected)
      {
        return;
      }
      // A closed modeless form is disposed, so the next call builds a new one.
      if (PriborTestForm != null && !PriborTestForm.IsDisposed)
      {
        UIUtils.ActivateWindow(PriborTestForm);
      }
      else
      {
        // The form gets the registrator cast to SpectrRegistrator, which is null if it is another
        // type, and it is fed through DataReceived.
        PriborTestForm = new SpectrTestForm(Registrator as SpectrRegistrator);
        Registrator.DataReceived += PriborTestForm.OnDataReceived;
        PriborTestForm.Show();
        UIUtils.ActivateWindow(PriborTestForm);
      }
    }

    public override void CloseAllWindows()
    {
      base.CloseAllWindows();
      if (PriborTestForm != null && !PriborTestForm.IsDisposed)
      {
        PriborTestForm.Close();
      }
    }

  }
}
