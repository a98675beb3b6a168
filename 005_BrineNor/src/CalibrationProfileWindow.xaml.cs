/*
 * Edits one calibration profile and stores its results. The user adds curves from the Planshet,
 * enters a physical value for each step, runs a calibration in a child window on cloned objects,
 * and picks a result type: raw points or a polynomial fit. Save writes each curve's result into
 * the Planshet curve and into a per-source ".constants" file under the device Number, then saves
 * the Planshet. The same data can be exported as a text report or written into an Excel template
 * at addresses taken from Calibration.Params. Number must be non-empty before saving or exporting
 * to Excel.
 */
using Brideno;
using Brideno.Office;
using Brideno.Registration;
using RalnoRia;
using BrineNor.Windows;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

namespace BrineNor
{
    public partial class CalibrationProfileWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Calibration. The property setter raises PropertyChanged, so bindings
        /// follow when StartCalibration replaces the whole instance.
        /// </summary>
        private Calibration _Calibration;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Device numbers found in the constants file of the first calibrated curve's source.
        /// FillNumbers clears and refills this same collection instance, so any list bound to it
        /// stays attached.
        /// </summary>
        public ObservableCollection<string> Numbers { get; set; } = new ObservableCollection<string>();

        private bool CalibrationChanged;
        /// <summary>
        /// Starts empty, so Save and SaveToExcell refuse to run until FillNumbers or the user
        /// supplies a number.
        /// </summary>
        private string _Number = "";

        /// <summary>
        /// Planshet and PriborConfig are assigned before FillNumbers, which reads Planshet.
        /// DataContext is set last, once all state is in place.
        /// </summary>
        public CalibrationProfileWindow(Calibration instance, Planshet plt, PriborConfig cfg)
        {
            InitializeComponent();

            OpenWindowsHelper.LimitWindowHeight(this);


            this.Planshet = plt;
            this.PriborConfig = cfg;

            this.Title = ("Calibration profile – " + instance.Name).Loc("Профиль калибровки - " + instance.Name);
            this.Calibration = instance;

            ResultType_comboBox.Items.Add("Calibration points".Loc("Точки калибровки", "Kalibrovka nöqtələri"));
            ResultType_comboBox.Items.Add("a*x");
            ResultType_comboBox.Items.Add("a*x+b");
            ResultType_comboBox.Items.Add("a*x^2+b*x+c");
            ResultType_comboBox.Items.Add("a*x^3+b*x^2+c*x+d");

            // Set only when the stored SaveResultMode text equals a combo item's text. For
            // example, "a*x+b" selects the third item, index 2. A null or unmatched mode is
            // replaced by the first item, the calibration-points entry.
            bool diff = false;
            if (Calibration.SaveResultMode != null)
            {
                var lst2 = ResultType_comboBox.Items;
                foreach (var itm in lst2)
                {
                    if (Calibration.SaveResultMode.ToString() == itm.ToString())
                    {
                        ResultType_comboBox.SelectedItem = itm;
                        diff = true;
                    }
                }
            }
            if (!diff)
            {
                Calibration.SaveResultMode = (string)ResultType_comboBox.Items[0];
            }

            FillNumbers();
            this.DataContext = this;
        }

        private void FillNumbers()
        {
            FillNumbers_byProfile();
        }

        /// <summary>
        /// Uses only the first curve in the profile. It finds the Planshet curve with that name and
        /// reads ConstPath + ConstantSourse + ".constants". For example, source "X" gives ConstPath
        /// + "X.constants". If there is no curve, no matching name or no file, Numbers and Number
        /// stay unchanged. Otherwise Number becomes the number the Planshet stores for that source.
        /// </summary>
        private void FillNumbers_byProfile()
        {
            if (this.Planshet != null && this.Calibration != null)
            {
                var curName = this.Calibration.ClbCollection.Collection.Select(cal => cal.Name).FirstOrDefault();
                if (curName != null)
                {
                    var curve = this.Planshet.LineCurves.FirstOrDefault(c => c.Name == curName);
                    if (curve != null)
                    {
                        var const_path = RegPaths.ConstPath + curve.ConstantSourse + ".constants";
                        if (File.Exists(const_path))
                        {
                            var consts = ConstantsCollection.FromFile(const_path);
                            Numbers.Clear();
                            foreach (var number in consts.Collection.Select(c => c.Number))
                            {
                                Numbers.Add(number);
                            }
                            Number = Planshet.PriborNumber.GetNumber(curve.ConstantSourse);
                        }
                    }
                }
            }
        }

        public Planshet Planshet { get; set; }
        public PriborConfig PriborConfig { get; set; }

        public Calibration Calibration
        {
            get { return this._Calibration; }
            set
            {
                this._Calibration = value;
                OnPropertyChanged("Calibration");
            }
        }

        /// <summary>
        /// Only selected LineCurve objects are added. Each becomes a new CurveClb named by the
        /// object's ToString and sized to the current StepCount. Items.Refresh redraws the list box
        /// so the new entries appear.
        /// </summary>
        private void AddCurvesButton_Click(object sender, RoutedEventArgs e)
        {
            if (Planshet == null) return;

            ItemsSelectionWindow wnd = new ItemsSelectionWindow(this.Planshet.LineCurves, false);
            wnd.Owner = this;
            if (wnd.ShowDialog() == true)
            {
                foreach (var obj in wnd.SelectedObjects)
                {
                    if (obj is LineCurve)
                    {
                        var curve = new CurveClb(obj.ToString(), this.Calibration.StepCount);
                        this.Calibration.ClbCollection.Collection.Add(curve);
                        CalibrationChanged = true;
                    }
                }
                CurvesListBox.Items.Refresh();
            }
        }

        /// <summary>
        /// The setter goes through SetStepCount rather than assigning a field, leaving the step
        /// resizing to Calibration.
        /// </summary>
        public int StepCount
        {
            get { return this.Calibration.StepCount; }
            set
            {
                this.Calibration.SetStepCount(value);
            }
        }

        /// <summary>
        /// The first curve's step values serve as the template for the dialog, for example "Step 1"
        /// to "Step 3" for three steps. After OK, the edited values are read back from the same
        /// list objects and copied by index into every curve. This requires each curve to have at
        /// least as many steps as the first.
        /// </summary>
        private void SetValusButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Calibration.ClbCollection.Collection.Count > 0)
            {
                var phisValues = this.Calibration.ClbCollection.Collection[0].CalibrationInfo.Select(c => c.PhisValue).ToArray();
                var lst = new List<PhisValueItem>();
                for (int i = 0; i < phisValues.Length; i++)
                {
                    lst.Add(new PhisValueItem() { Name = "Step ".Loc("Шаг ") + (i + 1).ToString(), Value = phisValues[i], Index = i });
                }
                var wnd = new EnterClbValuesWindow(lst);
                wnd.Owner = Window.GetWindow(this);
                if (wnd.ShowDialog() == true)
                {
                    for (int i = 0; i < lst.Count; i++)
                    {
                        foreach (var item in this.Calibration.ClbCollection.Collection)
                        {
                            item.CalibrationInfo[i].PhisValue = lst[i].Value;
                            item.CalibrationInfo[i].PhisValueName = lst[i].Name;
                        }
                    }
                }
            }
            else
            {
                MessageBoxWindow.WarningMessage(this, "Add curves for calibration".Loc("Добавьте кривые для калибровки"));
            }
        }

        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// One editable row for EnterClbValuesWindow. Index is the zero-based step position, and
        /// Name is the label later stored as PhisValueName.
        /// </summary>
        public class PhisValueItem
        {
            public string Name { get; set; }
            public int Index { get; set; }
            public double Value { get; set; }
        }

        /// <summary>
        /// Saves only the profile. Curve constants, the constants files and the Planshet are left
        /// untouched; Save below updates those.
        /// </summary>
        private void SaveProfileButton_Click(object sender, RoutedEventArgs e)
        {
            Calibration.Save();
        }

        /// <summary>
        /// Index 0 stores an enabled copy of the curve's calibration table and leaves the
        /// coefficient collection as it was. Any other choice fits the curve using the lowercased
        /// combo text, replaces the coefficients, renames each through the params and rounds it
        /// when MacDecimal is set. For example, 1.23456 with MacDecimal 2 becomes 1.23. The
        /// calibration table is then disabled and emptied, so only coefficients remain. A null fit
        /// leaves consts unchanged.
        /// </summary>
        private void SetClbResult(CurveConstants consts, CurveClb clb, CalibrationParams prm)
        {
            if (ResultType_comboBox.SelectedIndex == 0)
            {
                consts.Calibration = clb.CloneXml() as CurveClb;
                consts.Calibration.Enabled = true;
                return;
            }

            var rslt = clb.GetMetrConstants(ResultType_comboBox.Text.ToLower());
            if (rslt != null)
            {
                consts.Collection = rslt.Collection;
                foreach (Constant c in consts.Collection)
                {
                    c.Name = prm.RenameConst(c.Name);
                    if (prm.MacDecimal != null)
                    {
                        c.Value = Math.Round(c.Value, (int)prm.MacDecimal.Value);
                    }
                }
                consts.Calibration.Enabled = false;
                consts.Calibration.CalibrationInfo = new ClbEntry[0];
            }
        }

        /// <summary>
        /// Returns false when Number is empty or Calibration.Save fails; nothing else is written in
        /// either case. Otherwise each profile curve is matched by name to Planshet curves. Each
        /// match is updated twice: once in the Planshet's own constants and once in the constants
        /// file entry for this Number. The Planshet is saved after all curves are processed.
        /// </summary>
        private bool Save()
        {
            if (Number.Length == 0)
            {
                var msg = "Enter device number".Loc("Укажите номер прибора", "Cihazın nömrəsini göstərin");
                MessageBoxWindow.WarningMessage(this, msg, Title);
                return false;
            }
            if (Calibration.Save())
            {
                Calibration.DeviceNumber = Number;
                // Holds the source of a curve that already had one. With several such curves the
                // last one wins. Curves that receive PriborName as their default source do not set
                // it.
                string sourcename = null; ;
                foreach (var clb in Calibration.ClbCollection.Collection)
                {
                    foreach (var curve in Planshet.LineCurves)
                    {
                        if (clb.Name == curve.Name)
                        {
                            curve.CalibrationFile = Calibration.Name;
                            if (curve.ConstantSourse == null || curve.ConstantSourse.Length == 0)
                            {
                                curve.ConstantSourse = Planshet.PriborName;
                            }
                            else
                            { 
                                sourcename = curve.ConstantSourse;
                            }
                            SetClbResult(curve.Constants, clb, Calibration.Params);

                            // The path is built after the possible default above, so a curve
                            // without a source writes to the file named after PriborName.
                            var const_path = RegPaths.ConstPath + curve.ConstantSourse + ".constants";
                            ConstantsCollection consts;
                            if (File.Exists(const_path))
                            {
                                consts = ConstantsCollection.FromFile(const_path);
                            }
                            else
                            {
                                consts = new ConstantsCollection();
                            }
                            // Reuses this device's stored constants for the curve when they exist,
                            // so other curves and numbers in the file are kept. The entry is
                            // stamped with the current time, and the file is saved once per
                            // matched curve.
                            var const_curve = consts.GetCurveConstants(Number, curve.Name);
                            if (const_curve == null)
                            {
                                const_curve = new CurveConstants(curve.Name);
                            }
                            SetClbResult(const_curve, clb, Calibration.Params);
                            consts.SetCurveConstants(Number, const_curve, null, DateTime.Now);
                            consts.Save(const_path);
                        }
                    }
                }
                Planshet.Save();

                // Default is updated on every successful save. The per-source number is set only
                // when some curve already had a source.
                Planshet.PriborNumber.Default = Number;
                if (sourcename != null)
                {
                    Planshet.PriborNumber.SetNumber(sourcename, Number);
                }

                CalibrationChanged = false;

                // Rereads the numbers, since the constants file may now contain the newly saved
                // one.
                FillNumbers();

                MessageBoxWindow.InfoMessage(
                    this,
                    "Calibrations for tool №".Loc("Калибровочные данные для прибора №", "№-li cihaz üçün, kalibrovka məlumatları ") + Number
                         + " saves".Loc(" сохранены"),
                    Calibration.Name);
                return true;
            }
            return false;
        }

        private void SaveToMetrologyButton_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel leaves Calibration.Params untouched. The clone
        /// replaces it only on OK.
        /// </summary>
        private void AdditionalParamsButton_Click(object sender, RoutedEventArgs e)
        {
            var prms = Calibration.Params.CloneXml();
            var wnd = new PropertyGridWindow(prms, true) { Owner = this, Title = "Additional parameters".Loc("Дополнительные параметры") };
            if (wnd.ShowDialog() == true)
            {
                Calibration.Params = prms as CalibrationParams;
                //Потому что нужно обновить по прибору
                IstGroupBox.GetBindingExpression(UIElement.VisibilityProperty)?.UpdateTarget();
            }
        }

        /// <summary>
        /// Writes one section per curve. Coefficients are included only when the result type is not
        /// raw points, and only when the fit for SaveResultMode returns at least one. The file is
        /// written in code page 1251.
        /// </summary>
        private void SaveToTXTButton_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Profile: ".Loc("Профиль: ") + Calibration.Name);
            sb.AppendLine("Tool number: ".Loc("Номер прибора: ") + Number);
            foreach (var clb in Calibration.ClbCollection.Collection)
            {
                sb.AppendLine("Method: ".Loc("Метод: ") + clb.Name);
                sb.AppendLine();
                sb.AppendLine("Calibration results:".Loc("Результаты калибровки:"));
                sb.AppendLine(clb.ToReportTable());
                if (ResultType_comboBox.SelectedIndex != 0)
                {
                    //Результат в зависимости от GetMetrConstants
                    var rslt = clb.GetMetrConstants(Calibration.SaveResultMode);
                    if (rslt != null && rslt.Collection.Count > 0)
                    {
                        sb.AppendLine("Dependency:".Loc("Зависимость:"));
                        sb.AppendLine(Calibration.SaveResultMode);
                        sb.AppendLine();
                        sb.AppendLine("Computed coefficients:".Loc("Полученные коэффициенты:"));
                        foreach (var c in rslt.Collection)
                        {
                            sb.AppendLine(c.Name + " = " + c.Value.ToString());
                        }
                    }
                }
                sb.AppendLine();
                sb.AppendLine();
            }
            var dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "Text files (*.txt)|*.txt";
            if (dlg.ShowDialog() == true)
            {
                System.IO.File.WriteAllText(dlg.FileName, sb.ToString(), Encoding.GetEncoding(1251));
            }
        }

        /// <summary>
        /// Swallows any failure of the write. A template without one of the named cells, such as
        /// "ISTCAP", therefore still gets the rest of the report. Step and coefficient cells are
        /// written directly, and their failures reach the outer catch.
        /// </summary>
        private void TrySetCell(ExcelProvider excel, string adr, string val)
        {
            try
            {
                excel[adr] = val;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The template is App/CalibrationTemplates/&lt;ExcelTemplate&gt;.xlsx. The default report
        /// is RegistrationDataPath/ClbResult/&lt;Name&gt;_№&lt;Number&gt;.xlsx, for example
        /// "Profile1_№123.xlsx". The template is copied only when the report does not exist yet, so
        /// an existing report is reopened and its cells are overwritten.
        /// </summary>
        private void SaveToExcell(bool askForFileName)
        {
            if (Number.Length == 0)
            {
                var msg = "Enter device number".Loc("Укажите номер прибора");
                MessageBoxWindow.WarningMessage(this, msg, Title);
                return;
            }

            var prm = Calibration.Params;

            if (prm.ExcelTemplate == null)
            {
                MessageBoxWindow.WarningMessage(this, "No template file specified".Loc("Не указан файл шаблона"), Title);
                return;
            }

            var templateFile = System.IO.Path.Combine(RegPaths.App, "CalibrationTemplates", prm.ExcelTemplate) + ".xlsx";

            if (File.Exists(templateFile))
            {
                var dir = System.IO.Path.Combine(RegPaths.RegistrationDataPath, "ClbResult");
                Directory.CreateDirectory(dir);
                var reportFile = System.IO.Path.Combine(dir, Calibration.Name + "_№" + Number + ".xlsx");

                if (askForFileName)
                {
                    reportFile = GlobalUI.UI.SaveFile(
                        "Please specify a file name".Loc("Укажите имя файла"),
                        "Файлы xlsx | *.xlsx",
                        null, null);
                    if (reportFile == null) return;
                }

                if (!File.Exists(reportFile))
                {
                    System.IO.File.Copy(templateFile, reportFile);
                }

                var excel = ExcelProvider.CreateProvider();
                try
                {
                    excel.OpenFile(reportFile);
                    excel.SelectSheet(prm.SheetName);

                    // Runs across all curves, so each curve's coefficients continue after the
                    // previous curve's. For example, two curves fitted with a*x+b fill cntAdres[0]
                    // to cntAdres[3]. Coefficients beyond the address list are dropped, but still
                    // counted.
                    int cnt_offset = 0;
                    foreach (var clb in Calibration.ClbCollection.Collection)
                    {
                        var phsAdr = prm.GetPhisAdreses();
                        var srcAdr = prm.GetSourceAdreses();
                        var namesAdr = prm.GetPhisNameAdreses();
                        // The named cells are rewritten for each curve, so with several curves the
                        // last curve's date and name are the ones kept.
                        TrySetCell(excel, "DATE", clb.Date.ToShortDateString());
                        TrySetCell(excel, "NUM", Number);
                        TrySetCell(excel, "TYPE", prm.ToolName);
                        TrySetCell(excel, "ZOND", clb.Name);
                        if (prm.HasIst)
                        {
                            TrySetCell(excel, "ISTCAP", "Источник");
                            TrySetCell(excel, "ISTTYPE", Calibration.IstType);
                            TrySetCell(excel, "ISTNUM", Calibration.IStNum);
                            TrySetCell(excel, "ISTACT", Calibration.IstActStr);
                        }

                        // Each step goes to the address with the same index. Steps beyond an
                        // address list are skipped for that list, and a step name is written only
                        // when it is set.
                        for (int i = 0; i < clb.CalibrationInfo.Length; i++)
                        {
                            var ci = clb.CalibrationInfo[i];
                            if (i < phsAdr.Length)
                            {
                                excel[phsAdr[i]] = ci.PhisValue.ToString();
                            }
                            if (i < srcAdr.Length)
                            {
                                excel[srcAdr[i]] = ci.SourseValue.ToString();
                            }
                            if (i < namesAdr.Length && ci.PhisValueName != null)
                            {
                                excel[namesAdr[i]] = ci.PhisValueName.ToString();
                            }
                        }

                        //Результат в зависимости от GetMetrConstants

                        var rslt = clb.GetMetrConstants(Calibration.SaveResultMode);
                        if (rslt != null && rslt.Collection.Count > 0)
                        {
                            var cntAdres = prm.GetCntAdreses();
                            foreach (var cf in rslt.Collection)
                            {
                                if (cnt_offset < cntAdres.Length)
                                {
                                    excel[cntAdres[cnt_offset]] = cf.Value.ToString();
                                }
                                cnt_offset++;
                            }
                        }
                    }
                    excel.Save(reportFile);
                    excel.Close();
                    MessageBoxWindow.InfoMessage(this,
                        "The report has been saved to the file:\r\n{reportFile}".Loc("Протокол сохранен в файл: \r\n " + reportFile),
                        Title);
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.ErrorMessage(this,
                        "Failed to export data to Excel.\r\n{ex.Message}".Loc("Не удалось передать данные в Excel\r\n" + ex.Message),
                        Title);
                }
                finally
                {
                    // Runs whether or not the export succeeded, so the workbook is released after
                    // an error as well.
                    excel.Close();
                }
            }
            else
            {
                MessageBoxWindow.ErrorMessage(this,
                    "Template file not found: {prm.ExcelTemplate}\r\nIf your template file is in the old '.XLS' format, please resave it as '.XLSX'.".Loc("Не найден файл шаблона " + prm.ExcelTemplate + "\r\nЕсли Ваш файл шаблона в старом формате '.XLS', пересохраните его в формат '.XLSX'"),
                    Title);
            }
        }
        private void SaveToExcellButton_Click(object sender, RoutedEventArgs e)
        {
            SaveToExcell(false);
        }

        private void SaveToExcellAsButton_Click(object sender, RoutedEventArgs e)
        {
            SaveToExcell(true);
        }


        /// <summary>
        /// Relays raw data arriving at this window to subscribers. StartCalibration subscribes each
        /// CalibrationWindow it opens.
        /// </summary>
        public event EventHandler<RawDataReceivedEventArgs> RawDataReceived;

        public void OnRawData(object sender, RawDataReceivedEventArgs e)
        {
            RawDataReceived?.Invoke(sender, e);
        }

        private void StartCalibration(Calibration inst)
        {
            // The child works on clones of the calibration, config and Planshet, so a cancelled
            // calibration leaves this window's objects unchanged. On OK, the whole Calibration is
            // replaced by the child's result through the notifying setter.
            var wnd = new CalibrationWindow(inst.GetClone(), PriborConfig.CloneXml() as PriborConfig, Planshet.CloneXml() as Planshet);
            this.RawDataReceived += wnd.OnRawData;
            if (wnd.ShowDialogGetOwner() == true)
            {
                Calibration = wnd.Calibration;
            }
        }

        private void StartCalibrationButton_Click(object sender, RoutedEventArgs e)
        {
            // The check applies only to fitted result types. A curve whose DataSourceType is
            // nonzero needs a DataChannel that is not blank. The names of failing curves are
            // listed one per line, and the calibration does not start.
            if (ResultType_comboBox.SelectedIndex != 0)
            {
                var noSource = "";
                foreach (CurveClb clb in this.Calibration.ClbCollection.Collection)
                {
                    if (clb.DataSourceType != 0)
                    {
                        if (clb.DataChannel == null || clb.DataChannel.Trim().Length == 0)
                        {
                            noSource += clb.Name + "\r\n";
                        }
                    }
                }

                if (noSource.Length > 0)
                {
                    var msg = 
                        "No data source name is specified for the following curves:\r\n{noDataCh}\r\nCalibration cannot be performed."
                        .Loc("Для следующих кривых не указано имя источника данных:\r\n" + noSource + "\r\nКалибровка невозможна");
                    MessageBoxWindow.WarningMessage(this, msg, Title);
                    return;
                }
            }
            StartCalibration(this.Calibration);
        }

        private void ShowCharts_Click(object sender, RoutedEventArgs e)
        {
            // The chart window gets the live curve collection and the current result mode.
            new ViewClbGrapthsWindow(Calibration.ClbCollection, Calibration.SaveResultMode).ShowDialogGetOwner();
        }
    }
}
