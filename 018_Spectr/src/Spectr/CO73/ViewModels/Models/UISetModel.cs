/*
 * Supplies a main form with the panels, menus, status label, key bindings and processing methods
 * for one CO73 data view, and keeps its position in the loaded records in CurIdx. Opening a *.dat
 * file runs a load step and then a transform step through Processor. It then reads the record
 * count from the depth array and calls Set, which passes the index to the middle view and
 * refreshes it. Navigation methods adjust CurIdx first, then make the matching call on the middle
 * view and refresh, while the Graphs check items switch which graphs that view shows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Spectr.Base;
using Spectr.Model;

using Data = Spectr.Model.Data;
using Spectr.CO73.Model;
using Spectr.CO73.Controls.View;

namespace Spectr.CO73.ViewModels.Models
{
  public class UISetModel : IUISet
	{
    /// <summary>
    /// Slot 0 holds the current record index and slot 1 the record count; the array is published
    /// under "ViewModeCurIdx" in the constructor and again after each file is opened.
    /// </summary>
    private int[] CurIdx;       //Текущий индекс, общее колво
    private IMainForm MF;
    private ViewBottom bottom;
    private ViewMiddle middle;
    private ViewRight right;
    private ToolStripItem[] menu;
    private ToolStripItem[] status;
    private string regName;             //Имя файла Registration

    public UISetModel(IMainForm mf)
    {
      CurIdx = new int[3];
      bottom = new ViewBottom();
      middle = new ViewMiddle(null, null, null, null, null, null, null, null);
      right = null;
      menu = new ToolStripItem[]{ 
        new ToolStripMenuItem("Файл", null, new ToolStripItem[]{
          new ToolStripMenuItem("Добавить запись модели ..."),
        }),
        new ToolStripMenuItem("Графики", null, new ToolStripItem[]{
          new ToolStripMenuItem("Ближний зонд"),
          new ToolStripMenuItem("Дальний зонд"),
          new ToolStripSeparator(),
          new ToolStripMenuItem("Временной"),
          new ToolStripSeparator(),
          new ToolStripMenuItem("ГК")
        })
      };

      status = new ToolStripItem[] {
        new ToolStripLabel("Не открыт файл *.dat"),
        new ToolStripSeparator(),
      };

      MF = mf;

      ToolStripMenuItem manuItem;
      manuItem = menu[0] as ToolStripMenuItem;
      // This first File item opens a *.dat file; the Ctrl+R named in its tooltip is paired with
      // OpenReg in GetActionKeys.
      manuItem.DropDownItems[0].ToolTipText = @"Открыть ""*.dat"" (Ctrl+R)";
      manuItem.DropDownItems[0].Click += MenuOpenRegClick;

      manuItem = menu[1] as ToolStripMenuItem;
      ToolStripMenuItem submanItem;
      submanItem = manuItem.DropDownItems[0] as ToolStripMenuItem;
      submanItem.CheckOnClick = true; submanItem.Checked = true;
      submanItem.Click += NearClick;

      submanItem = manuItem.DropDownItems[1] as ToolStripMenuItem;
      submanItem.CheckOnClick = true; submanItem.Checked = true;
      submanItem.Click += FarClick;

      // Indexes 3 and 5 step over the separators at 2 and 4 in the Graphs drop-down, so inserting
      // an entry shifts them.
      submanItem = manuItem.DropDownItems[3] as ToolStripMenuItem;
      submanItem.CheckOnClick = true; submanItem.Checked = true;
      submanItem.Click += TimeClick;

      submanItem = manuItem.DropDownItems[5] as ToolStripMenuItem;
      submanItem.CheckOnClick = true; submanItem.Checked = false;
      submanItem.Click += GkClick;
      // The ГК item starts unchecked, so running its handler once here hides graphControl4 to
      // match the menu before anything is clicked.
      GkClick(submanItem, new EventArgs());

      Data.SetData("ViewModeCurIdx", CurIdx);
    }

    private void GkClick(object sender, EventArgs e)
    {
      // Checking shows the graph and panel1 together, but unchecking hides only the graph, so
      // panel1 stays visible once it has been shown.
      if ((sender as ToolStripMenuItem).Checked) middle.graphControl4.Visible = middle.panel1.Visible = true;
      else middle.graphControl4.Visible = false;
    }

    private void TimeClick(object sender, EventArgs e)
    {
      if ((sender as ToolStripMenuItem).Checked) middle.graphControl3.Visible = middle.panel1.Visible = true;
      else middle.graphControl3.Visible = false;
    }

    private void FarClick(object sender, EventArgs e)
    {
      middle.graphControl2.Visible = (sender as ToolStripMenuItem).Checked;
    }

    private void NearClick(object sender, EventArgs e)
    {
      middle.graphControl1.Visible = (sender as ToolStripMenuItem).Checked;
    }

    #region Интерфейс IUISet
    private ToolStripItem[] GetStatusItems() { return status; }
    private ToolStripItem[] GetMenuItems() { return menu; }

    public Control Bottom { get { return bottom; } }
    public Control Middle { get { return middle; } }
    public Control Right { get { return right; } }
    public ToolStripItem[] StatusItems { get { return status; } }
    public ToolStripItem[] MenuItems { get { return menu; } }

    public IMethod[] GetMethodList()
    {
      return new IMethod[]{
        new LoadRegMethod(),
        new SaveRegMethod(),
        new ToInternalRegMethod(),
        new ModifyMethod()
      };
    }

    public Keys[] GetActionKeys() 
    {
      // Keys are listed in the same order as the actions of GetActions, so each key sits at the
      // index of its action; for example Control+Left is at index 4, as Prev is.
      return new Keys[]{
        Keys.Left,
        Keys.Right,
        Keys.Shift | Keys.Left,
        Keys.Shift | Keys.Right,
        Keys.Control | Keys.Left,
        Keys.Control | Keys.Right,
        Keys.Control | Keys.Home,
        Keys.Control | Keys.End,
        Keys.F12,
        Keys.R | Keys.Control,
        Keys.S | Keys.Control,
        Keys.F1,
        Keys.F2,
        Keys.F1 | Keys.Control,
        Keys.F5
      };
    }
    public Action[] GetActions()
    {
      return new Action[]{
        LeftKey,
        RightKey,
        ShLeftKey,
        ShRightKey,
        Prev,
        Next,
        First,
        Last,
        Set,
        OpenReg,
        OpenSD,
        SetSrcData,
        SetFiltered,
        SetSrcNFiltered,
        Refresh
      };
    }
    private void SetSrcNFiltered()
    {
      middle.SetData("CO73.RegistrationSrc", "CO73.Filtered");
    }
    private void SetFiltered()
    {
      middle.SetData("CO73.Filtered");
    }
    private void SetSrcData()
    {
      middle.SetData("CO73.RegistrationSrc");
    }

    private void LeftKey()
    {
      middle.ArrowLeft(1);
    }
    private void ShLeftKey()
    {
      middle.ArrowLeft(10);
    }
    private void CtrlLeftKey()
    {
      middle.ArrowLeft(100);
    }
    private void RightKey()
    {
      middle.ArrowRight(1);
    }
    private void ShRightKey()
    {
      middle.ArrowRight(10);
    }
    private void CtrlRightKey()
    {
      middle.ArrowRight(100);
    }

    public void Prev()
    {
      // At index 0 the index stays put, but middle.Prev is still called.
      if (CurIdx[0] > 0)
        CurIdx[0]--;
      middle.Prev();
      Refresh();
    }
    public void Next()
    {
      // The bound is count minus one: with 120 records, index 119 does not advance to 120. Before
      // a file is loaded the count is 0, so the bound is -1 and the index never moves.
      if (CurIdx[0] < CurIdx[1] - 1)
        CurIdx[0]++;
      middle.Next();
      Refresh();
    }
    public void First()
    {
      CurIdx[0] = 0;
      middle.First();
      Refresh();
    }

    public void Last()
    {
      // With 120 records this gives 119; with no file loaded it gives -1.
      CurIdx[0] = CurIdx[1] - 1;
      middle.Last();
      Refresh();
    }
    public void Set()
    {
      int idx = CurIdx[0];
      middle.Set(idx);
      Refresh();
    }
    public void Refresh()
    {
      middle.Refresh();
      bottom.Refresh();
    }
    private void MenuOpenSDClick(object sender, EventArgs e)
    {
      OpenSD();
    }
    private void MenuOpenRegClick(object sender, EventArgs e)
    {
      OpenReg();
    }
    public void OpenReg()
    {
      status[0].Text = "Открытие файла *.dat"; status[0].ForeColor = Color.Black;
      OpenFileDialog fd = new OpenFileDialog();
      fd.Filter = "Файлы Registration 3.0 |*.dat";
      fd.InitialDirectory = Application.StartupPath;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        // The load step writes the file into "CO73.Registration.Raw", which the transform step
        // then reads to build "CO73.RegistrationSrc", so the two calls must run in this order.
        Processor.Process("CO73.LoadRegFile", new string[] { fd.FileName, "CO73.Registration.Raw", null }, null);
        Processor.Process("CO73.TransformRegData", new string[] { null, "CO73.Registration.Raw", "CO73.RegistrationSrc" }, null);

        regName = fd.FileName;
        // The length of the source data's depth array is taken as the record count.
        double[] meas = Data.GetData("CO73.RegistrationSrc.Depth") as double[];
        CurIdx[0] = 0; CurIdx[1] = meas.Length;
        Data.SetData("ViewModeCurIdx", CurIdx);
        this.Set();
      }
      // regName keeps the last opened file, so cancelling the dialog after an earlier open
      // restores the blue "opened" text rather than the red one.
      if (regName != null) { status[0].Text = "Открыт " + regName; status[0].ForeColor = Color.Blue; }
      else { status[0].Text = "Не открыт файл *.dat"; status[0].ForeColor = Color.Red; }

      Refresh();
    }

    public void OpenSD()
    {

    }

    #endregion

  }
}
