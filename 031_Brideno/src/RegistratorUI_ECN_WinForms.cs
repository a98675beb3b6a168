/*
 * Adds an echo test window to the WinForms registrator UI; PriborTest creates it once while
 * connected and reuses it until disposed, and CloseAllWindows closes both held test forms.
 */
using Brideno.Dialogs.Registrators;
using Brideno.Registrators;

namespace Brideno
{
  /// <summary>
  /// Регистратор ЭХО-К под WinForms
  /// </summary>
  public class RegistratorUI_ECN_WinForms : RegistratorUIBase_WinForms
  {
    public RegistratorUI_ECN_WinForms(Registrator registrator)
      : base(registrator)
    {
    }

    private FileTestForm PriborTestForm;
        
    private ECNTestForm TestForm;

    public override void PriborTest(object param)
    {
      base.PriborTest(param);
      if (!Registrator.Connected)
      {
        return;
      }
      // A closed modeless form is disposed, so the next call builds a new one.
      if (TestForm != null && !TestForm.IsDisposed)
      {
        UIUtils.ActivateWindow(TestForm);
      }
      else
      {
        TestForm = new ECNTestForm();
        // This form is fed by DataReceived, not by TestDataReceived as the A485 form is.
        Registrator.DataReceived += TestForm.OnDataReceived;
        TestForm.Show();
        UIUtils.ActivateWindow(TestForm);
      }
    }

    public override void CloseAllWindows()
    {
      base.CloseAllWindows();
      if (PriborTestForm != null && !PriborTestForm.IsDisposed)
      {
        PriborTestForm.Close();
      }
      if (TestForm != null && !TestForm.IsDisposed)
      {
        TestForm.Close();
      }
    }
  }
}
