/*
 * Main window of the converter, working in two directions. One direction opens a LIS or GDF file,
 * fills the list views with its header data and channel table, and writes the checked channels as
 * GDT files into a program subfolder or into the folder named in panel.ini. The other direction
 * collects GDT files, from a dialog or the clipboard, into the shared converter and exports them
 * to LIS or to a GDF file built frame by frame. FileMode, the two readers and CurrentFileName
 * carry state from opening to converting, so a file must be opened before any GDT export. Both
 * background workers share one progress handler and one completion handler.
 */
namespace LISConverter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using System.IO;

    using Brideno;
    using LISConverter.Properties;

    public partial class Main_Form : Form
    {
        /// <summary>
        /// Формат файла, который открыт для чтения.
        /// </summary>
        public enum ConvertFileMode { 
            /// <summary>
            /// Открыт файл LIS.
            /// </summary>
            LIS, 
            /// <summary>
            /// Открыт файл GDF.
            /// </summary>
            GDF, 
            /// <summary>
            /// Файл не открыт.
            /// </summary>
            None
        }
        
        /// <summary>
        /// Текущий формат файла.
        /// </summary>
        public ConvertFileMode FileMode = ConvertFileMode.None;
        /// <summary>
        /// Working directory at construction time with a trailing backslash appended.
        /// SaveGDT2ProgramFolder builds its GDT output path from it. It is not the executable's
        /// folder, which ConvertToGDF uses instead.
        /// </summary>
        private string AppDir;
        /// <summary>
        /// Reader for the open LIS file, replaced on each OpenLIS. The combo box handler and
        /// Convert_LIS2GDT use it only while FileMode is LIS.
        /// </summary>
        private LISReader LIS_Reader;
        /// <summary>
        /// Reader for the open GDF file, set by OpenGDF. The combo box handler and Convert_GDF2GDT
        /// use it while FileMode is GDF.
        /// </summary>
        private GDFReader GDF_Reader;
        /// <summary>
        /// Caption restored by ClearForm and used as the title of most message boxes.
        /// </summary>
        private string FormCaption = "LIS Converter";
        /// <summary>
        /// Null until the first successful OpenLIS or OpenGDF. SaveGDT2ProgramFolder uses it both
        /// as its guard and as the output subfolder name. A failed open leaves the name from the
        /// last successful one.
        /// </summary>
        private string CurrentFileName = null;
        /// <summary>
        /// The single converter instance shared by both tabs. Its GDTReaders list holds the GDT
        /// files added by the dialog or the clipboard, and it also performs the LIS-to-GDT
        /// conversion.
        /// </summary>
        private LIS_GDT_Converter converter = new LIS_GDT_Converter();


        //-----------------------  Конструктор ---------------------------------
        /// <summary>
        /// Конструктор формы.
        /// 
        /// </summary>
        public Main_Form()
        {
            //
            // Необходимо для поддержки конструктора форм Windows
            //
            #region Установка текущей культуры
            //Шаг 1: Получите настройку культуры, используя свойство System.Windows.Forms. Свойство Application.CurrentCulture
            CultureInfo culture = Application.CurrentCulture; 
            // шаг 2: установить культуру, которую нужно использовать
            System.Threading.Thread.CurrentThread.CurrentCulture = culture; 
            // Both culture settings are copied to the UI thread before InitializeComponent.
            // ComponentResourceManager.ApplyResources reads CurrentUICulture, so this order
            // decides which localized captions and layouts the designer code loads.
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            #endregion
            // Creates every control and wires the event handlers. Nothing below may touch a
            // control before this call.
            InitializeComponent();

            // Built from the process working directory, which can differ from the folder holding
            // the executable.
            AppDir = Environment.CurrentDirectory + "\\";
            // Чистим информационную строку
            State_Label.Text = string.Empty;
            // Перегружаем ресурсы
            ResourceManager rm = new ResourceManager("Resources", Assembly.GetCallingAssembly());
            object sheetImage = Resources.ResourceManager.GetObject("_11");
        }

        #region -------------------------- Закрытие формы ---------------------

        /// <summary>
        /// Метод для обработки закрытия формы.
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization, following the usual Dispose(bool) pattern.
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            // Lets Form release its window handle and child controls after the designer container.
            base.Dispose( disposing );
        }
        #endregion
        #region -------------  Методы, требуюищеся для работы ---------

        /// <summary>
        /// Очищает форму.
        /// 
        /// </summary>
        private void ClearForm()
        {
            //Очищем все данные LIS
            Block34Data_listView.Items.Clear();
            // Columns are removed as well as items because every open rebuilds the columns from
            // the file: LIS data supplies its own headers, while GDF data gets Name and Value.
            Block34Data_listView.Columns.Clear();
            // Emptying the combo box sets SelectedIndex to -1. The next assignment of index 0 or 1
            // then counts as a change and raises SelectedIndexChanged.
            Block34DataSelect_comboBox.Items.Clear();
            LISFrameFormat_listView.Items.Clear();
            LISFormatSpec_listView.Items.Clear();
            FramesCount_textBox.Text = "";
            LISRecordsCount_textBox.Text = "";
            // Only the LIS-tab views and the caption are reset here. FileMode, the readers and the
            // GDT file list are left unchanged.
            this.Text = FormCaption;
        }

        /// <summary>
        /// Открывает файл.
        /// 
        /// </summary>
        private void OpenFile()
        {
            // Accepts one file. The choice between LIS and GDF depends only on the file extension.
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "LIS files (*.lis)|*.lis|GDF files (*.gdf)|*.gdf";
            openFileDialog.DefaultExt = "lis";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Normalises the extension to upper case without the dot. For example "Well.lis"
                // gives "LIS". Any extension other than LIS or GDF is silently ignored.
                string ext = Path.GetExtension(openFileDialog.FileName).ToUpper().Trim('.');
                if (ext == "LIS") OpenLIS(openFileDialog.FileName);
                else if (ext == "GDF") OpenGDF(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Реализует конвертирование открытого файла в формат GDT и сохранение полученного файла
        /// в папку для хранения GDT файлов языка программирования ВИКЕР. Пока непонятно, где находится эта папка
        /// в связи с этим для указания пути используется глобальная переменная AppDir, 
        /// которая хранит путь к папке где расположена программа + "\\GDT\\" .
        /// </summary>
        public void SaveGDT2ProgramFolder()
        {
            // Without a successfully opened file there is nothing to convert, so the user gets the
            // FileNotOpened message instead.
            if (CurrentFileName != null)
            {
                // Example: with AppDir "C:\\App\\" and file "well1.lis" the path is AppDir +
                // "\\GDT\\well1\\". It ends in a separator because Convert_GDF2GDT appends file
                // names to it directly.
                string destPath = AppDir + "\\GDT\\" + Path.GetFileNameWithoutExtension(CurrentFileName) + "\\";
                // Creates the subfolder on first use, so repeated exports of the same file go into
                // the same folder.
                if (!Directory.Exists(destPath)) Directory.CreateDirectory(destPath);
                ConvertFileToGDT(destPath);
            }
            else System.Windows.Forms.MessageBox.Show(LISConverter.Properties.Messages.FileNotOpened, FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

        }

        /// <summary>
        /// Реализует конвертирование открытого файла в формат GDT и сохранение полученного файла 
        /// в рабочую папку языка программирования ВИКЕР.
        /// 
        /// </summary>
        public void SaveGDT2WorkTable()
        {
            //Загружает информацию о текущем рабочем столе.
            string temppath = Path.GetTempPath();
            // The desktop description is read from panel.ini in the user's temp folder. The same
            // file is read again every time the menu is activated in menuStrip_MenuActivate.
            string panelIni = temppath + "panel.ini";
            INIData DataIni = new INIData(panelIni);
            //Проверяет наличие рабочего стола
            string tablePath = DataIni.GetValue("TablePath");
            // An empty TablePath means no current desktop. The user may then fall back to the
            // program folder, or cancel with nothing written.
            string tableName = DataIni.GetValue("TableName");
            if (tablePath == "")
            {
                if (MessageBox.Show("Информация о текущем рабочем столе не найдена.\r\nСохранить в рабочую папку программы?",
                    FormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                // The fallback goes through SaveGDT2ProgramFolder, so its CurrentFileName check
                // still applies.
                SaveGDT2ProgramFolder();
            }
            else
            {
                //Конвертирует открытый файл в GDT в папку рабочего стола.
                ConvertFileToGDT(tablePath);
            }
        }

        /// <summary>
        /// Производит конвертирование открытого файла в GDT.
        /// 
        /// </summary>
        /// <param name="DestPath">Путь, где будет сохранен файл</param>
        private void ConvertFileToGDT(string DestPath)
        {
            // Dispatches on the type of the last successfully opened file. With FileMode None the
            // call does nothing.
            switch (FileMode)
            {
                case ConvertFileMode.LIS:
                    Convert_LIS2GDT(DestPath);
                    break;
                case ConvertFileMode.GDF:
                    Convert_GDF2GDT(DestPath);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Производит при смене выделенного значения генерацию блока 34-ых данных.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Block34_Data_Select_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In LIS mode the combo box lists the names of Block34Data in order
            // (FillDataSelectComboBox adds them in list order), so SelectedIndex indexes that list
            // directly.
            if (FileMode == ConvertFileMode.LIS) FillListWiewWith34Data(LIS_Reader.Block34Data[Block34DataSelect_comboBox.SelectedIndex]);
            else if (FileMode == ConvertFileMode.GDF)
            {
                List<TclElement> variables = null;
                // In GDF mode the combo box holds only the two fixed names added by
                // FillDataSelectComboBox(GDFHeader). The selection is matched by text to the
                // matching Tcl element list.
                switch (Block34DataSelect_comboBox.Text)
                {
                    case "ServerVaribles":
                        variables = GDF_Reader.Header.ServerVariblesTcl.SubElements;
                        break;
                    case "Party":
                        variables = GDF_Reader.Header.PartyTcl.SubElements;
                        break;
                }
                // Both GDF entries lead to the overload that takes a list of TclElement, which
                // builds fixed Name/Value columns.
                FillListWiewWith34Data(variables);
            }

        }

        /// <summary>
        /// Возвращает объект типа Listviewitem для двух колонок таблицы.
        /// 
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private ListViewItem Make2ColItem(string s1, object s2)
        {
            // When s2 is null the item keeps only its first column.
            ListViewItem lvi = new ListViewItem(s1);
            if (s2 != null) lvi.SubItems.Add(s2.ToString());
            return lvi;
        }

        /// <summary>
        /// Возвращает объект типа Listviewitem для двух колонок таблицы.
        /// 
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private ListViewItem Make2ColItem(string s1, object s2, object s3)
        {
           // Three-part variant: the second column joins the value and its unit or note with two
           // spaces. For example (1, "(Вверх)") gives "1  (Вверх)". When s2 is null s3 is ignored
           // and only the first column is filled.
           ListViewItem lvi = new ListViewItem(s1);
            if (s2 != null)
            {
                string s = s2.ToString();
                if (s3 != null) s += "  " + s3.ToString();
                lvi.SubItems.Add(s);
            }
            return lvi;
        }

        /// <summary>
        /// Заполняет листвью таблицу описания формата LIS файла.
        /// 
        /// </summary>
        /// <param name="d"></param>
        private void FillFormatSpeclistView(LIS.Block64 d)
        {
            // Rebuilds the spec table from the LIS Block64 header, one label/value row per field.
            LISFormatSpec_listView.Items.Clear();
            ListView.ListViewItemCollection col = LISFormatSpec_listView.Items;
            col.Add(Make2ColItem("Тип записи данных", d.RecordType));
            col.Add(Make2ColItem("Тип блока спецификации датум", d.DatumSpec));
            col.Add(Make2ColItem("Размер кадра данных", d.DataFrameSize));
            // UpDown gets a text note only for 1 or 255. Any other value is shown as the bare
            // number.
            if (d.UpDown == 1) col.Add(Make2ColItem("Флаг вверх/вниз", d.UpDown, "(Вверх)"));
            else if (d.UpDown == 255) col.Add(Make2ColItem("Флаг вверх/вниз", d.UpDown, "(Вниз)"));
            else col.Add(Make2ColItem("Флаг вверх/вниз", d.UpDown));
            col.Add(Make2ColItem("Ед. изм. шкалы глубин каротажа", d.DepthUnits));
            // The value and its units field are joined into one cell through the three-argument
            // Make2ColItem.
            col.Add(Make2ColItem("Точка отсчета данных", d.SourcePoint, d.SourcePointUnits));
            col.Add(Make2ColItem("Расстояние между кадрами", d.CadreStep, d.CadreStepUnits));
            col.Add(Make2ColItem("Максимальное число кадров в записи", d.MaxCadre));
            col.Add(Make2ColItem("Отсутствующее значение", d.NullValue));
            col.Add(Make2ColItem("Режим записи глубины", d.DepthMode));
            col.Add(Make2ColItem("Един. изм. глубины в записи данных", d.DepthUnits));
            col.Add(Make2ColItem("Код представления выходной глубины", d.DepthViewCode));
            col.Add(Make2ColItem("Подтип блока спецификации датум", d.DatumSubType));
            
            // Each column is sized to its widest content after all rows are added, because the
            // designer hides the headers of this view.
            foreach (ColumnHeader ch in LISFormatSpec_listView.Columns)
            {
                ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }

            }

        /// <summary>
        /// Перегружет таблицу Listview 34-ыми данными.
        /// 
        /// </summary>
        /// <param name="datum"></param>
        private void FillListWiewWith34Data(LIS.Block34Datum datum)
        {
            // Clearing first detaches the datum's stored ListViewItem objects from this view. A
            // ListViewItem can belong to only one ListView, so the same items can be added again
            // when the selection returns to this datum.
            Block34Data_listView.Items.Clear();
            Block34Data_listView.Columns.Clear();
            // Columns come from the datum itself, so the table shape differs between data blocks.
            foreach (string cH in datum.ColumnHeaders)
            {
                ColumnHeader column = new ColumnHeader(cH);
                column.Text = cH;
                Block34Data_listView.Columns.Add(column);
            }
            // The datum's own item objects are inserted as they are, not copied. Edits made
            // through the view therefore change the datum's items.
            foreach (ListViewItem item in datum.ListViewItems)
            {
                Block34Data_listView.Items.Add(item);
            }
            foreach (ColumnHeader ch in Block34Data_listView.Columns)
            {
                // Only the NAME and VALU columns are sized to content. The other columns keep
                // their default width.
                if ((ch.Text == "NAME") | (ch.Text == "VALU")) ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// Перегружает таблицу ComboBox записями 34-ых данных.
        /// 
        /// </summary>
        /// <param name="B34Data">Перегружает таблицу ComboBox записями 34-ых данных</param>
        private void FillDataSelectComboBox(List<LIS.Block34Datum> B34Data)
        {
            // Lists datum names in the same order as B34Data. The SelectedIndexChanged handler
            // relies on that order to index Block34Data.
            Block34DataSelect_comboBox.Items.Clear();
            foreach (LIS.Block34Datum datum in B34Data)
            {
                Block34DataSelect_comboBox.Items.Add(datum.Name);
            }
            // Raises SelectedIndexChanged, because the cleared box was at -1, and so refills the
            // data table for item 0. An empty B34Data would make this assignment throw, which is
            // why OpenLIS calls this only when the list is not empty.
            Block34DataSelect_comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Заполняет таблицу TableFrameFormat данными из файла.
        /// 
        /// </summary>
        /// <param name="datum"></param>
        private void FillFrameFormatListView(LIS.Block64Datum01[] datum)
        {
            // One row per frame channel: mnemonic, byte size and format name. The check boxes
            // chosen here drive which channels Convert_LIS2GDT exports.
            LISFrameFormat_listView.Items.Clear();
            for (int i = 0; i < datum.Length; i++)
            {
                ListViewItem lvi = new ListViewItem(datum[i].Mnemonic);
                lvi.SubItems.Add(datum[i].Data_Size.ToString());
                // Byte size of one value of the channel's representation code. A size of 0 or less
                // is treated as unknown.
                int size = LIS.GetLISValueSize(datum[i].ViewCode);
                int count = 0;
                if (size > 0)
                {
                    // Number of values per frame. For example Data_Size 8 with a 4-byte code gives
                    // 2, and Data_Size 4 gives 1.
                    count = datum[i].Data_Size / size;
                }
                // Red marks a channel whose value count is 0: an unknown code, or a Data_Size
                // smaller than one value. Blue marks a multi-value channel, which is also
                // pre-checked for export. Single-value channels stay black and unchecked.
                if (count == 0) lvi.ForeColor = Color.Red;
                else
                    if (count > 1)
                    {
                        lvi.ForeColor = Color.Blue;
                        lvi.Checked = true;
                    }
                // Third column is the readable format name for the representation code, which is
                // the column sized to content below.
                lvi.SubItems.Add(LIS.GetFormatName(datum[i].ViewCode));
                LISFrameFormat_listView.Items.Add(lvi);
            }
            // Column index 2 exists because the designer adds three columns to this view.
            LISFrameFormat_listView.Columns[2].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// Открывает файл LIS.
        /// 
        /// </summary>
        /// <param name="fileName"></param>
        private void OpenLIS(string fileName)
        {
            // The form is cleared and the name shown before the read starts. Refresh repaints the
            // form so the label and wait cursor appear during a long Scan.
            ClearForm();
            Cursor = Cursors.WaitCursor;
            File_Name_label.Text = fileName;
            Refresh();
            try
            {
                // Any previous reader's file is closed before the reference is replaced.
                if (LIS_Reader != null) LIS_Reader.CloseFile();
                LIS_Reader = new LISReader(fileName);
                // The code page must be set before Scan, which reads the text fields of the file.
                LIS_Reader.CodePage = Settings.Instance.CFG.CodePage;
                LIS_Reader.Scan();
                // FileMode is set before the combo box is filled, because filling it raises
                // SelectedIndexChanged, and that handler reads FileMode to pick LIS_Reader.
                FileMode = ConvertFileMode.LIS;
                // The data table and combo box are filled only when the file has data blocks.
                // Otherwise they stay empty after ClearForm.
                if (LIS_Reader.Block34Data.Count > 0)
                {
                    FillListWiewWith34Data(LIS_Reader.Block34Data[0]);
                    FillDataSelectComboBox(LIS_Reader.Block34Data);
                }
                // Selects the block named "CONS" if one exists. With duplicates the last match
                // wins. Each selection change refills the data table through the event handler.
                for (int i = 0; i < LIS_Reader.Block34Data.Count; i++)
                {
                    if (LIS_Reader.Block34Data[i].Name == "CONS") Block34DataSelect_comboBox.SelectedIndex = i;
                }

                // The frame table and the spec table are both read from the Block64 header that
                // Scan collected.
                FillFrameFormatListView(LIS_Reader.Block64Data.Datum01);
                FillFormatSpeclistView(LIS_Reader.Block64Data);
                FramesCount_textBox.Text = LIS_Reader.FramesCount.ToString();
                LISRecordsCount_textBox.Text = LIS_Reader.RecordsCount.ToString();
                // Assigned last, so the name is recorded only when every step above succeeded.
                CurrentFileName = fileName;
            }
            catch (IOException ex)
            {
                // I/O failures and format errors each get their own message. Both reset the form
                // and return. Other exception types are not caught here.
                MessageBox.Show("Не удалось открыть файл\r\n" + ex.Message, FormCaption);
                ClearForm();
                return;
            }
            catch (LISException ex)
            {
                // On a format error the message box uses the error icon, and the view is cleared
                // again because it may be partly filled.
                MessageBox.Show("Неверный формат файла\r\n"+ex.Message, FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClearForm();
                return;
            }
            finally
            {
                // Runs on success and on failure: the reader's file is closed and the cursor
                // restored. The scanned data stays on the LIS_Reader object for later conversion.
                if (LIS_Reader != null) LIS_Reader.CloseFile();
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Конвертирует открытый файл в формат GDT.
        /// 
        /// </summary>
        /// <param name="DestPath">Путь для записи файла.</param>
        private void Convert_LIS2GDT(string DestPath)
        {
            // Collects the mnemonics of every checked row in table order. They select which
            // channels ConvertLisToGDT writes.
            List<string> mnem = new List<string>();
            bool isChecked = false;
            foreach (ListViewItem lvi in LISFrameFormat_listView.Items)
            {
                if (lvi.Checked)
                {
                    isChecked = true;
                    mnem.Add(lvi.Text);
                }
            }
            // With nothing checked the user is told to choose data and no output is written.
            if (!isChecked )
            {
                MessageBox.Show("Выберите данные", FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            else
            {
                // Current settings are copied onto the shared converter on each export, so changes
                // from the settings dialog apply to the next conversion.
                converter.CodePage = Settings.Instance.CFG.CodePage;
                converter.Delta = Settings.Instance.CFG.Delta;
                converter.StartWaveMks = Settings.Instance.CFG.StartWaveMks;
                converter.ConvertLisToGDT(LIS_Reader, DestPath, mnem);
                // Restores the bar's range of 1000, the value the designer sets and the scale the
                // progress handler clamps against. Convert_GDF2GDT changes this range.
                progressBar.Maximum = 1000;
            }
        }

        /// <summary>
        /// Отображает данные таблицы формат во вкладке Спецификации.
        /// 
        /// </summary>
        /// <param name="d">Входящее значение GDFReader.</param>
        private void FillFormatSpeclistView(GDFReader d)
        {
            // GDF variant of the spec table: approximate depth step rounded to 2 places, frame
            // size, channel count and depth range. For example MinDepth 1000 and MaxDepth 1500
            // give "1000 - 1500".
            LISFormatSpec_listView.Items.Clear();
            ListView.ListViewItemCollection col = LISFormatSpec_listView.Items;
            col.Add(Make2ColItem("Шаг глубины (примерно)", Math.Round(d.Step, 2)));
            col.Add(Make2ColItem("Размер кадра данных", d.Header.DataSize));
            col.Add(Make2ColItem("Кол-во каналов", d.Header.ChanelInfo.Count));
            col.Add(Make2ColItem("Диапазон глубин", d.MinDepth + " - " + d.MaxDepth));
            foreach (ColumnHeader ch in LISFormatSpec_listView.Columns)
            {
                ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// Перезагружает таблицу ComboBox записями 34-ых данных.
        /// 
        /// </summary>
        /// <param name="header"></param>
        private void FillDataSelectComboBox(GDFHeader header)
        {
            // A GDF file always offers exactly these two entries. Their text must match the case
            // labels in Block34_Data_Select_comboBox_SelectedIndexChanged.
            Block34DataSelect_comboBox.Items.Clear();
            Block34DataSelect_comboBox.Items.Add("ServerVaribles");
            Block34DataSelect_comboBox.Items.Add("Party");
            // Index 1 selects "Party" at open. Because the box was cleared, this assignment raises
            // SelectedIndexChanged, which fills the data table.
            Block34DataSelect_comboBox.SelectedIndex = 1;
        }

        /// <summary>
        /// Перегружет таблицу Listview 34-ыми данными.
        /// 
        /// </summary>
        /// <param name="list">Входящее значение datum</param>
        private void FillListWiewWith34Data(List<TclElement> list)
        {
            Block34Data_listView.Items.Clear();
            Block34Data_listView.Columns.Clear();
            // GDF variables always get the same two columns, unlike LIS blocks whose columns come
            // from the file.
            Block34Data_listView.Columns.Add("Name");
            Block34Data_listView.Columns.Add("Value");

            foreach (TclElement tcl in list)
            {
                // Curly braces are stripped from both ends of the name. For example "{Well}" shows
                // as "Well".
                ListViewItem item = new ListViewItem(tcl.Name.Trim(new char[] { '}', '{' }));
                item.SubItems.Add(tcl.VarList);
                Block34Data_listView.Items.Add(item);
            }
            foreach (ColumnHeader ch in Block34Data_listView.Columns)
            {
                ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// Заполняет таблицу TableFrameFormat данными из файла.
        /// 
        /// </summary>
        /// <param name="header">Входящее значение header</param>
        private void FillFrameFormatListView(GDFHeader header)
        {
            // One row per GDF channel: name, byte size and data type. Unlike the LIS table, no row
            // is pre-checked or coloured.
            LISFrameFormat_listView.Items.Clear();
            foreach (GDFChanelInfo info in header.ChanelInfo)
            {
                ListViewItem lvi = new ListViewItem(info.Name);
                lvi.SubItems.Add(info.DataSize.ToString());
                lvi.SubItems.Add(info.DataType.ToString());
                LISFrameFormat_listView.Items.Add(lvi);
            }
            // Only the name column is sized to content here.
            LISFrameFormat_listView.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// Открывает файл в формате GDF.
        /// 
        /// </summary>
        /// <param name="fileName">Путь к файлу.</param>
        private void OpenGDF(string fileName)
        {
            // FileMode and CurrentFileName change only after the GDFReader constructor succeeds.
            try
            {
                Cursor = Cursors.WaitCursor;
                ClearForm();
                File_Name_label.Text = fileName;
                // The constructor reads the file. The header and frame data used below are
                // available right after it.
                GDF_Reader = new GDFReader(fileName);
                // FileMode is set before FillDataSelectComboBox, whose index change raises the
                // handler that branches on FileMode.
                FileMode = ConvertFileMode.GDF;
                
                FillFrameFormatListView(GDF_Reader.Header);
                FillFormatSpeclistView(GDF_Reader);
                // Зваполняем комбобокс
                FillDataSelectComboBox(GDF_Reader.Header);
                // For GDF the frame count is the number of loaded data records. The LIS record
                // count box is left empty.
                FramesCount_textBox.Text = GDF_Reader.Data.Count.ToString();
                CurrentFileName = fileName;
            }
            catch (GDFException ex)
            {
                // Only GDFException is handled. On that error the form is cleared and FileMode
                // becomes None, so no GDT export runs on a half-opened file.
                System.Windows.Forms.MessageBox.Show("Не удалось открыть файл\r\n" + ex.Message, this.Text);
                ClearForm();
                FileMode = ConvertFileMode.None;
            }
            finally
            {
                // The cursor is restored on every path.
                Cursor = Cursors.Arrow;
            }
        }
       
        /// <summary>
        /// Конвертирует открытый файл в формат GDT.
        /// 
        /// </summary>
        /// <param name="DestPath"></param>
        private void Convert_GDF2GDT(string DestPath)
        {
            // Writes one GDT file per checked channel of the open GDF file into DestPath.
            try
            {
                List<GDFChanelInfo> chanelList = new List<GDFChanelInfo>();
                // The bar is rescaled to one step per checked channel. For example 3 checked
                // channels give Maximum 3, and the bar advances by 1 after each file.
                progressBar.Value = 0; progressBar.Maximum = 0;
                foreach (ListViewItem lvi in LISFrameFormat_listView.Items)
                {
                    if (lvi.Checked)
                    {
                        // Channel info is looked up by the row's name text, which
                        // FillFrameFormatListView took from the same header.
                        chanelList.Add(GDF_Reader.Header.GetChanelInfo(lvi.Text));
                        progressBar.Maximum += 1;
                    }
                }
                // With no checked rows nothing is written. The finally block still resets the bar
                // and label.
                if (chanelList.Count == 0)
                {
                    MessageBox.Show("Выберите данные для преобразования", this.Text);
                    return;
                }
                Cursor = Cursors.WaitCursor;

                foreach (GDFChanelInfo info in chanelList)
                {
                    State_Label.Text = "Преобразование " + info.Name;
                    // Lets the label and progress bar repaint between channels, because the whole
                    // loop runs on the UI thread.
                    Application.DoEvents();
                    // The output name is DestPath + channel name + ".gdt", so DestPath must end
                    // with a separator. The depth step comes from the DepthStepGDF setting, cast
                    // to double.
                    GDF_Reader.WriteGdt(info, DestPath + info.Name + ".gdt", (double)Settings.Instance.CFG.DepthStepGDF);
                    progressBar.Value += 1;
                }
                MessageBox.Show("Файлы успешно преобразованы.");
            }
            catch (GDFException ex)
            {
                // Only GDFException is reported here. The finally block resets the bar, the label
                // and the cursor in every case.
                MessageBox.Show("Не удалось преобразовать файл\r\n" + ex.Message, this.Text);
            }
            finally
            {
                progressBar.Value = 0;
                State_Label.Text = string.Empty;
                Cursor = Cursors.Arrow;
           }

        }
      
        /// <summary>
        /// Заполняет таблицу FilesGDT данными открытых GDT файлов.
        /// 
        /// </summary>
        private void FillGDTFileslistView()
        {
            // Rebuilds the whole table from converter.GDTReaders after every add. Row order
            // follows the reader list.
            GDTFiles_listView.Items.Clear();
            foreach (GDTReader r in converter.GDTReaders)
            {
                ListViewItem lvi = new ListViewItem(System.IO.Path.GetFileName(r.FileName));
                lvi.SubItems.Add(r.Type);
                lvi.SubItems.Add(r.DataSize.ToString());
                lvi.SubItems.Add(r.DataCount.ToString());
                // Depth column as roof, foot and step. For example 1000, 1200 and 0.1 give "1000 -
                // 1200  (0.1)".
                lvi.SubItems.Add(string.Format("{0} - {1}  ({2})", r.Params.Roof, r.Params.Foot, r.Params.Step));
                GDTFiles_listView.Items.Add(lvi);
            }

        }

        /// <summary>
        /// Реализует открытие файлов в формате GDT.
        /// 
        /// </summary>
        private void Open_GDT_Files()
        {
            // Several files may be chosen. The converter receives all of them at once, then the
            // table is rebuilt.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "GDT files (*.gdt)|*.gdt|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "gdt";
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                converter.Add_GTD_Files(new List<string>(openFileDialog.FileNames));
                FillGDTFileslistView();
            }
        }

        /// <summary>
        /// Конвертирует файлы в формат Lis.
        /// 
        /// </summary>
        /// <param name="defExt"></param>
        private void ConvertGDT(string defExt)
        {
            // A null or empty reader list stops the export before any dialog. This also guarantees
            // ConvertToGDF finds at least one reader.
            if (converter.GDTReaders == null || converter.GDTReaders.Count == 0)
            {
                MessageBox.Show("Нет файлов для конвертирования.", FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The defExt argument only preselects the filter: "gdf" selects the second entry and
            // anything else the first.
            SaveFileDialog openFileDialog = new SaveFileDialog();
            openFileDialog.Filter = "LIS files (*.lis)|*.lis|GDF files (*.gdf)|*.gdf";
            openFileDialog.DefaultExt = defExt;
            openFileDialog.FilterIndex = defExt == "gdf" ? 2 : 1;
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            // The extension actually typed decides the output. GDF goes to ConvertToGDF. Any other
            // extension, not only LIS, goes to ConvertGDTToLIS.
            string ext = Path.GetExtension(openFileDialog.FileName).ToUpper().Trim('.');
            if (ext == "GDF") 
            {
                ConvertToGDF(openFileDialog.FileName);
            }
            else
            {
                converter.ConvertGDTToLIS(openFileDialog.FileName);
            }


        }

        /// <summary>
        /// При завершении фоновой операции.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shared completion handler for both workers. Each GDT reader's array is closed first,
            // then the main controls are re-enabled and the cancel button disabled.
            foreach (GDTReader r in converter.GDTReaders)
                r.CloseArray();
            Main_tabControl.Enabled = true;
            Main_menuStrip.Enabled = true;
            Cancel_button.Enabled = false;
            Cursor = Cursors.Arrow;
            // An error takes priority over cancellation. LIS and GDT exceptions get their own
            // message text, and any other error gets a general one.
            if (e.Error != null)
            {
                if (e.Error is LISException) MessageBox.Show("Ошибка работе с LIS.\r\n" + e.Error.Message, FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (e.Error is GDTException) MessageBox.Show("Ошибка при работе с GDT.\r\n" + e.Error.Message, FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else MessageBox.Show("Во время выполнения операции произошла ошибка.\r\n" + e.Error.Message, FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Cancelled) MessageBox.Show("Операция отменена.", FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                // Only the LIS-to-GDT worker's result is used: it is taken as a list of file paths
                // and placed on the clipboard through Utils.CopyGDTToClipboard.
                if (sender == LIS2GDT_backgroundWorker) Utils.CopyGDTToClipboard(e.Result as List<string>);
                MessageBox.Show("Операция выполнена.", FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // The bar and status label are reset in all three outcomes.
            progressBar.Value = 0;            
            State_Label.Text = string.Empty;
        }

        /// <summary>
        /// Событие конвертации.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A string UserState is shown as the status text. Other payloads are ignored.
            if (e.UserState is string) State_Label.Text = e.UserState as string;
            // The reported value is clamped to the bar's range rather than passed through. For
            // example 1200 with Maximum 1000 shows 1000, and -5 shows Minimum.
            if (e.ProgressPercentage > progressBar.Maximum) progressBar.Value = progressBar.Maximum;
            else if (e.ProgressPercentage < progressBar.Minimum) progressBar.Value = progressBar.Minimum;
            else  progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Удяляет список GDT файлов.
        /// 
        /// </summary>
        private void Clear_GDT_List()
        {
            // Empties the converter's reader list and the table that mirrors it. The null check
            // covers a converter that has no list yet.
            if (converter.GDTReaders != null) converter.GDTReaders.Clear();
            GDTFiles_listView.Items.Clear();
        }
        
        /// <summary>
        /// Конвертирует в формат GDF.
        /// 
        /// </summary>
        /// <param name="gdfFileName">Имя GDF файла.</param> 
        private void ConvertToGDF(string gdfFileName)
        {
            // Builds a GDF file frame by frame from all loaded GDT readers on the UI thread. It
            // optionally gzips the result with 7-Zip.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // The 7-Zip path is taken from the executable's own folder, not from AppDir.
                string pathToExe = Path.GetDirectoryName(Application.ExecutablePath);
                string pathTo7Zip = pathToExe + "\\bin\\7z.exe";
                // When archiving, the raw GDF is first written to the temp folder under the target
                // name plus ".temp".
                string tempFileName = Path.GetTempPath() + Path.GetFileName(gdfFileName) + ".temp";
                this.State_Label.Text = "Преобразование";

                // The depth step comes from the first reader only, and the depth range from the
                // converter's LIS_Roof and LIS_Foot.
                decimal step = (decimal)converter.GDTReaders[0].Params.Step;
                decimal depth = (decimal)converter.LIS_Roof;
                // Frame count includes both ends and truncates toward zero. For example roof 1000,
                // foot 1010 and step 0.1 give 10/0.1+1 = 101 frames. Depth is kept as decimal, so
                // adding 0.1 101 times stays exact.
                int framesCount = (int)(((decimal)(converter.LIS_Foot - converter.LIS_Roof)/step)+1m);


                //файл целиком
                GDWriter GD = new GDWriter();
                // Each reader adds one channel of the matching type, in reader order. Each
                // reader's array is then opened for the per-frame reads below.
                foreach (GDTReader reader in converter.GDTReaders)
                {
                    switch (reader.Params.Format)
                    {
                        case 1:
                            GD.Header.AddChanel(reader.Params.Caption, GDFDataType.Int32, 0);
                            break;
                        case 3:
                            // Array length from the reader's Begin, End and Delta, both ends
                            // included. For example Begin 0, End 100 and Delta 2 give 51 values.
                            // The same parameters are also passed to SetAkkParams.
                            int szData = (int)((reader.Params.End - reader.Params.Begin)/reader.Params.Delta+1);
                            GD.Header.AddChanel(reader.Params.Caption, GDFDataType.FLOAT, szData);
                            GD.Header.SetAkkParams((int)reader.Params.Begin, (int)reader.Params.End, (int)reader.Params.Delta);
                            break;
                        case 5:
                            GD.Header.AddChanel(reader.Params.Caption, GDFDataType.FLOAT, 270);
                            break;
                        default:
                            // Any other format stops the export. The ArgumentException catch below
                            // turns this into a message box.
                            throw new ArgumentException("Формат не поддерживается: " + reader.Params.Format);
                        
                    }
                    reader.OpenArray();
                }

                // Progress here is in whole percent.
                progressBar.Maximum = 100;
                GD.Header.Source = "WinLog";
                // All channels must be added before MakeScripts and WriteHeader, because the
                // header, and Header.DataSize used for every frame, depend on them.
                GD.Header.MakeScripts();

                if (Settings.Instance.CFG.ArcGDF)
                    GD.WriteHeader(tempFileName);
                else
                    GD.WriteHeader(gdfFileName);
                // One frame per depth step. Each frame is a fresh buffer of exactly
                // Header.DataSize bytes: the float depth, then each reader's values in channel
                // order.
                for (int i = 0; i < framesCount; i++)
                {
                    byte[] data = new byte[GD.Header.DataSize];
                    MemoryStream ms = new MemoryStream(data);
                    BinaryWriter bw = new BinaryWriter(ms);
                    bw.Write((float)depth);
                    foreach (GDTReader reader in converter.GDTReaders)
                    {
                        // Each reader supplies its values for this depth in the byte layout its
                        // channel declared.
                        bw.Write(reader.GetDataForGDF((double)depth));
                    }
                    GD.WriteFrame(data);
                    depth += step;
                    // The bytes written must fill the frame buffer exactly. Any mismatch between
                    // the declared channel sizes and the data written stops the export with an
                    // InvalidOperationException, which is not caught here.
                    if (ms.Position != data.Length) throw new System.InvalidOperationException("Не совпадает размер даннх!");
                    // Percent done, truncated. For example i = 50 of 101 frames gives 49. The bar
                    // is set only when the value changes.
                    int per = (int)(((float)100 * i)/framesCount);
                    if(progressBar.Value != per)
                        progressBar.Value = per;
                    // Keeps the window responsive and repainted during the loop.
                    Application.DoEvents();

                }
                // The GDF file is closed and every reader's array closed before any archiving
                // starts.
                GD.Close();

                foreach (GDTReader reader in converter.GDTReaders)
                {
                    reader.CloseArray();
                }

                // With ArcGDF on, an existing target is deleted, then 7-Zip is run with arguments
                // "a -tgzip target temp" to pack the temp file into the chosen name. The method
                // waits for it to exit, then deletes the temp file.
                if (Settings.Instance.CFG.ArcGDF)
                {
                    if (File.Exists(gdfFileName)) File.Delete(gdfFileName);
                    this.State_Label.Text = "Архивирование файла (может занять несколько минут).";
                    Application.DoEvents();
                    string tarCmds = "a -tgzip \"" + gdfFileName +"\" \"" + tempFileName + "\"";
                    using (System.Diagnostics.Process arc = System.Diagnostics.Process.Start(pathTo7Zip, tarCmds))
                    {
                        arc.WaitForExit();
                    }
                    if (File.Exists(tempFileName)) File.Delete(tempFileName);
                }
                Application.DoEvents();
                
                this.State_Label.Text = "";
                MessageBox.Show(gdfFileName + "\r\nУспешно сохранён.", this.Text);
            }
            catch (GDFException ex)
            {
                // GDFException and ArgumentException, including the unsupported-format case above,
                // are reported. The finally block resets the cursor, the status label and the bar
                // on every path.
                MessageBox.Show("Не удалось создать файл GDF \r\n" + ex.Message);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show("Не удалось создать файл GDF \r\n" + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                State_Label.Text = string.Empty;
                progressBar.Value = 0;
            }


        }

        #endregion

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes the main form.
            this.Close();
        }

        /// <summary>
        /// Производит назначение действия кнопки открыть LIS файл.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Open_LIS_File_button_Click(object sender, EventArgs e)
        {
            // Switches to the LIS tab before the file dialog, because the loaded file is shown
            // there. The toolbar button and the menu item both lead here.
            Main_tabControl.SelectedTab = LIS2GDTtabPage;
            OpenFile();
        }

        /// <summary>
        /// Определяет действие при нажатии кнопки назначить конвертированию в GDT.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Convert_LIS2GDT_button_Click(object sender, EventArgs e)
        {
            // Shows the LIS tab, then exports to the folder from panel.ini, with the
            // program-folder fallback.
            Main_tabControl.SelectedTab = LIS2GDTtabPage;
            SaveGDT2WorkTable();
        }

        /// <summary>
        /// Определяет действие при нажатии кнопки справки.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Help_ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Определяет действие при нажатии строки маню справка/о программе.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the About window modally.
            About_Form form = new About_Form();
            form.ShowDialog();
        }

        /// <summary>
        /// Определяет действие при нажатии строки конвиртации в GDT с сохранением GDT в папку с программой.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveGDT2ProgramPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports the open file into the GDT subfolder under AppDir.
            SaveGDT2ProgramFolder();
        }

        /// <summary>
        /// Определяет действие при нажатии строки конвиртации в GDT с сохранением GDT в рабочую папку.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveGDT2WorkTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports the open file to the current desktop folder, if panel.ini names one.
            SaveGDT2WorkTable();
        }

        /// <summary>
        /// Определяет действие при получение фокуса строкой меню. При этом идет проверка последнего сохраненного GDT файла.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuStrip_MenuActivate(object sender, EventArgs e)
        {
            // Runs each time the menu bar is activated and re-reads panel.ini. The desktop menu
            // item therefore reflects the current file.
            string temppath = Path.GetTempPath();
            string panelIni = temppath + "panel.ini";
            INIData DataIni = new INIData(panelIni);
            //Проверяет наличие рабочего стола
            string tablePath = DataIni.GetValue("TablePath");
            string tableName = DataIni.GetValue("TableName");
            // With no TableName the item is disabled and shows the plain caption. Otherwise it is
            // enabled and the desktop name is added in brackets.
            if (tableName == "")
            {
                SaveGDT2WorkTable_ToolStripMenuItem.Text = "Сохранить GDT на текущий рабочий стол";
                SaveGDT2WorkTable_ToolStripMenuItem.Enabled = false;
            }
            else
            {
                SaveGDT2WorkTable_ToolStripMenuItem.Enabled = true;
                SaveGDT2WorkTable_ToolStripMenuItem.Text = "Сохранить GDT на текущий рабочий стол (" + tableName + ")";
            }
         }

        /// <summary>
        /// Определяет действие при нажатии строки "вставить из буфера".
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Paste_From_Clipboarf_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches to the GDT tab. The paste adds files only when the clipboard yields a
            // non-null list, and otherwise warns the user.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            List<string> files = Utils.GetGDTFromClipboard();
            if (files != null)
            {
                // Pasted files are added to the same reader list as files opened by dialog, then
                // the table is rebuilt.
                this.converter.Add_GTD_Files(files);
                FillGDTFileslistView();
            }
            else MessageBox.Show("Буфер обмена не содержит файлов GDT.", FormCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Определяет действие при нажатии строки "Копировать в буфер".
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_To_Clipboard_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Puts the paths of every reader in the list on the clipboard, in list order.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            List<string> files = new List<string>();
            foreach (GDTReader reader in converter.GDTReaders)
            {
                files.Add(reader.FileName);
            }
            Utils.CopyGDTToClipboard(files);
        }

        /// <summary>
        /// The two drop-down items behave like radio buttons: choosing one checks it, unchecks the
        /// other, and exports there at once. The designer starts with the desktop option checked.
        /// </summary>
        private void Save_To_WT_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save_To_WT_toolStripMenuItem.Checked = true;
            Save_TO_Cur_Dir_toolStripMenuItem.Checked = false;
            SaveGDT2WorkTable();
        }

        /// <summary>
        /// Chooses the program folder as the export target and exports there at once.
        /// </summary>
        private void Save_TO_Cur_Dir_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save_To_WT_toolStripMenuItem.Checked = false;
            Save_TO_Cur_Dir_toolStripMenuItem.Checked = true;
            SaveGDT2ProgramFolder();
        }

        /// <summary>
        /// The main part of the split button repeats the export to whichever target was chosen
        /// last.
        /// </summary>
        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {
            if (Save_To_WT_toolStripMenuItem.Checked) SaveGDT2WorkTable();
            else SaveGDT2ProgramFolder();
        }

        /// <summary>
        /// .При нажатии кнопки Добавить GDT.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_GDT_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches to the GDT tab and adds GDT files through the dialog.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            Open_GDT_Files();
        }

        /// <summary>
        /// При нажатии кнопки конвертировать в LIS.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertGDT2LISToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the save dialog with the LIS filter preselected.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            ConvertGDT("lis");
        }

        /// <summary>
        /// При нажатии кнопки конвертировать в GDF.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void конвертироватьВGDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as the LIS export, but with the GDF filter preselected.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            this.ConvertGDT("gdf");
        }

        /// <summary>
        /// При нажатии кнопки удалить из списка.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clear_GDT_Files_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Switches to the GDT tab and empties both the converter's list and the table.
            Main_tabControl.SelectedTab = GDT2LIStabPage;
            Clear_GDT_List();
        }

        /// <summary>
        /// При нажатии кнопки выделить все.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Select_All_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks every row of the channel table, so the next export writes all channels.
            Main_tabControl.SelectedTab = LIS2GDTtabPage;
            foreach (ListViewItem lvi in LISFrameFormat_listView.Items)
            {
                // This also checks rows that FillFrameFormatListView marked red, whose value count
                // is 0.
                lvi.Checked = true;
            }

        }

        /// <summary>
        /// При нажатии кнопки Отменить.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDT_Cancel_button_Click(object sender, EventArgs e)
        {
            // Only a running worker is asked to stop. CancelAsync is a request that the worker
            // must notice; the completion handler then reports the cancellation.
            if (GDT2LIS_backgroundWorker.IsBusy) GDT2LIS_backgroundWorker.CancelAsync();
            if (LIS2GDT_backgroundWorker.IsBusy) LIS2GDT_backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// При нажатии кнопки Сервис/ Предпочтения.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Settings_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits the object returned by GetClone. Only on OK is that object assigned
            // to Settings.Instance.CFG and saved. Later conversions read the new values from
            // Settings.Instance.CFG.
            ConfigForm form = new ConfigForm(Settings.Instance.CFG.GetClone());
            if (form.ShowDialog() == DialogResult.OK)
            {
                Settings.Instance.CFG = form.SelectedObject as Config;
                Settings.Instance.Save();
            }

        }
    }
}
