/*
 * Dialog for composing a tool assembly from a palette of available elements. UpdateList fills the
 * palette from two sources: every registered tablet, turned into a device item with its methods
 * and optional BBR part, and every stored adapter. Each palette entry is grouped by its complex
 * name. Adding, clearing, removing or loading items changes Asm.Items and then calls UpdateAsm,
 * which recomputes the bound counters and redraws the assembly. The redraw renders with Skia into
 * a new WriteableBitmap that the view shows through AsmImageSource. OK and Cancel only set
 * DialogResult, so the caller decides whether to keep the edited Asm.
 */
using Brideno;
using Brideno.Registrators.Horiz;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Окно - редактор сборки приборов
    /// </summary>
    public partial class HorizAsmEditorWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// обновляет WriteableBitmap
        /// </summary>
        void UpdateAsm()
        {
            // The counters are strings for direct binding. ItemsCount counts every item, adapters
            // included, while DevicesCount skips items flagged IsAdapter.
            ItemsCount = this.Asm.Items.Count.ToString();
            DevicesCount = Asm.Items.Count(i => !i.IsAdapter).ToString();
            // Lengths are summed and formatted to two decimals, e.g. items of 1.5 and 2.25 m give
            // "3.75 м".
            TotalLength = Asm.Items.Sum(i => i.LengthM).ToString("0.00") +" м";
            // Runs before DrawAsm so the renderer sees whatever UpdateItemsMethods recomputes for
            // the current item order.
            this.Asm.UpdateItemsMethods();
            var skBitmap = HorizAsmDrawSkia.DrawAsm(CurrentDevice, Asm);

            // A new bitmap the size of the Skia image is created on each redraw. Its DPI is 96
            // times ScaleFactor, so at a scale of 1.5 it is tagged 144 dpi and WPF shows it at its
            // pixel size divided by 1.5.
            AsmWriteableBitmap = new WriteableBitmap(skBitmap.Width, skBitmap.Height, 96*ScaleFactor, 96*ScaleFactor, PixelFormats.Bgra32, null);
            SkBitmapSplitter.CopySkBitmapToWriteableBitmap(skBitmap, AsmWriteableBitmap);

            // Assigning raises PropertyChanged, which makes the bound image pick up the new
            // bitmap.
            this.AsmImageSource = AsmWriteableBitmap;
        }

        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


        private double ScaleFactor => UnitConvert.ScaleFactor;

        private string _ItemsCount;
        private string _DevicesCount;
        private string _TotalLength;

        /// <summary>
        /// Коллекция доступных элементов
        /// </summary>
        public ObservableCollection<HorizAsmItemWithGroup> Items { get; set; } = new ObservableCollection<HorizAsmItemWithGroup>();

        /// <summary>
        /// Конструктор
        /// </summary>
        public HorizAsmEditorWindow(HorizAsm asm, string currentDevice)
        {
            // Asm and CurrentDevice must be set before UpdateList, because its final UpdateAsm
            // call draws with both.
            InitializeComponent();
            Asm = asm;
            CurrentDevice = currentDevice;
            UpdateList();
            DataContext = this;
        }

        /// <summary>
        /// заполняет список элементов данными из регистраторов
        /// </summary>
        private void UpdateList()
        {
            // Clearing first keeps repeated calls, after a file load or an adapter edit, from
            // duplicating entries.
            Items.Clear();
            Asm.UpdateItemsMethods();
            var planshets = HorizRegistrator.GetHorizPlanshets();
            var horizAdapters = HorizAdapters.GetAdapters();
            
            foreach (var plan in planshets)
            {
                var settings = plan.HorizDeviceSettings;
                var item = new HorizAsmItem
                {
                    Name = settings.Name,
                    DeviceLengthM = settings.DeviceLengthM,                    
                    IsAdapter = false,
                    DevID = settings.DeviceTypeCode,
                    Methods = plan.Curves.Where(c => c.RecordPoint != 0).Select(c => new HorizAsmMethod
                    {
                        Name = c.Name,
                        RecPoint = c.RecordPoint
                    }).ToList(),
                    IsInContainer = settings.InContainer
                };
                // A BBR sub-item is attached only to devices in a container that have a nonzero
                // BBR size.
                if(item.IsInContainer && settings.BbrInContainerSizeM != 0)
                {
                    item.BBR = new HorizAsmItem
                    {
                        Name = "ББР",
                        DeviceLengthM = settings.BbrInContainerSizeM
                    };
                }
                item.ContainerLengthM = settings.ContainerSizeM;

                Items.Add(new HorizAsmItemWithGroup(item, settings.ComplexName));
            }
            foreach (HorizAdapter adapter in horizAdapters)
            {
                // Adapters follow the devices and are grouped by the name of their complex enum
                // value.
                Items.Add(new HorizAsmItemWithGroup(adapter.ToAsmItem(), adapter.Complex.GetEnumName()));
            }
            UpdateAsm();
        }

        /// <summary>
        /// Кол-во элементов в сборке
        /// </summary>
        public string ItemsCount
        {
            get => _ItemsCount;
            set
            {
                _ItemsCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Общее кол-во в приборов
        /// </summary>
        public string DevicesCount
        {
            get => _DevicesCount;
            set
            {
                _DevicesCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Общая длина сборки
        /// </summary>
        public string TotalLength
        {
            get => _TotalLength;
            set
            {
                _TotalLength = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Сборка
        /// </summary>
        public HorizAsm Asm { get; set; }

        /// <summary>
        /// Имя текущего прибора
        /// </summary>
        public string CurrentDevice { get; }



        /// <summary>
        /// Replaced by a fresh bitmap on every UpdateAsm call.
        /// </summary>
        WriteableBitmap AsmWriteableBitmap = null;
        ImageSource _AsmImageSource;
        /// <summary>
        /// Привязка к картинке сборки
        /// </summary>
        public ImageSource AsmImageSource
        {
            get => _AsmImageSource;
            set
            {
                _AsmImageSource = value;
                OnPropertyChanged();
            }
        }


        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal dialog; true tells the caller to keep the
            // changes.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Список элементов сборки
        /// </summary>
        HorizAsmItem[] AsmItemsList => Items.Select(i => i.Item).ToArray();


        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the first selected palette entry is used.
            if (AsmItems_listView.SelectedItems.Count > 0)
            {
                var selectedItem = AsmItems_listView.SelectedItems[0] as HorizAsmItemWithGroup;
                if (selectedItem != null)
                {
                    List<HorizAsmItem> BBRElements = AsmItemsList.Where(i => i.IsBBR).ToList();
                    var win = new Horiz.HorizAsmItemLengthWindow(selectedItem.Item, BBRElements.ToArray());
                    if (win.ShowDialogGetOwner() == true)
                    {
                        // The item returned by the length dialog is appended at the end of the
                        // assembly.
                        Asm.Items.Add(win.Item);
                        UpdateAsm();
                    }
                }
            }
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            Asm.Items.Clear();
            UpdateAsm();
        }

        private void RemoveBottomButton_Click(object sender, RoutedEventArgs e)
        {
            if (Asm.Items.Count > 0)
            {
                // Removes the last item; with an empty assembly nothing is removed, but the view
                // is still redrawn.
                Asm.Items.RemoveAt(Asm.Items.Count - 1);
            }
            UpdateAsm();
        }        

        private async void LoadAsmMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string fileName = await Brideno.GlobalUI.UI.OpenFileAsync(null, $"{"Файл сборки"} (*{".xml"}) | *{".xml"}");
            if (fileName != null)
            {
                try
                {
                    // The loaded assembly replaces the current one and is saved at once.
                    // UpdateList then rebuilds both the palette and the image. Any failure along
                    // the way is shown in a message box instead of being thrown.
                    Asm = XmlSerrializedObject.FromFile<HorizAsm>(fileName);
                    Asm.Save();
                    UpdateList();
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.InfoMessage("Failed to load assembly file:\r\n".Loc("Не удалось загрузить файл сборки:\r\n") + ex.Message,Title);
                }
            }
        }

        private async void SaveAsmAsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The save dialog starts in RegPaths.HorizAsmPath, and SaveCopy writes the assembly to
            // the chosen file.
            string fileName = await Brideno.GlobalUI.UI.SaveFileAsync(null, $"{"Файл сборки"} (*{".xml"}) | *{".xml"}", null, RegPaths.HorizAsmPath);
            if (fileName != null)
                Asm.SaveCopy(fileName);
        }

        private async void SaveAsmAsImageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string filter = $"{"Изображение png"} (*{".png"}) | *{".png"}";
            string fileName = await Brideno.GlobalUI.UI.SaveFileAsync(null, filter);
            if (fileName != null)
            {
                // The PNG is drawn from an XML clone with an empty device name, so the export
                // works on a copy rather than on the edited Asm.
                var asmCopy = Asm.CloneXml() as HorizAsm;
                HorizAsmDrawSkia.DrawAsm("", asmCopy).SaveToPng(fileName, 100);
            }
        }

        private void EditAdaptersListMenuItem_Click(object sender, RoutedEventArgs e)
        {
            new Horiz.HorizAdapetrEditorWindow().ShowDialogGetOwner();
            // The palette is rebuilt after the adapter editor closes so that edited adapters show
            // up.
            UpdateList();
        }
    }
}
