/*
 * Shows one WellInfo in a tabbed control and writes user edits back to it. Assigning
 * SelectedWellInfo fills the main grid with the object, the additional grid with a ReferInfoShell
 * around its ReferInfo, the LAS grid with its LASParams and the hosted WPF view, then rebuilds the
 * GIS goal radio buttons. Picking a goal stores its name on the well, rebuilds the type buttons
 * for that goal and, when Reg3Config.Instance.FillReferDataFromGloal is set, rebuilds the refer
 * list. The selected tab index is kept in UserSettings under a key built from ToString().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Editors = Brideno.Registration.Refer;
using Brideno.Registration;

namespace Brideno.Controls.Registration
{
  public class WellInfoControl : UserControl
  {
   #region SelectedWellInfo - выбранная информация о скважине

    /// <summary>
    /// Выбранная информация о скважине
    /// </summary>
    public WellInfo SelectedWellInfo
    {
      get
      {
        return _SelectedWellInfo;
      }
      set
      {
        _SelectedWellInfo = value;
        // Assigning null stores null but leaves every grid showing the previous object.
        if (value != null)
        {
          Main_propertyGrid.SelectedObject = value;
          SetAdditPropertyGridObject(value.ReferInfo);
          LAS_propertyGrid.SelectedObject = value.LASParams;
          // SetGisGoals reads SelectedWellInfo to pre-check a button, so the field must be
          // assigned first.
          SetGisGoals();

          ReferInfoWpf.SetData(SelectedWellInfo);
        }
      }
    }



    private void SetAdditPropertyGridObject(ReferInfo ri)
    {
      ReferInfoShell rs = new ReferInfoShell(ri);
      // The editor override is registered before SelectedObject is set, so it is in place when the
      // grid reads the properties.
      PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ReferInfo), "Заданный ток", typeof(Editors.ReferDataTypeEditor));
      Addit_propertyGrid.SelectedObject = rs;
      // Walks up from the selected item to the root so that every top-level item can be expanded.
      GridItem root = Addit_propertyGrid.SelectedGridItem;
      while (root != null && root.Parent != null)
        root = root.Parent;
      if (root != null)
        foreach (GridItem gi in root.GridItems)
          gi.Expanded = true;            
    }

    #endregion

    WellInfo _SelectedWellInfo;

    Brideno.WinForms.Controls.ReferInfoControlWpf ReferInfoWpf = new ReferInfoControlWpf() ;

    #region Construction & Destruction

    /// <summary>
    /// Класс представляет собой контрол, позволяющий выводить и редактировать 
    /// информацию о скважине, такую как имя, описание, координаты, и т.п.
    /// </summary>
    public WellInfoControl()
    {
      InitializeComponent();
      // A missing setting comes back as null, so HasValue is false and the designer's index 0
      // stays.
      int? index = (int?)UserSettings.Get(ToString() + "_TabIndex");
      if (index.HasValue)
        tabControl.SelectedIndex = index.Value;
      // This tab is always removed, so Addit_propertyGrid is still filled but not shown; the refer
      // data is shown through the WPF page instead.
      tabControl.TabPages.Remove(Refers_tabPage);

      if (LocalizationMode.AZ)
      {
        tabControl.TabPages.Remove(GIS_tabPage);
        tabControl.TabPages.Remove(LAS_tabPage);
      }
      // The WPF control is created with the field, and this is where it is attached to the host.
      elementHost1.Child = ReferInfoWpf;
      

    }

    #endregion

    #region GIS

    private void SetGisGoals()
    {
      GisType_groupBox.Controls.Clear();
      GisGoals_groupBox.Controls.Clear();
      GisGoals_groupBox.AutoSize = true;
      // Buttons are stacked from y = 20, each placed 3 px below the bottom of the previous one.
      int top = 20;
      foreach (OneGisGoal goal in GisGoals.CurrentGisGoals.Collection)
      {
        RadioButton rb = new RadioButton();
        rb.Text = goal.Name;
        rb.Left = 20;
        rb.Top = top;
        rb.AutoSize = true;
        // The handler is attached before Checked is set, so pre-checking the well's goal also runs
        // OnGisGoalChanged and builds its type buttons.
        rb.CheckedChanged += OnGisGoalChanged;
        if (SelectedWellInfo != null)
          if (goal.Name == SelectedWellInfo.GisGoal)
            rb.Checked = true;
        // rb.Bottom already reflects AutoSize, so the next button clears this one.
        top = rb.Bottom + 3;
        GisGoals_groupBox.Controls.Add(rb);
      }
    }

    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      UserSettings.Set(ToString() + "_TabIndex", tabControl.SelectedIndex);
    }

    private void GisGoalsParams_button_Click(object sender, EventArgs e)
    {
      // The dialog edits a clone, so Cancel leaves CurrentGisGoals as it was; OK replaces it and
      // rebuilds the buttons.
      RenamableItemListEditorDlg dlg = new RenamableItemListEditorDlg(GisGoals.CurrentGisGoals.CloneXml() as GisGoals);
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        GisGoals.CurrentGisGoals = dlg.Items as GisGoals;
        SetGisGoals();
      }

    }
    //Выбокр типа метода ГИС
    private void OnGisGoalTypeChanged(object sender, EventArgs e)
    {
      if (sender is RadioButton)
      {
        RadioButton rb = sender as RadioButton;
        if (SelectedWellInfo != null)
          SelectedWellInfo.GisGoalType = rb.Text;
      }
    }
    //Выбор цели ГИС
    private void OnGisGoalChanged(object sender, EventArgs e)
    {
      // rb.Checked is not tested, so this runs for the button being unchecked as well as for the
      // one being checked.
      int top = 20;
      GisType_groupBox.Controls.Clear();
      if (sender is RadioButton)
      {
        RadioButton rb = sender as RadioButton;
        if (SelectedWellInfo != null)
          SelectedWellInfo.GisGoal = rb.Text;
        foreach (OneGisGoal goal in GisGoals.CurrentGisGoals.Collection)
        {
          if (goal.Name == rb.Text)
          {
            foreach (string t in goal.Types)
            {
              RadioButton rbpr = new RadioButton();
              rbpr.Text = t;
              if (SelectedWellInfo != null)
                if (t == SelectedWellInfo.GisGoalType)
                  rbpr.Checked = true;
              rbpr.Left = 20;
              rbpr.Top = top;
              rbpr.AutoSize = true;
              rbpr.CheckedChanged += OnGisGoalTypeChanged;

              top = rbpr.Bottom + 3;
              GisType_groupBox.Controls.Add(rbpr);
            }
            if (Reg3Config.Instance.FillReferDataFromGloal && SelectedWellInfo != null)
            {
              var ri = SelectedWellInfo.ReferInfo;
              // Keeps the existing entries the goal contains, then adds the entries from ReferPath
              // the goal contains that are not yet present (names compared case-insensitively)
              // with an empty value; with data A,B, goal A,C and entries A,C,D the result is A, C.
              var goalRefers = ri.Data.Where((d) => goal.ContainsRefer(d.Name)).ToList();
              var addRefers = ReferEntry.GetEntries(RegPaths.ReferPath).Values.Where(r => goalRefers.Count((rr) => rr.Name.ToLower() == r.Name.ToLower()) == 0)
                .Where((r) => goal.ContainsRefer(r.Name)).ToList();
              ri.Data = goalRefers;
              ri.Data.AddRange(addRefers.Select((en) => new ReferInfoData(en.Name, "")));
              // Reloads the additional grid so it shows the rebuilt list.
              SetAdditPropertyGridObject(ri);
            }
          }
        }
      }
    }

    #endregion

    #region ReferInfo

    private void Addit_propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
      // The grid edits the shell, so its Info is copied back onto the well.
      if (Addit_propertyGrid.SelectedObject is ReferInfoShell)
        SelectedWellInfo.ReferInfo = (Addit_propertyGrid.SelectedObject as ReferInfoShell).Info;
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Brideno.Controls.Registration.WellInfoControl));
      this.tabControl = new System.Windows.Forms.TabControl();
      this.Main_tabPage = new System.Windows.Forms.TabPage();
      this.Main_propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.Refers_tabPage = new System.Windows.Forms.TabPage();
      this.Addit_propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.Refers_tabPage2 = new System.Windows.Forms.TabPage();
      this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
      this.GIS_tabPage = new System.Windows.Forms.TabPage();
      this.GisType_groupBox = new System.Windows.Forms.GroupBox();
      this.GisGoals_groupBox = new System.Windows.Forms.GroupBox();
      this.GisGoalsParams_button = new System.Windows.Forms.Button();
      this.LAS_tabPage = new System.Windows.Forms.TabPage();
      this.LAS_propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.tabControl.SuspendLayout();
      this.Main_tabPage.SuspendLayout();
      this.Refers_tabPage.SuspendLayout();
      this.Refers_tabPage2.SuspendLayout();
      this.GIS_tabPage.SuspendLayout();
      this.LAS_tabPage.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl
      // 
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Controls.Add(this.Main_tabPage);
      this.tabControl.Controls.Add(this.Refers_tabPage);
      this.tabControl.Controls.Add(this.Refers_tabPage2);
      this.tabControl.Controls.Add(this.GIS_tabPage);
      this.tabControl.Controls.Add(this.LAS_tabPage);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
      // 
      // Main_tabPage
      // 
      resources.ApplyResources(this.Main_tabPage, "Main_tabPage");
      this.Main_tabPage.Controls.Add(this.Main_propertyGrid);
      this.Main_tabPage.ForeColor = System.Drawing.SystemColors.ControlText;
      this.Main_tabPage.Name = "Main_tabPage";
      this.Main_tabPage.UseVisualStyleBackColor = true;
      // 
      // Main_propertyGrid
      // 
      resources.ApplyResources(this.Main_propertyGrid, "Main_propertyGrid");
      this.Main_propertyGrid.Name = "Main_propertyGrid";
      this.Main_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
      this.Main_propertyGrid.ToolbarVisible = false;
      // 
      // Refers_tabPage
      // 
      resources.ApplyResources(this.Refers_tabPage, "Refers_tabPage");
      this.Refers_tabPage.Controls.Add(this.Addit_propertyGrid);
      this.Refers_tabPage.Name = "Refers_tabPage";
      this.Refers_tabPage.UseVisualStyleBackColor = true;
      // 
      // Addit_propertyGrid
      // 
      resources.ApplyResources(this.Addit_propertyGrid, "Addit_propertyGrid");
      this.Addit_propertyGrid.Name = "Addit_propertyGrid";
      this.Addit_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
      this.Addit_propertyGrid.ToolbarVisible = false;
      this.Addit_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.Addit_propertyGrid_PropertyValueChanged);
      // 
      // Refers_tabPage2
      // 
      resources.ApplyResources(this.Refers_tabPage2, "Refers_tabPage2");
      this.Refers_tabPage2.Controls.Add(this.elementHost1);
      this.Refers_tabPage2.Name = "Refers_tabPage2";
      this.Refers_tabPage2.UseVisualStyleBackColor = true;
      // 
      // elementHost1
      // 
      resources.ApplyResources(this.elementHost1, "elementHost1");
      this.elementHost1.Name = "elementHost1";
      this.elementHost1.Child = null;
      // 
      // GIS_tabPage
      // 
      resources.ApplyResources(this.GIS_tabPage, "GIS_tabPage");
      this.GIS_tabPage.Controls.Add(this.GisType_groupBox);
      this.GIS_tabPage.Controls.Add(this.GisGoals_groupBox);
      this.GIS_tabPage.Controls.Add(this.GisGoalsParams_button);
      this.GIS_tabPage.Name = "GIS_tabPage";
      this.GIS_tabPage.UseVisualStyleBackColor = true;
      // 
      // GisType_groupBox
      // 
      resources.ApplyResources(this.GisType_groupBox, "GisType_groupBox");
      this.GisType_groupBox.Name = "GisType_groupBox";
      this.GisType_groupBox.TabStop = false;
      // 
      // GisGoals_groupBox
      // 
      resources.ApplyResources(this.GisGoals_groupBox, "GisGoals_groupBox");
      this.GisGoals_groupBox.Name = "GisGoals_groupBox";
      this.GisGoals_groupBox.TabStop = false;
      // 
      // GisGoalsParams_button
      // 
      resources.ApplyResources(this.GisGoalsParams_button, "GisGoalsParams_button");
      this.GisGoalsParams_button.Name = "GisGoalsParams_button";
      this.GisGoalsParams_button.UseVisualStyleBackColor = true;
      this.GisGoalsParams_button.Click += new System.EventHandler(this.GisGoalsParams_button_Click);
      // 
      // LAS_tabPage
      // 
      resources.ApplyResources(this.LAS_tabPage, "LAS_tabPage");
      this.LAS_tabPage.Controls.Add(this.LAS_propertyGrid);
      this.LAS_tabPage.Name = "LAS_tabPage";
      this.LAS_tabPage.UseVisualStyleBackColor = true;
      // 
      // LAS_propertyGrid
      // 
      resources.ApplyResources(this.LAS_propertyGrid, "LAS_propertyGrid");
      this.LAS_propertyGrid.Name = "LAS_propertyGrid";
      this.LAS_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
      this.LAS_propertyGrid.ToolbarVisible = false;
      // 
      // WellInfoControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabControl);
      this.Name = "WellInfoControl";
      this.tabControl.ResumeLayout(false);
      this.Main_tabPage.ResumeLayout(false);
      this.Refers_tabPage.ResumeLayout(false);
      this.Refers_tabPage2.ResumeLayout(false);
      this.GIS_tabPage.ResumeLayout(false);
      this.GIS_tabPage.PerformLayout();
      this.LAS_tabPage.ResumeLayout(false);
      this.ResumeLayout(false);

    }



    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TabControl tabControl;
    private System.Windows.Forms.TabPage Main_tabPage;
    private System.Windows.Forms.PropertyGrid Main_propertyGrid;
    private TabPage Refers_tabPage;
    private PropertyGrid Addit_propertyGrid;
    private TabPage GIS_tabPage;
    private GroupBox GisType_groupBox;
    private GroupBox GisGoals_groupBox;
    private Button GisGoalsParams_button;
    private TabPage LAS_tabPage;
    private PropertyGrid LAS_propertyGrid;
    private TabPage Refers_tabPage2;
    private System.Windows.Forms.Integration.ElementHost elementHost1;
  }
}
