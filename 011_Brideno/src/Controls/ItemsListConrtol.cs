using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using System.Windows.Forms;

namespace Brideno.Controls
{
    public class ItemsListConrtol : UserControl
    {
        bool _ListDisabled;
        System.ComponentModel.IContainer components;
        public ListBox Items_listBox;
        ContextMenuStrip itemsContextMenu;
        ToolStripMenuItem processMenuItem;
        ToolStripMenuItem undoneMenuItem;
        ToolStripMenuItem passedMenuItem;
        ToolStripSeparator menuSeparator;
        ToolStripMenuItem blockedMenuItem;
        ToolStripMenuItem delayedMenuItem;
        ToolStrip itemsToolStrip;
        ToolStripButton addToolStripButton;
        ToolStripButton delToolStripButton;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton undoneToolStripButton;
        ToolStripButton passedToolStripButton;
        ToolStripSeparator toolStripSeparator2;
        ToolStripButton delayedToolStripButton;
        ToolStripButton blockedToolStripButton;

        public ItemsListConrtol()
        {
        }

        /// <summary>
        /// Событие срабатывает, когда собирается создан новый объект.
        /// </summary>
        public event EventHandler<TryGetNewItemEventArgs> TryGetNewItem;

        /// <summary>
        /// Включает\Выключает поддержку мультиселекта.
        /// </summary>
        public bool MultySelect
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Устанавливает начальный список объектов.
        /// </summary>
        public void SetList(IItemsCollection list)
        {
        }

        /// <summary>
        /// Backing field for List. Reading List returns this field as it stands, so it is null
        /// until something assigns it.
        /// </summary>
        IItemsCollection _List;
        /// <summary>
        /// Возвращает\Устанавливает список объектов.
        /// </summary>
        public IItemsCollection List
        {
            get { return _List; }
            set
            {
            }
        }

        /// <summary>
        /// ОБработчик события ListChanged коллекции.
        /// </summary>
        void _List_ListChanged(object a, EventArgs b)
        {
         
        }
         
        /// <summary>
        /// Определяет элемент по указанному индексу.
        /// </summary>
        /// <param name="index">Индекс элемента.</param>
        /// <param name="item">Новый элемент.</param>
        public void ReplaceItem(int index, object item)
        {
        }

        /// <summary>
        /// Обработчик события очистки списка.
        /// </summary>
        void _List_Cleared(object a, EventArgs b)
        {
           
        }

        /// <summary>
        /// Обработчик события добавления нового объекта в список.
        /// </summary>
        void _List_Added(object a, EventArgs b)
        {
           
        }

        /// <summary>
        /// Возникает, когда список полностью очищается.
        /// </summary>
        public event EventHandler<EventArgs> Cleared;

        /// <summary>
        /// Возникает, когда в список добавляется элемент.
        /// </summary>
        public event EventHandler<AddItemEventArgs> Added;

        /// <summary>
        /// Возникает, когда список изменяется в результате удаления элемента.
        /// </summary>
        public event EventHandler<EventArgs> Deleted;

        /// <summary>
        /// Возникает при выборе элемента.
        /// </summary>
        public event EventHandler<EventArgs> SelectedIndexChanged;
        void Items_listBox_SelectedIndexChanged(object a, EventArgs b)
        {
           
        }

        void DeselectAll()
        {
        }

        void itemsContextMenu_Opening(object a, CancelEventArgs b)
        {
        }

        void SetItemsState(int state)
        {
        }

        void delToolStripButton_Click(object a, EventArgs b)
        {
        }

        void processMenuItem_Click(object a, EventArgs b)
        {
        }

        void undoneMenuItem_Click(object a, EventArgs b)
        {
        }

        void passedMenuItem_Click(object a, EventArgs b)
        {
        }

        void blockedMenuItem_Click(object a, EventArgs b)
        {
        }

        void delayedMenuItem_Click(object a, EventArgs b)
        {
        }

        void addToolStripButton_Click(object a, EventArgs b)
        {
        }

        void UpdateToolStrip()
        {
        }

        public void DisableListControl()
        {

        }

        /// <summary>
        /// Обработчик события нажатия мышью на списке компонентов.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Items_listBox_MouseDown(object sender, MouseEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
        }

        /// <summary>
        /// Event data for TryGetNewItem. A handler supplies the item to create by setting NewItem.
        /// </summary>
        public class TryGetNewItemEventArgs : EventArgs
        {
            /// <summary>
            /// A reference field starts as null, so NewItem stays null unless a handler assigns it.
            /// </summary>
            object _NewItem;

            public object NewItem
            {
                get { return _NewItem; }
                set { _NewItem = value; }
            }

            /// <summary>
            /// No item is set here. The value comes only through the NewItem setter.
            /// </summary>
            public TryGetNewItemEventArgs()
            {
            }
        }
    }
}
