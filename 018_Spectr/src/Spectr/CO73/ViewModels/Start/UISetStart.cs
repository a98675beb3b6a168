/*
 * Supplies the start screen's middle panel, a File menu and status labels, with no bottom or right
 * panel, and binds Ctrl+R and Ctrl+S to opening a *.dat or SD file. Opening a *.dat file loads it
 * and transforms it into "CO73.RegistrationSrc" through Processor, then reports the result in the
 * first status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Spectr.Base;
using Spectr.Model;

using Data = Spectr.Model.Data;
using Spectr.CO73.Model;
using Spectr.CO73.Controls.Start;

namespace Spectr.CO73.ViewModels.Start
{
  public class UISetStart : IUISet
	{
    private Control middle;
    private ToolStripMenuItem[] menu;
    private ToolStripItem[] status;
    private string regName;             //Имя файла Registration

    public UISetStart()
    {
      middle = new StartMiddle();
      // The drop-down items at indexes 0 and 1 are wired below to the two open handlers.
      menu = new ToolStripMenuItem[]{ 
        new ToolStripMenuItem("Файл", null, new ToolStripItem[]{
          new ToolStripMenuItem("Открыть файл \"Registration 3.0\" ..."),
          new ToolStripMenuItem("Открыть файл \"SD\" ...")
        }),
        new ToolStripMenuItem("Объединить")
      };

      // Label 0 reports the *.dat file and label 2 the *.bin file, with the separator between
      // them.
      status = new ToolStripItem[] {
        new ToolStripLabel("Не открыт файл *.dat"),
        new ToolStripSeparator(),
        new ToolStripLabel("Не открыт файл *.bin")
      };
      menu[0].DropDownItems[0].ToolTipText = @"Открыть ""*.dat"" (Ctrl+R)";
      menu[0].DropDownItems[0].Click += MenuOpenRegClick;

      menu[0].DropDownItems[1].ToolTipText = @"Открыть ""*.bin"" (Ctrl+S)";
      menu[0].DropDownItems[1].Click += MenuOpenSDClick;

      // Both labels start red, the colour this class uses for a file not yet opened.
      status[0].AutoSize = true;
      status[0].ForeColor = Color.Red;
      status[2].AutoSize = true;
      status[2].ForeColor = Color.Red;

    }

    #region Интерфейс IUISet

    public Control Bottom { get { return null; } }
    public Control Middle { get { return middle; } }
    public Control Right { get { return null; } }
    public ToolStripItem[] StatusItems { get { return status; } }
    public ToolStripItem[] MenuItems { get { return menu; } }

    private void MenuOpenSDClick(object sender, EventArgs e)
    {
      OpenSD();
    }
    private void MenuOpenRegClick(object sender, EventArgs e)
    {
      OpenReg();
    }

    public IMethod[] GetMethodList()
    {
      return new IMethod[]{
        new LoadRegMethod(),
        new SaveRegMethod(),
        new ToInternalRegMethod()
      };
    }

    public Keys[] GetActionKeys() 
    {
      // Paired by position with GetActions: Ctrl+R with OpenReg and Ctrl+S with OpenSD.
      return new Keys[]{
        Keys.R | Keys.Control,
        Keys.S | Keys.Control
      };
    }
    public Action[] GetActions()
    {
      return new Action[]{
        OpenReg, OpenSD
      };
    }

    public void OpenReg()
    {
      status[0].Text = "Открытие файла *.dat"; status[0].ForeColor = Color.Black;
      OpenFileDialog fd = new OpenFileDialog();
      fd.Filter = "Файлы Registration 3.0 |*.dat";
      fd.InitialDirectory = Application.StartupPath;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        // The load step writes the raw data under "CO73.Registration.Raw" and the transform reads
        // it from there, so this order is required.
        Processor.Process("CO73.LoadRegFile", new string[] { fd.FileName, "CO73.Registration.Raw", null }, null);
        Processor.Process("CO73.TransformRegData", new string[] { null, "CO73.Registration.Raw", "CO73.RegistrationSrc" }, null);

        regName = fd.FileName;
      }
      // Unlike the view screens, no record index is set and no refresh is done here; a cancelled
      // dialog keeps any earlier file name shown in blue.
      if (regName != null) { status[0].Text = "Открыт " + regName; status[0].ForeColor = Color.Blue; }
      else { status[0].Text = "Не открыт файл *.dat"; status[0].ForeColor = Color.Red; }
    }

    public void OpenSD()
    {

    }

    public void Refresh() { }
    #endregion

  }
}
