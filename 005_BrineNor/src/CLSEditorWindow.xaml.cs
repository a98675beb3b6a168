/*
 * Edits a calibration file held as a CLS object. It loads the file from a path or an open dialog
 * and shows the element count, calibration count and frame size. It edits the calibration records
 * in a list editor and writes the result back. Every load goes through OpenFile(string), which
 * sets FileName, the title, ToolCode and the statistics together. The edit and save commands use
 * CanEdit, which reports false until a file is loaded.
 */
using Brideno;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для CLSEditorWindow.xaml
    /// </summary>
    public partial class CLSEditorWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private CLS _Cls;

        public CLSEditorWindow()
        {
            InitializeComponent();
            DataContext = this;
        }

        public CLSEditorWindow(string fileName)
        {
            InitializeComponent();
            DataContext = this;
            OpenFile(fileName);
        }

        public CLS Cls
        {
            get { return _Cls; }
            set
            {
                _Cls = value;
                OnPropertyChanged("Cls");
            }
        }

        /// <summary>
        /// Path used by Save; only OpenFile sets it, so Save As redirects later saves to the new
        /// file.
        /// </summary>
        private string FileName { get; set; }

        private string _Stat;
        public string Stat
        {
            get => _Stat;
            set
            {
                _Stat = value;
                OnPropertyChanged();
            }
        }

        private string _ToolCode;
        public string ToolCode
        {
            get => _ToolCode;
            set
            {
                _ToolCode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new command object is built each time the property is read.
        /// </summary>
        public WindowCommand EditCmd { get { return new WindowCommand(Edit, CanEdit); } }
        public WindowCommand SaveCmd { get { return new WindowCommand(Save, CanEdit); } }
        public WindowCommand SaveAsCmd { get { return new WindowCommand(SaveAs, CanEdit); } }
        public WindowCommand OpenCmd { get { return new WindowCommand(OpenFile, null); } }

        private void Save()
        {
            Cls.Write(FileName);
        }

        private void SaveAs()
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = "Файлы CLS (*.cls)|*.cls";
            if (Cls != null)
            {
                // Nothing is written when the dialog is cancelled.
                if (d.ShowDialog(this) == true)
                {
                    Cls.Write(d.FileName);
                    // Reloading the written file updates FileName, the title and the statistics to
                    // the new path.
                    OpenFile(d.FileName);
                }
            }
        }

        private void OpenFile()
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = RegFilters.Cls;
            if (d.ShowDialog(this) == true)
            {
                OpenFile(d.FileName);
            }
        }

        private bool CanEdit()
        {
            return Cls != null;
        }

        private void Edit()
        {
            // Edits a clone, so cancelling the editor leaves the loaded records untouched; the
            // copy replaces DataFrames only when the editor returns true, and nothing reaches disk
            // until Save.
            var ins = Cls.DataFrames.CloneXml() as CLSDataCollection;
            var ed = new ItemsListEditorWindow(ins);
            ed.Title = "Список калибровочных записей";
            ed.Owner = this;
            if (ed.ShowDialog() == true)
            {
                Cls.DataFrames = ins;
                UpdateStat();
            }
        }

        private void OpenFile(string fileName)
        {
            this.Title = fileName;
            Cls = new CLS(fileName);
            FileName = fileName;
            // The list view is refreshed by hand so it shows the items of the newly loaded Cls.
            DataListView.Items.Refresh();
            ToolCode = Cls.Tool;
            UpdateStat();
        }

        private void UpdateStat()
        {
            // Rebuilt after each load and each accepted edit, so the counts match the current
            // data.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Количество элементов: " + Cls.DataHeaders.Count);
            sb.AppendLine("Количество калибровок: " + Cls.DataFrames.Count);
            sb.AppendLine("Размер одной записи (байт): " + Cls.FrameSizeBytes);
            Stat = sb.ToString();
        }
    }
}
