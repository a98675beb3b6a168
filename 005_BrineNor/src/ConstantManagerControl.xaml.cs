/*
 * Manages a collection of per-device constants, listed by device number, with an embedded editor
 * for the selected entry's curve constants. New entries come from Consts.GetNewConstans, given a
 * device number and the Planshet; the editor receives the same Planshet. Copy and paste go through
 * MyClipBoard, while deleting and clearing are handed to ListButtonsControl. Number and date edits
 * are written straight onto the selected object, and the affected bindings are then refreshed by
 * hand.
 */
using Brideno;
using Brideno.Registration;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    public partial class ConstantManagerControl : UserControl
    {
        /// <summary>
        /// Leaves Consts and Planshet unset; the add, paste and context-menu handlers need Consts.
        /// </summary>
        public ConstantManagerControl()
        {
            InitializeComponent();
        }
        public ConstantManagerControl(ConstantsCollection consts, Planshet plt, string moduleName)
        {
            InitializeComponent();
            // The editor needs the Planshet to offer its curves when constants are added.
            ConstantsEditorControl.Planshet = plt;
            Consts = consts;
            Planshet = plt;
            ModuleName = moduleName;
            // The list shows the collection directly, so each direct Add is followed by
            // Items.Refresh.
            NumbersListBox.ItemsSource = consts.Collection;
            DataContext = this;
        }

        public Planshet Planshet { get; private set; }
        public string ModuleName { get; }
        public ConstantsCollection Consts { get; private set; }

        private void ItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListButtonsControl.UpdateSelection();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var hdr = "Enter device number".Loc("Укажите номер прибора", "Cihaz nömrəsini daxil edin");
            var win = Window.GetWindow(this);
            var deviceNumber = GetStringWindow.GetString(hdr, win);
            // A null number skips creating an entry.
            if (deviceNumber != null)
            {
                var nc = Consts.GetNewConstans(deviceNumber, Planshet);
                Consts.Collection.Add(nc);
                NumbersListBox.Items.Refresh();
                NumbersListBox.SelectedItem = nc;
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Paste is enabled only when the clipboard holds data that is supported for this list.
            PasteMenuItem.IsEnabled = MyClipBoard.CheckDataSupportedForList(Consts.Collection);
        }

        private void PasteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var objs = MyClipBoard.GetObjects();
            if (objs != null && objs.Length > 0)
            {
                foreach (var obj in objs)
                {
                    // Objects that are not DeviceConstants are skipped; the rest are added as they
                    // are, keeping their numbers.
                    if (obj is DeviceConstants numConst)
                    {
                        Consts.Collection.Add(numConst);
                        NumbersListBox.Items.Refresh();
                    }
                }
            }
        }

        private void CopyItem_Click(object sender, RoutedEventArgs e)
        {
            var nc = NumbersListBox.SelectedItem as DeviceConstants;
            if (nc != null)
            {
                // Only the single selected entry is copied.
                MyClipBoard.SetObjects(new object[] { nc });
            }
        }


        private void ClearItems_Click(object sender, RoutedEventArgs e)
        {
            ListButtonsControl.ClearAll();
        }

        private void ChangeNum_Click(object sender, RoutedEventArgs e)
        {
            var hdr = "Enter device number".Loc("Укажите номер прибора", "Cihaz nömrəsini daxil edin");

            var nc = NumbersListBox.SelectedItem as DeviceConstants;
            if (nc != null)
            {
                var w = new GetStringWindow(nc.Number)
                {
                    Title = hdr,
                    Owner = Window.GetWindow(this)
                };
                if (w.ShowDialog() == true)
                {
                    nc.Number = w.SelectedString;

                    // Refreshing the list and reselecting keep the same object selected, and the
                    // number text is pushed to its target explicitly.
                    NumbersListBox.Items.Refresh();
                    NumbersListBox.SelectedItem = nc;
                    NumberTextBlock.GetBindingExpression(TextBlock.TextProperty).UpdateTarget(); 
                }
            }
        }

        private void ChangeDate_Click(object sender, RoutedEventArgs e)
        {
            var hdr = "Enter calibration date".Loc("Укажите дату калибровки", null);

            var nc = NumbersListBox.SelectedItem as DeviceConstants;
            if (nc != null)
            {
                var w = new GetDateWindow()
                {
                    Title = hdr,
                    Owner = Window.GetWindow(this)
                };
                // The dialog starts at the entry's current date, and the date changes only on OK.
                w.SelectedDate = nc.Date;
                if (w.ShowDialog() == true)
                {
                    nc.Date = w.SelectedDate;
                    DateTextBlock.GetBindingExpression(TextBlock.TextProperty).UpdateTarget();
                }
            }
        }

        private void DeleteNumberButton_Click(object sender, RoutedEventArgs e)
        {
            ListButtonsControl.DeleteSelected();
        }

    }
}
