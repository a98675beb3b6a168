using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.DirectoryServices;
using System.ComponentModel.Design;


namespace Brideno
{
  public class RenamableItemListEditorDlg : Form
  {
    // Private members

    internal static String s_ResourcePrefix = "";

    private bool m_AskIfChanged = true;
    private IItemsCollection m_Items;
    private bool m_Loaded = false;
    private bool m_Changed = false;
    private IContainer components;
    private DirectorySearcher directorySearcher1;
    protected PropertyGrid propertyGrid;
    protected Button Cancel_button;
    protected Button Ok_button;
    protected Brideno.Controls.ItemsListConrtol ItemsList;
    protected GroupBox Selected_groupBox;
    protected Button Options_button;

    // Constructors

    public RenamableItemListEditorDlg()
      : this(null)
    {
    }

    public RenamableItemListEditorDlg(IItemsCollection col)
    {
      this.InitializeComponent();

      this.DisableListControl();

      this.SetList(col);

      // OK is enabled only when a collection was supplied.
      if (col != null)
        this.Ok_button.Enabled = true;
    }

    // Procedures

    public void DisableListControl()
    {
      // The list control hides its own edit buttons and menu; entries stay selectable for the grid.
      ItemsList.DisableListControl();
    }

    public void SetList(IItemsCollection col)
    {
#if ORIGINAL_API // here and below: the older string-list collection (ItemCount, Values, Separator, PorogsGains, ListValueProperty) that no file holds
      this.ItemsList.Items = col;
      // The grid edits the whole collection through a wrapper, not the selected entry alone.
      this.propertyGrid.SelectedObject = new ListValueProperty(col, "values");
#else
      // The grid shows the entry selected in the list (ItemsList_SelectedItem).
      if (col != null)
        this.ItemsList.SetList(col);
#endif
      this.m_Items = col;
    }

    // Properties

    public IItemsCollection Items
    {
      get
      {
        return this.m_Items;
      }
      set
      {
        this.m_Items = value;

        // The setter routes through SetList, so the list control and the grid always show the same
        // collection.
        this.SetList(Items);
      }
    }

    public bool AskIfChanged
    {
      get
      {
        return this.m_AskIfChanged;
      }
      set
      {
        this.m_AskIfChanged = value;
      }
    }

    // Events

#if ORIGINAL_API
    private void AlterItem_Click(object sender, EventArgs e)
    {
      if (Items != null)
      {
        if (ItemsList.Items.ItemCount > 0)
        {
          if (Config.SelectedItemIndex <  ItemsList.Items.ItemCount)
          {
            String oldValue = ItemsList.Items.Values[Config.SelectedItemIndex];
            String result;
            // The input is trimmed, so an answer that differs only in surrounding spaces counts as
            // unchanged.
            result = Brideno.GUI.Singleton.InputBox(s_ResourcePrefix + "8", oldValue).Trim();

            if ((result != null) && (result != oldValue))
            {
              ItemsList.Items.Values[Config.SelectedItemIndex] = result;
              ItemsList.Refresh();
            }
            else
              ItemsList.Items.Values[Config.SelectedItemIndex] = oldValue;
          }
        }
      }
    }
#endif

    private void Options_button_Click(object sender, EventArgs e)
    {
      // The OK logic runs first, so porog and gain are refreshed before the options dialog opens.
#if ORIGINAL_API
      this.Ok_button_Click(null, null);
      GetExistingFilterData_Dialog cfgDlg = new GetExistingFilterData_Dialog();

      cfgDlg.ShowDialog();
#endif
    }

    private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
#if ORIGINAL_API
      if (Items == null)
      {
        return;
      }

      if (Items.ItemCount != 0)
      {

        int selectedIndex = this.ItemsList.SelectedIndex;


        // No selection or a selection past the last entry is ignored, so the values are only read
        // by a valid index.
        if (selectedIndex < 0 || selectedIndex > Items.ItemCount - 1)
          return;

        String item = Items.Values[selectedIndex];
        // Guarantees the entry holds the separator followed by at least one character before it is
        // parsed. With no separator, "A" becomes "A", the separator, then a space. With the
        // separator last, a space is appended.
        if (item.IndexOf(Items.Separator[0]) == -1)
          item = item + Items.Separator[0] + " ";
        else if (item.IndexOf(Items.Separator[0]) == item.Length - 1)
          item = item + " ";

        Items.Values[selectedIndex] = item;
        // The porog and gain parsed from the normalized entry are written back at the same index,
        // keeping the per-entry arrays aligned with Values.
        PorogsGains  ratio = new PorogsGains(item);

        var porog = ratio.CCM_Porog(); 
        var gain = ratio.CCM_Gain();

        ((PorogsGains)ItemsList.Items).Porog[selectedIndex] = porog;
        ((PorogsGains)ItemsList.Items).Gain[selectedIndex] = gain;

        propertyGrid.Refresh();
      }
      else
      {
        // With no entries, the grid is rebound to a fresh wrapper instead of reading by index.
        propertyGrid.SelectedObject = new ListValueProperty(Items, "values");
      }
#endif
    }

    private void Ok_button_Click(object sender, EventArgs e)
    {
#if ORIGINAL_API
      if (Items == null)
      {
        return;
      }

      if (Items.ItemCount == 0)
        return;

      // A single null entry is treated the same as an empty list.
      if (Items.ItemCount == 1 && Items.Values[0] == null)
        return;

      (m_Items as PorogsGains).RefreshPorogAndGainValues();
#endif
    }

    private void Cancel_button_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    private void RenamableItemListEditorDlg_FormClosing(object sender, FormClosingEventArgs e)
    {
      if ((m_Changed)&&(m_AskIfChanged))
      {
        
        DialogResult result = 
           MessageBox.Show(s_ResourcePrefix + "0", s_ResourcePrefix + "6",
           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

        // Cancel keeps the dialog open. Yes clears the changed flag. No closes the dialog and
        // leaves the flag set.
        if (result == DialogResult.Cancel)
          e.Cancel = true;
        else if (result == DialogResult.Yes)
          m_Changed = false;
      }
    }

    private void RenamableItemListEditorDlg_Load(object sender, EventArgs e)
    {
      m_Loaded = false;
    }

    private void ItemsList_AddItem(object sender, Brideno.Controls.AddItemEventArgs e)
    {
      // Adding an item marks the dialog as changed, which enables the prompt on closing.
      m_Changed = true;
    }

    private void ItemsList_ItemDoubleClicked(object sender, EventArgs e)
    {
      this.Ok_button_Click(null, null);
    }

    /// <summary>
    /// Selecting an item resets the changed flag, so only an add after the last selection triggers
    /// the prompt.
    /// </summary>
    private void ItemsList_SelectedItem(object sender, EventArgs e)
    {
      m_Changed = false;
      // The list control sends the selected entry (null when none) as sender.
      propertyGrid.SelectedObject = sender;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // components is created in InitializeComponent, which the constructor always calls.
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenamableItemListEditorDlg));
      this.directorySearcher1 = new System.DirectoryServices.DirectorySearcher();
      this.propertyGrid = new System.Windows.Forms.PropertyGrid();
      this.Cancel_button = new System.Windows.Forms.Button();
      this.Ok_button = new System.Windows.Forms.Button();
      this.ItemsList = new Brideno.Controls.ItemsListConrtol();
      this.Selected_groupBox = new System.Windows.Forms.GroupBox();
      this.Options_button = new System.Windows.Forms.Button();
      this.Selected_groupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // directorySearcher1
      // 
      this.directorySearcher1.ClientTimeout = System.TimeSpan.Parse("-00:00:01");
      this.directorySearcher1.ServerPageTimeLimit = System.TimeSpan.Parse("-00:00:01");
      this.directorySearcher1.ServerTimeLimit = System.TimeSpan.Parse("-00:00:01");
      // 
      // propertyGrid
      // 
      this.propertyGrid.CommandsVisibleIfAvailable = true;
      this.propertyGrid.LargeButtons = false;
      this.propertyGrid.Location = new System.Drawing.Point(8, 16);
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.PropertySort = PropertySort.Alphabetical;
      this.propertyGrid.Size = new System.Drawing.Size(370, 222);
      this.propertyGrid.TabIndex = 0;
      this.propertyGrid.Text = "propertyGrid1";
      this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
      this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
      this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
      // 
      // Cancel_button
      // 
      this.Cancel_button.Location = new System.Drawing.Point(316, 472);
      this.Cancel_button.Name = "Cancel_button";
      this.Cancel_button.Size = new System.Drawing.Size(64, 24);
      this.Cancel_button.TabIndex = 2;
      this.Cancel_button.Text = resources.GetString(s_ResourcePrefix + "2");
      this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
      // 
      // Ok_button
      // 
      this.Ok_button.Location = new System.Drawing.Point(236, 472);
      this.Ok_button.Name = "Ok_button";
      this.Ok_button.Size = new System.Drawing.Size(64, 24);
      this.Ok_button.TabIndex = 3;
      this.Ok_button.Text = resources.GetString(s_ResourcePrefix + "4");
      this.Ok_button.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Ok_button.Click += new System.EventHandler(this.Ok_button_Click);
      // 
      // ItemsList
      // 
      this.ItemsList.ForeColor = System.Drawing.SystemColors.ControlText;
      this.ItemsList.List = null;
      this.ItemsList.Location = new System.Drawing.Point(8, 256);
      this.ItemsList.Name = "ItemsList";
#if ORIGINAL_API // the older list control's value column and double-click event; the built ItemsListConrtol has neither
      this.ItemsList.ShowAlsoValue = false;
#endif
      this.ItemsList.Size = new System.Drawing.Size(380, 208);
      this.ItemsList.TabIndex = 1;
#if ORIGINAL_API
      this.ItemsList.ItemDoubleClicked += new System.EventHandler(this.ItemsList_ItemDoubleClicked);
#endif
      this.ItemsList.SelectedIndexChanged += new System.EventHandler<EventArgs>(this.ItemsList_SelectedItem);
      this.ItemsList.Added += new System.EventHandler<Brideno.Controls.AddItemEventArgs>(this.ItemsList_AddItem);
      // 
      // Selected_groupBox
      // 
      this.Selected_groupBox.Controls.Add(this.propertyGrid);
      this.Selected_groupBox.Location = new System.Drawing.Point(8, 8);
      this.Selected_groupBox.Name = "Selected_groupBox";
      this.Selected_groupBox.Size = new System.Drawing.Size(380, 240);
      this.Selected_groupBox.TabIndex = 8;
      this.Selected_groupBox.TabStop = false;
      this.Selected_groupBox.Text = resources.GetString(s_ResourcePrefix + "14");
      // 
      // Options_button
      // 
      this.Options_button.Location = new System.Drawing.Point(8, 472);
      this.Options_button.Name = "Options_button";
      this.Options_button.Size = new System.Drawing.Size(144, 24);
      this.Options_button.TabIndex = 10;
      this.Options_button.Text = resources.GetString(s_ResourcePrefix + "20");
      this.Options_button.Click += new System.EventHandler(this.Options_button_Click);
      // 
      // RenamableItemListEditorDlg
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(396, 504);
      this.Controls.Add(this.Options_button);
      this.Controls.Add(this.Selected_groupBox);
      this.Controls.Add(this.ItemsList);
      this.Controls.Add(this.Cancel_button);
      this.Controls.Add(this.Ok_button);
      this.Name = "RenamableItemListEditorDlg";
      this.Text = resources.GetString(s_ResourcePrefix + "31");
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RenamableItemListEditorDlg_FormClosing);
      this.Load += new System.EventHandler(this.RenamableItemListEditorDlg_Load);
      this.Selected_groupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }


#if REPEATS // StringArrayConverter, PorogsGainsArrayConvertor: repeats; built from 002_Brideno/src/ReleTypeConverter.cs, PorogsGainsArrayConvertor.cs
  public class StringArrayConverter : ArrayConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context,
                                       System.Globalization.CultureInfo culture,
                                       object value,
                                       Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        if (value != null)
        {
          string[] valueStrings = value as string[];

          if (valueStrings != null)
          {
            // The array is shown as one string with its elements joined by this separator. A null
            // array or other types fall through to the base conversion.
            string toReturn = String.Join(RenamableItemListEditorDlg.s_ResourcePrefix + "37", valueStrings);

            return toReturn ;
          }
        }
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }

  public class PorogsGainsArrayConvertor:ArrayConverter
  {
    public PorogsGainsArrayConvertor()
    {

    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
                                                              Object value,
                                                              Attribute[] attributes)
    {
      PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
      PorogsGains pg = (PorogsGains) value;

      // With no object or zero columns, the base descriptors are returned as they are, and the
      // modulo below never sees a zero divisor.
      if (pg == null || pg.ColumnaCount == 0)
      {
        return pdc;
      }

      for (int i = 0; i < pdc.Count; ++i)
      {
        String cat = pdc[i].Category;
        // Descriptors in this category keep their base attributes unchanged.
        if (cat.Equals(RenamableItemListEditorDlg.s_ResourcePrefix + "47"))
          continue;

        // Descriptors repeat in groups of ColumnaCount, so the remainder picks the column. With
        // ColumnaCount 6, descriptor 7 is column 1 (gain).
        int column = i % pg.ColumnaCount;

        // Only columns 0, 1 and 5 fill the first three slots. The other slots, and the first three
        // for any other column, stay null. The last slot always carries the attribute below.
        Attribute[] attrs = new Attribute[10];
        if (column == 0)
        {
          attrs[0] = new CategoryAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "52");
          attrs[1] = new DescriptionAttribute(GetPorogDescription(0));
          attrs[2] = new DisplayNameAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "58");
        }
        else if (column == 1)
        {
          attrs[0] = new CategoryAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "62");
          attrs[1] = new DescriptionAttribute(GetGainDescription(1));
          attrs[2] = new DisplayNameAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "68");
        }
        else if (column == 5)
        {
          attrs[0] = new CategoryAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "72");
          attrs[1] = new DescriptionAttribute(GetPorogDescription(2));
          attrs[2] = new DisplayNameAttribute(RenamableItemListEditorDlg.s_ResourcePrefix + "78");
        }

        attrs[attrs.Length - 1] = new ParenthesizePropertyNameAttribute(false);
        PropertyDescriptor pd = pdc[i];
        // Remove and insert at the same index, so the collection keeps its order and later indices
        // are unaffected.
        pdc.RemoveAt(i);
        pdc.Insert(i, new DynamicPorogstTypeDescriptor(pd, attrs));

      }
      return pdc;
    }

    private string GetPorogDescription(int i)
    {
      // The text is split on ';', and each piece is appended after the separator string.
      string[] strs =
                 (RenamableItemListEditorDlg.s_ResourcePrefix + i).Split(';');

      string result = RenamableItemListEditorDlg.s_ResourcePrefix + "79";
      foreach (string s in strs)
      {
        result = String.Concat(result, RenamableItemListEditorDlg.s_ResourcePrefix + "91", s);

      }

      return result;
    }

    private string GetGainDescription( int i)
    {
      string[] strs =
                 (RenamableItemListEditorDlg.s_ResourcePrefix + i).Split(';');

      string result = RenamableItemListEditorDlg.s_ResourcePrefix + "99";
      foreach (string s in strs)
      {
        result = String.Concat(result, RenamableItemListEditorDlg.s_ResourcePrefix + "111", s);

      }

      return result;
    }




    public override object ConvertTo(ITypeDescriptorContext context,
                                    System.Globalization.CultureInfo culture,
                                    object value,
                                    Type destinationType)
    {
      if (value is PorogsGains && destinationType == typeof(string))
      {
        // Every PorogsGains shows the same fixed caption in the grid, whatever it holds.
        string result = RenamableItemListEditorDlg.s_ResourcePrefix + "137";

        return result;

      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
#endif
}
