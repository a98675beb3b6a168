/*
 * Drives the CO73 viewing screen with bottom, middle and right panels, File and Graphs menus, one
 * status label, a key-to-action table and the processing methods. Loading a *.dat or *.bin file
 * runs a load step and a transform step through Processor into "CO73.RegistrationSrc". The record
 * count is then set from its depth array, and Set shows record 0. CurIdx holds the current record
 * and the count and is shared under "ViewModeCurIdx"; navigation and data-set switches change it,
 * call into the middle view and refresh all three panels. curSet remembers which data set the
 * middle view shows, so a repeated switch only refreshes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Spectr.Base;
using Spectr.Model;
using Spectr.CO73.Model;
using Spectr.CO73.Controls.View;

using Data = Spectr.Model.Data;

namespace Spectr.CO73.ViewModels.View
{
  public class UISetView : IUISet, IDisposable
	{
    #region Поля и свойства
    /// <summary>
    /// Src shows "CO73.RegistrationSrc", Filtered shows "CO73.Filtered" and SubGirz shows
    /// "CO73.GirzSub"; the two combined values show "CO73.Filtered" together with the source or
    /// with "CO73.GirzSub".
    /// </summary>
    private enum DataSet { Src, Filtered, SrcFiltered, SubGirz, FilteredSubGirz };

    private IMainForm MF;
    /// <summary>
    /// Slot 0 is the current record index and slot 1 the record count.
    /// </summary>
    private int[] CurIdx = new int[3]; //Текущий индекс, общее колво
    private ViewBottom bottom = new ViewBottom();
    private ViewMiddle middle = new ViewMiddle(null, null, null, null, null, null, null, null);
    private ViewRight right = new ViewRight("Фильтр 0");
    /// <summary>
    /// Field initializers build these items before the constructor body runs, and the constructor
    /// then looks them up by drop-down index, so adding or removing an entry shifts those indexes.
    /// </summary>
    private ToolStripItem[] menu = new ToolStripItem[]
    { 
      new ToolStripMenuItem("Файл", null, new ToolStripItem[]{
        new ToolStripMenuItem("Открыть файл \"Registration 3.0\" ..."),
        new ToolStripMenuItem("Открыть файл \"SD\" ..."),
        new ToolStripSeparator(),
        new ToolStripMenuItem("Сохранить отфильтрованные ...")
      }),
      new ToolStripMenuItem("Графики", null, new ToolStripItem[]{
        new ToolStripMenuItem("Ближний зонд"),
        new ToolStripMenuItem("Дальний зонд"),
        new ToolStripSeparator(),
        new ToolStripMenuItem("Временной"),
        new ToolStripMenuItem("ГК"),
        new ToolStripSeparator(),
        new ToolStripMenuItem("Вертикальный"),
        new ToolStripSeparator(),
        new ToolStripMenuItem("Панель элементов")
      }),
    };

    /// <summary>
    /// The single label reports whichever of the *.dat or *.bin files was opened last.
    /// </summary>
    private ToolStripItem[] status = new ToolStripItem[] {
      new ToolStripLabel("Не открыт файл *.dat"),
      new ToolStripSeparator(),
    };

    private string regName;             //Имя файла Registration
    private string sdName;              //Имя файла SD карты

    private DataSet curSet = DataSet.Src;
    #endregion

    public UISetView(IMainForm mf)
    {
      MF = mf;

      ToolStripMenuItem item;

      item = menu[0] as ToolStripMenuItem;
      item.DropDownItems[0].ToolTipText = @"Открыть ""*.dat"" (Ctrl+R)";
      item.DropDownItems[0].Click += MenuOpenRegClick;
      item.DropDownItems[1].ToolTipText = @"Открыть ""*.bin"" (Ctrl+Shift+R)";
      item.DropDownItems[1].Click += MenuOpenSDClick;
      // Index 3 steps over the separator at 2; in the Graphs menu, indexes 3, 4, 6 and 8 likewise
      // step over the separators at 2, 5 and 7.
      item.DropDownItems[3].ToolTipText = @"Сохранить ""*.dat"" (Ctrl+S)";
      item.DropDownItems[3].Click += MenuSaveRegClick;
      status[0].AutoSize = true;
      status[0].ForeColor = Color.Red;
      item = menu[1] as ToolStripMenuItem;

      ToolStripMenuItem mitem;

      mitem = item.DropDownItems[0] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = true;
      mitem.Click += NearClick;

      mitem = item.DropDownItems[1] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = true;
      mitem.Click += FarClick;

      mitem = item.DropDownItems[3] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = false;
      mitem.Click += TimeClick;
      // The time item and the ГК item start unchecked, so running their handlers once hides
      // graphControl3 and graphControl4 to match the menu; the vertical item also starts
      // unchecked, but its handler is not run here.
      TimeClick(mitem, new EventArgs());

      mitem = item.DropDownItems[4] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = false;
      mitem.Click += GkClick;
      GkClick(mitem, new EventArgs());

      mitem = item.DropDownItems[6] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = false;
      mitem.Click += VertClick;

      mitem = item.DropDownItems[8] as ToolStripMenuItem;
      mitem.CheckOnClick = true; mitem.Checked = true;
      mitem.Click += ToolsClick;

      Data.SetData("ViewModeCurIdx", CurIdx);
    }

    private void ToolsClick(object sender, EventArgs e)
    {
      // Checking hands the right panel to the main form and unchecking clears it with null; the
      // right field keeps its reference, so checking again shows the same panel.
      MF.RightControl = (sender as ToolStripMenuItem).Checked ? right : null;
    }

    private void VertClick(object sender, EventArgs e)
    {
      middle.graphControl5.Visible = middle.panel3.Visible = middle.splitter4.Visible = (sender as ToolStripMenuItem).Checked;
    }

    private void GkClick(object sender, EventArgs e)
    {
      // Checking shows the graph with panel1; unchecking hides only the graph and leaves panel1 as
      // it is.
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
        new LoadBinMethod(),
        new SaveBinMethod(),
        new ToInternalBinMethod(),
        new TauTestMethod(),
        new ModifyMethod(),
        new Modify2Method(),
        new DeleteRecMethod(),
        new FromInternalRegMethod()
      };
    }
    public Keys[] GetActionKeys() 
    {
      // Keys are in the same order as GetActions, so index n of each array forms a pair; for
      // example Control+Shift+R at index 10 matches OpenSD, and Delete at 18 matches DelRec.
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
        Keys.R | Keys.Control | Keys.Shift,
        Keys.S | Keys.Control,
        Keys.F1,
        Keys.F2,
        Keys.F3,
        Keys.F1 | Keys.Control,
        Keys.F2 | Keys.Control,
        Keys.F5,
        Keys.Delete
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
        SaveFiltered,
        SetSrcData,
        SetFiltered,
        SetSubGirz,
        SetSrcNFiltered,
        SetSubNFiltered,
        Refresh,
        DelRec
      };
    }
    #endregion

    #region Обработчики меню
    private void MenuSaveRegClick(object sender, EventArgs e)
    {
      SaveFiltered();
    }
    private void SaveFiltered()
    {
      SaveFileDialog fd = new SaveFileDialog();
      fd.Filter = "Файлы Registration 3.0 |*.dat";
      fd.InitialDirectory = Application.StartupPath;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        // The filtered data is turned back into raw Registration form under the temporary key
        // "CO73.OutRawData", with the record count from CurIdx[1] passed as text; the save step
        // then writes that key to the chosen file.
        Processor.Process("CO73.TransformToRegData", new string[] { "CO73.Filtered", "CO73.OutRawData", CurIdx[1].ToString() }, null);
        Processor.Process("CO73.SaveRegFile", new string[] { fd.FileName, "CO73.OutRawData" }, null);
        // The temporary raw data is released only after saving, because the save step reads it.
        Data.FreeData("CO73.OutRawData");
      }
    }
    private void DelRec()
    {
      // The current index goes to the "DelRec" step as text. Prev then steps back one record, or
      // stays at 0, and F5 is sent through the key processor; this screen's table pairs F5 with
      // Refresh.
      Processor.Process("DelRec", new string[] { CurIdx[0].ToString() }, null);
      Prev();
      KeyProcessor.ProcessCmdKey(Keys.F5);
    }
    private void SetSrcNFiltered()
    {
      // All five switchers follow this pattern: when the set is already shown, they only refresh.
      // Otherwise they save CurIdx[0], change the data in the middle view and write the index
      // back, so the record position is kept. Then they record the new set and call Set to show
      // that index.
      if (curSet == DataSet.SrcFiltered) Refresh();
      else
      { int idx = CurIdx[0]; middle.SetData("CO73.Filtered", "CO73.RegistrationSrc"); CurIdx[0] = idx; curSet = DataSet.SrcFiltered;  Set(); }
    }
    private void SetSubNFiltered()
    {
      if (curSet == DataSet.FilteredSubGirz) Refresh();
      else
      { int idx = CurIdx[0]; middle.SetData("CO73.Filtered", "CO73.GirzSub"); CurIdx[0] = idx; curSet = DataSet.FilteredSubGirz; Set(); }
    }
    private void SetFiltered()
    {
      if (curSet == DataSet.Filtered) Refresh();
      else
      { int idx = CurIdx[0]; middle.SetData("CO73.Filtered"); CurIdx[0] = idx; curSet = DataSet.Filtered; Set(); }
    }
    private void SetSubGirz()
    {
      if (curSet == DataSet.SubGirz) Refresh();
      else
      { int idx = CurIdx[0]; middle.SetData("CO73.GirzSub"); CurIdx[0] = idx; curSet = DataSet.SubGirz; Set(); }
    }
    private void SetSrcData()
    {
      if (curSet == DataSet.Src) Refresh();
      else
      { int idx = CurIdx[0]; middle.SetData("CO73.RegistrationSrc"); CurIdx[0] = idx; curSet = DataSet.Src; Set(); }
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
      if (CurIdx[0] > 0)
        CurIdx[0]--;
      middle.Prev();
      Refresh();
    }
    public void Next()
    {
      // With no file loaded the count is 0, so the index never advances.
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
      right.Refresh();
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
        // The load step fills "CO73.Registration.Raw" and the transform reads it to build
        // "CO73.RegistrationSrc", so the order matters.
        Processor.Process("CO73.LoadRegFile", new string[] { fd.FileName, "CO73.Registration.Raw", null }, null);
        Processor.Process("CO73.TransformRegData", new string[] { null, "CO73.Registration.Raw", "CO73.RegistrationSrc" }, null);

        regName = fd.FileName;
        // The depth array's length becomes the record count; the index resets to 0 and the array
        // is published again before Set shows record 0.
        double[] meas = Data.GetData("CO73.RegistrationSrc.Depth") as double[];
        CurIdx[0] = 0; CurIdx[1] = meas.Length;
        Data.SetData("ViewModeCurIdx", CurIdx);
        this.Set();
      }
      // regName keeps the last opened file, so a cancelled dialog shows the earlier file in blue.
      if (regName != null) { status[0].Text = "Открыт " + regName; status[0].ForeColor = Color.Blue; }
      else { status[0].Text = "Не открыт файл *.dat"; status[0].ForeColor = Color.Red; }

      Refresh();
    }

    public void OpenSD()
    {
      status[0].Text = "Открытие файла *.bin"; status[0].ForeColor = Color.Black;
      OpenFileDialog fd = new OpenFileDialog();
      fd.Filter = "Файлы SD-карты|*.bin";
      fd.InitialDirectory = Application.StartupPath;
      if (fd.ShowDialog() == DialogResult.OK)
      {
        // Writes the same raw and source keys as OpenReg, so the last file opened, of either kind,
        // supplies the source data.
        Processor.Process("CO73.LoadBinFile", new string[] { fd.FileName, "CO73.Registration.Raw", null }, null);
        Processor.Process("CO73.TransformBinData", new string[] { null, "CO73.Registration.Raw", "CO73.RegistrationSrc" }, null);

        sdName = fd.FileName;
        double[] meas = Data.GetData("CO73.RegistrationSrc.Depth") as double[];
        CurIdx[0] = 0; CurIdx[1] = meas.Length;
        Data.SetData("ViewModeCurIdx", CurIdx);
        Set();
      }
      // Only sdName is checked, so cancelling before any *.bin was opened shows the red *.bin text
      // in the shared label, even if a *.dat file is loaded.
      if (sdName != null) { status[0].Text = "Открыт " + sdName; status[0].ForeColor = Color.Blue; }
      else { status[0].Text = "Не открыт файл *.bin"; status[0].ForeColor = Color.Red; }

      Refresh();
    }

    #endregion
    #region Dispose
    public void Dispose()
    {
      // Each panel is disposed only if it exists and is not already disposed, so calling Dispose
      // twice does no harm.
      if (bottom != null && !bottom.IsDisposed) bottom.Dispose();
      if (middle != null && !middle.IsDisposed) middle.Dispose();
      if (right != null && !right.IsDisposed) right.Dispose();
    }
    #endregion
  }
}
