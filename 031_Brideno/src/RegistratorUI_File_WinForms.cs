/*
 * Gives the file registrator a test window; each PriborTest call replaces any previous window with
 * a new one fed with both raw test data and processed data.
 */
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;

namespace Brideno
{
  /// <summary>
  /// Регистратор-файл под WinForms
  /// </summary>
  public class RegistratorUI_File_WinForms : RegistratorUIBase_WinForms
  {
    public RegistratorUI_File_WinForms(Registrator registrator)
      : base(registrator)
    {
    }
    
    public override void CloseAllWindows()
    {
      base.CloseAllWindows();
      if (PriborTestForm != null && !PriborTestForm.IsDisposed)
      {
        PriborTestForm.Close();
      }
    }

    public FileRegistrator FileReg
    {
      get
      {
        return Registrator as FileRegistrator;
      }
    }

    private FileTestForm PriborTestForm;

    /// <summary>
    /// Unlike the other registrator UIs, this does not check the connection or reuse an open
    /// window; the old form is closed first.
    /// </summary>
    public override void PriborTest(object param)
    {
      if (PriborTestForm != null)
      {
        PriborTestForm.Close();
      }

      PriborTestForm = new FileTestForm(FileReg);
      FileReg.TestDataReceived += PriborTestForm.OnDataReceived;
      FileReg.DataReceived += PriborTestForm.OnPrecessedDataReceived;
      PriborTestForm.Show();
    }
  }
}
