/*
 * A user control that shows the items of an IItemsCollection in a list box and lets the user add,
 * delete, clear, copy, paste and move them up or down, from the button row or the context menu.
 * SetList must be called before any button is used, because the handlers call methods on List
 * without checking for null. Each edit changes both the list returned by List.GetList() and the
 * list box items, keeping the two in the same order, because indices are shared between them. The
 * clear, delete, add, paste and move paths then call SomePropertyChanged and raise the matching
 * event. EnableButtons recomputes which commands are available on every selection change and mouse
 * press.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Dialogs;
using Brideno.Standard;


namespace Brideno.Controls
{
    public partial class ItemsListConrtol : UserControl
    {
        /// <summary>
        /// Raised by Add before any default item is made. A handler may set Cancel to stop the add,
        /// or set NewItem to supply the object to add.
        /// </summary>
        public event EventHandler<TryGetNewItemEventArgs> TryGetNewItem;
        /// <summary>
        /// Backing collection. The list box holds the same objects in the same order, which
        /// ReplaceItem and MoveSelectedItem rely on.
        /// </summary>
        IItemsCollection _List;

        /// <summary>
        /// Starts as true, which matches the MultiExtended mode set in the designer.
        /// </summary>
        bool _MultySelect = true;

        public ItemsListConrtol()
        {
            InitializeComponent();
            Items_listBox.SelectionMode = MultySelect ? SelectionMode.MultiExtended : SelectionMode.One;
        }

        void SetToolTip(Button btn, string text)
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(btn, Text);
        }

        public bool MultySelect
        {
            get
            {
                return _MultySelect;
            }
            set
            {
                _MultySelect = value;
                if (this.Items_listBox != null)
                {
                    Items_listBox.SelectionMode = MultySelect ? SelectionMode.MultiExtended : SelectionMode.One;
                }
            }
        }

        /// <summary>
        /// Replaces the collection and rebuilds the list box from list.GetList(), dropping the
        /// previous rows. A null list throws. Subscribers to SelectedIndexChanged are then told
        /// about the current selection, which the Items.Clear call reset.
        /// </summary>
        public void SetList(IItemsCollection list)
        {
            _List = list;
            Items_listBox.Items.Clear();
            System.Collections.IList alist = list.GetList();
            foreach (object o in alist)
            {
                Items_listBox.Items.Add(o);
            }
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(Items_listBox.SelectedItem, new EventArgs());
            }
        }

        public IItemsCollection List
        {
            get { return _List; }
            set { _List = value; }
        }

        /// <summary>
        /// NewItem may return a NewItemUICommand, which NewItemUICommandUtil turns into the real
        /// object. Any other value, including null, is returned as is.
        /// </summary>
        object MakeNewItem(IItemsCollection list)
        {
            object newObject = list.NewItem();
            if (newObject is NewItemUICommand)
            {
                return NewItemUICommandUtil.MakeNewItem((NewItemUICommand)newObject);
            }
            return newObject;
        }

        private void Add_button_Click(object sender, EventArgs e)
        {
            TryGetNewItemEventArgs ee = new TryGetNewItemEventArgs();
            if (this.TryGetNewItem != null)
            {
                this.TryGetNewItem(this, ee);
            }
            if (ee.Cancel)
            {
                return;
            }

            // A supplied item is used only if the collection accepts its type. For example, if a
            // handler supplies an item of an unsupported type, the default from MakeNewItem is
            // added instead.
            object newObject = ee.NewItem != null && List.DataTypeSupported(ee.NewItem.GetType()) ? ee.NewItem : MakeNewItem(List);
            if (newObject == null)
            {
                return;
            }
            List.GetList().Add(newObject);
            Items_listBox.Items.Add(newObject);
            // Clearing the selection first leaves the new item as the only selected row when the
            // list box is in multi-select mode.
            Items_listBox.SelectedItem = null;
            Items_listBox.SelectedItem = newObject;
            if (Added != null)
            {
                Added(newObject, new AddItemEventArgs()); ;
            }
            List.SomePropertyChanged();
        }

        /// <summary>
        /// The index must be valid in both the list box and the backing list. Selection is restored
        /// only when the replaced row was the list box's SelectedIndex. No change notification or
        /// event is raised.
        /// </summary>
        public void ReplaceItem(int index, Object item)
        {
            bool selected = index == Items_listBox.SelectedIndex;
            Items_listBox.Items.RemoveAt(index);
            Items_listBox.Items.Insert(index, item);
            List.GetList().RemoveAt(index);
            List.GetList().Insert(index, item);

            if (selected)
                Items_listBox.SelectedIndex = index;
        }

        private void Items_listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
            // Moving works on exactly one item, so Up and Down are enabled only for a single
            // selection.
            bool single = Items_listBox.SelectedItems.Count == 1;
            Up_button.Enabled = Down_button.Enabled = single;
            object item = Items_listBox.SelectedItem;
            if (item != null)
            {
                Delete_button.Enabled = true;
            }
            else
            {
                Delete_button.Enabled = true;
            }
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(item, new EventArgs());
            }
        }

        private void Clear_button_Click(object sender, EventArgs e)
        {
            // Asks for confirmation, using the parent control's text as the caption, so the
            // control must have a parent.
            if (System.Windows.Forms.MessageBox.Show("Remeve all?".Loc("Удалить все?"), Parent.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            Items_listBox.Items.Clear();
            this.List.GetList().Clear();
            if (this.Cleared != null)
            {
                this.Cleared(this, new EventArgs());
            }
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(Items_listBox.SelectedItem, new EventArgs());
            }
            this.List.SomePropertyChanged();
            // Rebuilds the rows from the backing list so the two stay in step.
            UpdateList();
        }

        public event EventHandler<EventArgs> Cleared;
        public event EventHandler<AddItemEventArgs> Added;
        public event EventHandler<EventArgs> Deleted;
        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>
        /// Builds the confirmation text from the number of selected rows, or from the item's string
        /// form when only one row is selected.
        /// </summary>
        private void Delete_button_Click(object sender, EventArgs e)
        {
            if (Items_listBox.SelectedItems.Count > 0)
            {
                string items = "";
                if (Items_listBox.SelectedItems.Count > 1)
                {
                    items = "Remove elements".Loc("Удалить элементы") + " (" + Items_listBox.SelectedItems.Count + ") ?";
                }
                else
                {
                    items = "Remove".Loc("Удалить") + " " + Items_listBox.SelectedItems[0] + "?";
                }

                if (System.Windows.Forms.MessageBox.Show(items, Parent.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
                // The selection is copied into an array first, because removing rows from the list
                // box changes SelectedItems while the loop runs.
                object[] items_ = new object[Items_listBox.SelectedItems.Count];
                Items_listBox.SelectedItems.CopyTo(items_, 0);
                foreach (object o in items_)
                {
                    List.GetList().Remove(o);
                    Items_listBox.Items.Remove(o);
                    if (Deleted != null)
                    {
                        // Deleted is raised once per removed item, and the item itself is passed
                        // as the sender.
                        Deleted(o, new EventArgs());
                    }
                }
                this.List.SomePropertyChanged();
                UpdateList();
            }
        }

        /// <summary>
        /// Rebuilds the list box from List through SetList, then selects the previously selected
        /// item again if there was one.
        /// </summary>
        void UpdateList()
        {
            object item = Items_listBox.SelectedItem;
            SetList(this.List);
            if (item != null)
            {
                Items_listBox.SelectedItem = item;
            }
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// The target index is computed in the backing list and reused for the list box. For
        /// example, with 3 items and index 2 selected, inc = +1 gives 3, which is past Count - 1,
        /// so nothing moves. With inc = -1, the item is reinserted at index 1.
        /// </summary>
        void MoveSelectedItem(int inc)
        {
            if (Items_listBox.SelectedItems.Count != 1)
                return;
            object item = Items_listBox.SelectedItems[0];
            int index = List.GetList().IndexOf(item);
            if (index < 0)
                return;
            index += inc;
            if (index < 0 || index > List.GetList().Count - 1)
                return;
            List.GetList().Remove(item);
            List.GetList().Insert(index, item);

            Items_listBox.Items.Remove(item);
            Items_listBox.Items.Insert(index, item);
            this.List.SomePropertyChanged();
            // The rebuild clears the selection, so the moved item is selected again afterwards.
            UpdateList();
            Items_listBox.SelectedItem = item;

        }

        private void Up_toolStripButton_Click(object sender, EventArgs e)
        {
            MoveSelectedItem(-1);
        }

        private void Down_toolStripButton_Click(object sender, EventArgs e)
        {
            MoveSelectedItem(+1);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            object[] items = new object[Items_listBox.SelectedItems.Count];
            Items_listBox.SelectedItems.CopyTo(items, 0);
            // Hands the selected objects to MyClipBoard in the order they appear in the selection.
            MyClipBoard.SetObjects(items);
        }

        /// <summary>
        /// Each pasted object whose type the collection supports is appended. If its ToString
        /// matches an existing item and it implements IHasName, "_copy" is added to its name: for
        /// example, Name "Pump" becomes "Pump_copy". Added is raised with Pasted set to true.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                object[] items = MyClipBoard.GetObjects();
                if (items == null || items.Length == 0)
                    return;

                this.SuspendLayout();
                for (int i = 0; i < items.Length; i++)
                {
                    object o = items[i];
                    if (o != null && List.DataTypeSupported(o.GetType()))
                    {
                        bool contains = false;
                        foreach (object o1 in List.GetList())
                        {
                            if (o1.ToString() == o.ToString())
                            {
                                contains = true;
                            }
                        }
                        if (contains && o is IHasName)
                        {
                            (o as IHasName).Name = (o as IHasName).Name + "_copy";
                        }
                        List.GetList().Add(o);
                        Items_listBox.Items.Add(o);

                        if (Added != null)
                        {
                            Added(o, new AddItemEventArgs() { Pasted = true });
                        }
                        this.List.SomePropertyChanged();
                    }
                }
                Items_listBox.SelectedItem = null;
                this.Items_listBox.SelectedItems.Clear();
            }
            finally
            {
                // Runs on the early return for an empty clipboard as well, so the wait cursor is
                // always reset.
                this.ResumeLayout();
                this.Cursor = Cursors.Arrow;
            }
        }

        private void ItemsListConrtol_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the Copy button in step with the menu item, including when EnableButtons changes
        /// the menu item.
        /// </summary>
        private void copyToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
        {
            Copy_button.Enabled = copyToolStripMenuItem.Enabled;
        }

        private void pasteToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
        {
            Paste_button.Enabled = pasteToolStripMenuItem.Enabled;
        }

        void EnableButtons()
        {
            // Paste is enabled when the clipboard holds data suitable for this collection. Copy
            // and Remove are enabled when anything is selected, and Clear is enabled when the
            // backing list is non-empty.
            Paste_button.Enabled = this.pasteToolStripMenuItem.Enabled = MyClipBoard.CheckDataSupportedForList(this.List);
            Copy_button.Enabled = removeToolStripMenuItem.Enabled = this.copyToolStripMenuItem.Enabled = Items_listBox.SelectedItems.Count > 0;
            this.clearToolStripMenuItem.Enabled = List.GetList().Count > 0;
            // Copy is then narrowed by whether the collection supports the type of the list's
            // first item, not the selected one. For example, with 2 items and a selection, item
            // 0's type decides.
            if(Items_listBox.SelectedItems.Count > 0 && List.GetList().Count > 0)
            {
                object item = List.GetList()[0];
                Copy_button.Enabled = this.copyToolStripMenuItem.Enabled = this.List.DataTypeSupported(item.GetType());
            }
        }

        /// <summary>
        /// Hides the button row and detaches the context menu, so the list can no longer be edited
        /// from the UI.
        /// </summary>
        public void DisableListControl()
        {
            this.flowLayoutPanel1.Visible = false;
            this.Items_listBox.ContextMenuStrip = null;
        }

        /// <summary>
        /// Refreshing on mouse down updates the menu items, including the clipboard check for
        /// Paste, before the context menu opens on a right click.
        /// </summary>
        private void Items_listBox_MouseDown(object sender, MouseEventArgs e)
        {
            EnableButtons();
        }
    }
}
