/*
 * Browses the *.planshet files in a folder that carry a KaskadItemParam. Each matching file
 * becomes a KaskadItem row, built once in the constructor and kept in AllItems. The visible Items
 * collection is rebuilt from AllItems through KaskadItemFilter, which the filter panel binds to,
 * whenever Apply is pressed or a column is sorted. A context-menu action rewrites ConstantSourse
 * on every curve in the selected files and saves them back to disk.
 */
using System;
using static Brideno.GlobalUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Brideno.Plugins;
using Brideno;
using Brideno.Registration;
using System.IO;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для KaskadListWindow.xaml
    /// </summary>
    public partial class KaskadListWindow : Window
    {
        public class KaskadItemFilter
        {
            /// <summary>
            /// Every non-empty text criterion is a case-insensitive substring test, and an item
            /// must pass all of them. For example, with Name "gk" the item named "GK-2" passes and
            /// "NNK" is dropped.
            /// </summary>
            public bool Match(KaskadItem item)
            {
                if (!string.IsNullOrWhiteSpace(Lib) && !item.Libs.ToLower().Contains(Lib.ToLower()))
                    return false;

                if (!string.IsNullOrWhiteSpace(Name) && !item.Name.ToLower().Contains(Name.ToLower()))
                    return false;

                // The mnemonic criterion accepts a hit in either the item name or its joined
                // mnemonic list.
                if (!string.IsNullOrWhiteSpace(Mnem) && !item.Name.ToLower().Contains(Mnem.ToLower()) && !item.Mnems.ToLower().Contains(Mnem.ToLower()))
                    return false;

                int ansWordsCount = 0;
                // The word count is compared only when the text parses as an integer. Text that
                // does not parse, such as "12a", applies no word-count restriction at all.
                if (!string.IsNullOrWhiteSpace(AnsWordsCount) && int.TryParse(AnsWordsCount, out ansWordsCount))
                {
                    if (item.AnsWordsCount != ansWordsCount)
                        return false;
                }

                // The two flags can only narrow the list: true requires the property, while false
                // or null (an unset three-state box) allows every item.
                if (Acoustic == true && !item.Acoustic)
                    return false;

                if (HasWF == true && !item.HasWF)
                    return false;




                return true;
            }

            public string Name { get; set; } = "";
            public string Mnem { get; set; } = "";
            public bool? Acoustic { get; set; } = false;
            public string AnsWordsCount { get; set; } = "";

            public string Lib { get; set; } = "";
            public bool? HasWF { get; set; } = false;
        }

        public class KaskadItem
        {
            public string FileName { get; set; }
            public string File { get; set; }
            public string Name { get; set; }
            public string Mnems { get; set; }
            public bool Acoustic { get; set; }
            public string Libs { get; set; }
            /// <summary>
            /// Exposes the count as text, presumably for display.
            /// </summary>
            public string AnsWordsCountStr { get { return AnsWordsCount.ToString(); } }
            public int AnsWordsCount { get; set; }
            public bool HasWF { get; set; }
            public string AcDriver { get; set; }

            public string ModuleNames { get; set; }

            public string ReqCode { get; set; }
        }

        private KaskadItemFilter Filter { get; set; } = new KaskadItemFilter();
        private ObservableCollection<KaskadItem> Items { get; set; } = new ObservableCollection<KaskadItem>();
        /// <summary>
        /// This holds the full, ordered set of rows. Items is only a filtered view of it, so
        /// sorting is applied here and then re-filtered.
        /// </summary>
        private List<KaskadItem> AllItems = new List<KaskadItem>();


        public KaskadListWindow()
        {
            InitializeComponent();
        }

        public KaskadListWindow(string path)
        {
            InitializeComponent();

            FilterPanel.DataContext = Filter;
            ItemsListView.ItemsSource = Items;

            // The files are read in the order Directory.GetFiles returns them, and files whose
            // KaskadItemParam is null are skipped.
            foreach (var fileName in Directory.GetFiles(path, "*.planshet"))
            {
                var p = Planshet.FromFile(fileName);

                var kaskad = p.KaskadItemParam;
                if (kaskad != null)
                {
                    var item = new KaskadItem()
                    {
                        FileName = fileName,
                        File = Path.GetFileNameWithoutExtension(fileName),
                        Name = kaskad.Name,
                        Mnems = string.Join(", ", kaskad.Mnems),
                        Acoustic = kaskad.IsAcoustic || kaskad.IsDigitalAcoustic || !string.IsNullOrWhiteSpace(kaskad.AcDriver),
                        AnsWordsCount = kaskad.WordCount,
                        ReqCode = "0x" + kaskad.RequestCode.ToString("X4"),
                        Libs = string.Join("\r\n", kaskad.Libs),
                        AcDriver = kaskad.AcDriver,
                        HasWF = p.Acoustics.Count > 0,
                        ModuleNames = p.GetVaribleProborsString()
                    };
                    AllItems.Add(item);
                    Items.Add(item);
                }
            }
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            Items.Clear();
            foreach (var item in AllItems)
            {
                if (Filter.Match(item))
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// This is the same logic as the Apply handler. It rebuilds the visible list from AllItems
        /// under the current filter values.
        /// </summary>
        private void Search()
        {
            Items.Clear();
            foreach (var item in AllItems)
            {
                if (Filter.Match(item))
                {
                    Items.Add(item);
                }
            }
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                string header = headerClicked.Content?.ToString();

                // The clicked column is identified by its caption text, so renaming a header in
                // the XAML stops its sort. Each listed caption sorts AllItems ascending by one
                // field and re-filters, while the other columns do nothing.
                switch (header)
                {
                    case "Имя":
                        AllItems = AllItems.OrderBy(i => i.Name).ToList();
                        Search();
                        break;
                    case "Мнемоники":
                        AllItems = AllItems.OrderBy(i => i.Mnems).ToList();
                        Search();
                        break;
                    case "Команда запроса данных":
                        AllItems = AllItems.OrderBy(i => i.ReqCode).ToList();
                        Search();
                        break;
                    case "Слов в ответе":
                        AllItems = AllItems.OrderBy(i => i.AnsWordsCount).ToList();
                        Search();
                        break;
                    case "Имена приборов":
                        AllItems = AllItems.OrderBy(i => i.ModuleNames).ToList();
                        Search();
                        break;
                    default:
                        break;
                }
            }
        }

        private async void ChangeNameMenuClick(object sender, RoutedEventArgs e)
        {
            // Every selected row is renamed, and the prompt is prefilled with the first row's
            // module names.
            var selItems = ItemsListView.SelectedItems.Cast<KaskadItem>().ToList();
            if (selItems?.Count > 0)
            {
                var newName = await UI.GetStringAsync("Новое имя", selItems[0].ModuleNames);
                if (newName != null)
                {
                    var question = $"Изменить имя для {selItems.Count} модулей на {newName}?";
                    if (await UI.ShowQuestionMessageBoxAsync(question, "Изменить имя для"))
                    {
                        foreach (var item in selItems)
                        {
                            // Each file is loaded again from disk rather than reused from the row.
                            // ConstantSourse is set on all its curves, and the file is saved. The
                            // rows' ModuleNames text is not refreshed here.
                            var pl = Planshet.FromFile(item.FileName);
                            foreach (var curve in pl.Curves)
                            {
                                curve.ConstantSourse = newName;
                            }
                            pl.Save();
                        }
                    }
                }
            }
        }
    }
}
