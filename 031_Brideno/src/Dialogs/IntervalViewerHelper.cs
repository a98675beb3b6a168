/*
 * Backs an interval viewer: it opens a recorded interval file, binds its session and planshet to
 * an IMainReg3Panel, and runs commands that work on Interval.Session and Interval.IntervalInfo and
 * then re-render the panel. OpenFile must run first. It sets the panel's colours and unit
 * conversion and creates the RecordInterval, whose setter pushes session and planshet into the
 * panel. It then loads plugins listed in a .pcfg named after the planshet's device. Panel cursor
 * events build CursorText and forward the depth to the acoustic and spectra windows and to
 * interval plugins. OnClose closes the interval and stops those plugins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Brideno.Registration.Print;
using RalnoRia;
using static Brideno.StringExtentions;

namespace Brideno.Dialogs
{
    /// <summary>
    /// PropertyChanged is raised only by CursorText and by the Planshet setter when given a
    /// non-null value; other properties change silently.
    /// </summary>
    public class IntervalViewerHelper : System.ComponentModel.INotifyPropertyChanged
    {
        private string _CursorText;
        private Planshet _Planshet;
        private string _FileName;
        private RecordInterval _Interval;

        /// <summary>
        /// The file exports hand the helper's Planshet and the interval info to the session. The
        /// Excel and TXT exports use only the planshet, and the bitmap export uses the panel's
        /// current scale.
        /// </summary>
        public async Task SaveCurvesToLIS()
        {
            await Interval.Session.SaveCurvesToLIS(this.Planshet, this.Interval.IntervalInfo);
        }

        public async Task SaveCurvesToLAS()
        {
            await Interval.Session.SaveCurvesToLAS(this.Planshet, this.Interval.IntervalInfo);
        }

        public async Task SaveCurvesToGdt()
        {
            await Interval.Session.SaveCurvesToGdt(this.Planshet, this.Interval.IntervalInfo);
        }

        public async Task SaveCurvesToExcel()
        {
            await Interval.Session.SaveCurvesToExcel(Planshet);
        }

        public async Task SaveToBMP()
        {
            await Interval.Session.SaveToBMP(Interval.IntervalInfo.Planshet, GraphPanel.UnitConvert.Scale);
        }

        public void ExportSpectrsToTXT()
        {
            Interval.Session.ExportSpectrsToTXT(Planshet);
        }

        #region === Свойства ===
        /// <summary>
        /// Rebuilt from FileName on every read, and no change notification is raised for it.
        /// </summary>
        public string Caption => StringExtentions.Loc("Interval viewer", "Просмотр интервалов", "İntervallara baxış") + " - " + Path.GetFileNameWithoutExtension(FileName);

        public IAcousticViewWindow AcousticViewWindow { get; set; }
        public ISpectrsWindow SpectrsWindow { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public string CursorText
        {
            get
            { return _CursorText; }
            set
            {
                _CursorText = value;
                OnPropertyChanged(nameof(CursorText));
            }
        }
        #endregion

        #region === Инициализация ===

        /// <summary>
        /// OnCursorSet dereferences Interval, so the panel must not set a cursor before OpenFile or
        /// the Interval setter has run.
        /// </summary>
        public IntervalViewerHelper(object ownerWindow, IMainReg3Panel graphPane)
        {
            OwnerWindow = ownerWindow;
            this.GraphPanel = graphPane;
            graphPane.CursorWasSet += OnCursorSet;
            graphPane.CursorRemoved += OnCursorRemoved;
        }

        private void OnCursorRemoved(object sender, EventArgs e)
        {
            CursorText = "";
        }

        /// <summary>
        /// e.Depth is what the session, windows and plugins receive; e.DepthM is used only for the
        /// displayed text.
        /// </summary>
        private void OnCursorSet(object sender, SetCursorEventArgs e)
        {
            string txt = "Курсор: ";
            txt += e.DepthM.ToString("0.00") + " м";
            // A null record means nothing was recorded at that depth, and the time part is then
            // left out.
            OneStepRecord data = Interval.Session.GetData(e.Depth);
            if (data != null)
                txt += "; Время: " + data.Time.ToLongTimeString();
            if (AcousticViewWindow != null)
                AcousticViewWindow.DrawWaves(e.Depth, Interval.Session);

            if (this.SpectrsWindow != null)
                SpectrsWindow.SetData(Interval.Session, e.Depth);

            CursorText = txt;

            // Plugins stays an empty array until LoadPlugins runs, so this loop does nothing for
            // an interval without a .pcfg.
            foreach (var pl in Plugins)
            {
                if (pl.WorkInInterval)
                    pl.RedrawFromInterval(this.Interval.Session, e.Depth);
            }
        }

        /// <summary>
        /// Writes to a temporary file first. It closes the interval, copies the file over FileName
        /// with overwrite and deletes the temporary file. It then reopens FileName through the
        /// Interval setter, which rebinds the panel to the freshly loaded session.
        /// </summary>
        public void Save()
        {
            var fn = Path.GetTempFileName();

            Interval.IntervalInfo.Modifed = true;
            Interval.Save(fn);
            Interval.Close();
            File.Copy(fn, FileName, true);
            File.Delete(fn);
            Interval = new RecordInterval(FileName, false);
        }

        /// <summary>
        /// A different target name is saved directly, without changing FileName or reopening;
        /// choosing the same name falls back to Save.
        /// </summary>
        public void SaveAs()
        {
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.FileName = FileName;
            dlg.Filter = RegFilters.Interval;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (dlg.FileName != FileName)
                {
                    Interval.IntervalInfo.Modifed = true;
                    Interval.Save(dlg.FileName);
                }
                else
                    Save();
            }
        }


        /// <summary>
        /// Starts from the stored print settings when present. On OK the edited settings are
        /// written back to the config and saved before printing the chosen range at the panel's
        /// scale.
        /// </summary>
        public void Print()
        {
            var printer = new RegPrinter(Interval.Session, Interval.IntervalInfo);
            if (Reg3Config.Instance.PrintSettings != null)
                printer.Settings = Reg3Config.Instance.PrintSettings;
            var dlg = new RegPrinterDialog(printer);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Reg3Config.Instance.PrintSettings = printer.Settings;
                Reg3Config.Save();
                dlg.Printer.Print(dlg.Diapason, this.GraphPanel.UnitConvert.Scale);
            }
        }

        public object OwnerWindow { get; }
        public IMainReg3Panel GraphPanel { get; set; }

        /// <summary>
        /// A null value is stored with no other effect. A non-null value is also written into
        /// IntervalInfo, gets its roads ordered, goes to the panel, re-renders both panes and
        /// raises PropertyChanged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Planshet Planshet
        {
            get { return _Planshet; }
            set
            {
                _Planshet = value;
                if (_Planshet != null)
                {
                    Interval.IntervalInfo.Planshet = value;
                    _Planshet.Roads.OrderRoads();
                    GraphPanel.Planshet = value;
                    GraphPanel.Render();
                    GraphPanel.RenderTablePane();
                    OnPropertyChanged(nameof(Planshet));
                }
            }
        }

        public string FileName
        {
            get
            { return _FileName; }
            set
            {
                _FileName = value;
            }
        }


        /// <summary>
        /// Requires a non-null value. Its planshet goes through the Planshet setter, which also
        /// renders, and the session is then bound to the panel.
        /// </summary>
        public RecordInterval Interval
        {
            get { return _Interval; }
            set
            {
                _Interval = value;
                Planshet = Interval.IntervalInfo.Planshet;
                GraphPanel.RecordSession = Interval.Session;
                GraphPanel.Planshet = Planshet;
            }
        }

        private IRegPlugin[] _Plugins = new IRegPlugin[0];

        public IRegPlugin[] Plugins
        { get { return _Plugins; } }

        /// <summary>
        /// Blank library entries are skipped. A library that fails to load shows a warning and is
        /// logged, and loading goes on with the next entry. _Plugins is replaced as a whole at the
        /// end.
        /// </summary>
        private void LoadPlugins(Planshet plt, PriborConfig cfg)
        {
            var lst = new List<IRegPlugin>();
            for (int i = 0; i < cfg.Libs.Length; i++)
            {
                try
                {
                    if (cfg.Libs[i].Trim().Length == 0)
                        continue;
                    var plugin = PluginCreator.CreateRegPlugin(cfg.Libs[i], Planshet, cfg);
                    lst.Add(plugin);
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.WarningMessage(OwnerWindow as System.Windows.Window, "Не удалось загрузить библиотеку " + cfg.Libs[i] + "\r\n" + ex.Message);
                    Logger.LogError(ex, "Загрузка библиотеки");
                }
            }

            _Plugins = lst.ToArray();
        }


        #endregion

        /// <summary>
        /// Recomputes every record with the current planshet, calling OnCalcData for each record,
        /// then renders once.
        /// </summary>
        public void Recalculate()
        {
            Interval.Session.ReCalculateAll(Planshet, true, OnCalcData);
            GraphPanel.Render();
        }

        /// <summary>
        /// Does nothing unless an acoustic window is attached. Each interval plugin then gets a new
        /// RegistredData holding only this record's channels, flagged as having new data.
        /// </summary>
        private void OnCalcData(OneStepRecord data)
        {
            if (AcousticViewWindow != null && data != null)
            {
                AcousticViewWindow.ReCalcData(data);

                if (Plugins != null)
                {
                    foreach (var plugin in Plugins)
                    {
                        if (!plugin.WorkInInterval)
                            continue;

                        RegistredData regData = new RegistredData();
                        regData.Chanels = data.Chanels;
                        plugin.ChannelsCalculated(regData, new RegData() { HasNewData = true });
                    }
                }
            }
        }
        /// <summary>
        /// Progress.Show's result tells whether this call opened the progress window, and only then
        /// is it closed in finally.
        /// </summary>
        public void OpenFile(string fileName)
        {
            bool showProgress = Progress.Show(StringExtentions.Loc("Loading", "Загрузка интервала", "İntervalın yüklənməsi"), false, false);
            try
            {
                var gph = this.GraphPanel;
                gph.ColorSettings = Reg3Config.Instance.ColorSettings;
                gph.UnitConvert = new UnitConvert(Reg3Config.Instance.Scale, Reg3Config.Instance.ResolutionScaled);
                _FileName = fileName;
                // The setter needs GraphPanel's UnitConvert already set above, since it renders
                // the panel.
                this.Interval = new RecordInterval(fileName, false);
                gph.UnitConvert.Scale = Reg3Config.Instance.Scale;
                gph.JumpToDepth(Interval.Session.LastDepth);
                gph.Render();
                // The plugin config path is CfgPath plus the device name plus ".pcfg". If that
                // file is missing, no plugins are loaded and Plugins keeps its current content.
                var plt = RegPaths.CfgPath + Interval.IntervalInfo.Planshet.PriborName + ".pcfg";
                if (File.Exists(plt))
                {
                    var cfg = PriborConfig.FromFile(plt);
                    LoadPlugins(Interval.IntervalInfo.Planshet, cfg);
                    foreach (var item in Plugins)
                    {
                        if (item.WorkInInterval)
                            item.StartRegistring();
                    }
                }
            }
            finally
            {
                if (showProgress)
                    Progress.Close();
            }
        }

        private void OnPlanshetChanged(object sender, EventArgs e)
        {
            if (GraphPanel == null)
                return;
            GraphPanel.Render();
        }

        /// <summary>
        /// The chosen planshet replaces the interval's one in IntervalInfo, the panel and the
        /// Planshet setter. All records are then recomputed with it, without a per-record callback,
        /// and the panel is rendered.
        /// </summary>
        public void ReplacePlanshet()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.InitialDirectory = RegPaths.PlanshPath;
            dlg.Filter = RegFilters.Plansh;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var plt = Planshet.FromFile(dlg.FileName);
                this.Interval.IntervalInfo.Planshet = plt;
                GraphPanel.Planshet = plt;
                this.Planshet = plt;
                Interval.Session.ReCalculateAll(this.Planshet, true, null);
                GraphPanel.Render();
            }
        }

        /// <summary>
        /// Same as ReplacePlanshet, but takes the last planshet named in the freshly reloaded
        /// config, and returns silently when that file does not exist.
        /// </summary>
        public void ReplaceToCurrent()
        {
            Reg3Config.Reload();
            var plnName = Reg3Config.Instance.LastPlanshet;
            if (!File.Exists(plnName))
                return;
            var plt = Planshet.FromFile(plnName);
            this.Interval.IntervalInfo.Planshet = plt;
            GraphPanel.Planshet = plt;
            this.Planshet = plt;
            Interval.Session.ReCalculateAll(this.Planshet, true, null);
            GraphPanel.Render();
        }
        /// <summary>
        /// Stops only the plugins that OpenFile started, namely those working in intervals.
        /// </summary>
        public void OnClose()
        {
            Interval.Close();
            foreach (var item in Plugins)
            {
                if (item.WorkInInterval)
                    item.StopRegistring();
            }
        }

        public void ExportPlanshet()
        {
            using (var dlg = new System.Windows.Forms.SaveFileDialog())
            {
                dlg.Filter = RegFilters.Plansh;
                dlg.InitialDirectory = RegPaths.PlanshPath;
                dlg.FileName = Planshet.Name;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.Planshet.SaveCopy(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Each import reads into the session with the interval's planshet, then re-renders both
        /// the graph and table panes.
        /// </summary>
        public async Task ImportInterval()
        {
            await Interval.Session.ImportFromInterval(Interval.IntervalInfo.Planshet);
            GraphPanel.Render();
            GraphPanel.RenderTablePane();
        }

        public async Task ImportLAS()
        {
            await Interval.Session.ImportFromLAS(Interval.IntervalInfo.Planshet);
            GraphPanel.Render();
            GraphPanel.RenderTablePane();
        }

        public void ImportClipboardGDT()
        {
            Interval.Session.ImportFromGDT(Interval.IntervalInfo.Planshet);
            GraphPanel.Render();
            GraphPanel.RenderTablePane();
        }

        public async Task ClearImported()
        {
            await Interval.Session.ClearImported();
            GraphPanel.Render();
            GraphPanel.RenderTablePane();
        }
        /// <summary>
        /// Asks each line curve for its deviation over the session and skips curves that return
        /// null. Each remaining curve adds a line of the form "name, unit : value%". When no curve
        /// qualifies, a fixed message is shown instead.
        /// </summary>
        public void ОценкаКачества()
        {
            string res = "";
            bool showProgress = Progress.Show("Оценка материала", false, false);
            try
            {
                int i = 0;
                foreach (var crv in Interval.IntervalInfo.Planshet.LineCurves)
                {
                    Progress.SetValue(i++, Interval.IntervalInfo.Planshet.LineCurves.Count);
                    var val = crv.CalcDeviation(Interval.Session);
                    if (val == null)
                        continue;
                    res += crv.Name + ", " + crv.Unit + " : " + val.Value.ToString() + "%" + Environment.NewLine;
                }
                if (showProgress)
                    Progress.Close();
                if (res.Length == 0)
                    res = "Не указаны диапазоны значений";
                MessageBoxWindow.InfoMessage(OwnerWindow as System.Windows.Window, res, "Оценка качества");
            }
            finally
            {
                if (showProgress)
                    Progress.Close();
            }
        }

        /// <summary>
        /// False when the collection is null, because the lifted comparison null &gt; 0 yields
        /// false.
        /// </summary>
        public bool HasRegistratorEvents => Interval.IntervalInfo.EventsCollection?.Count > 0;

        /// <summary>
        /// Shows each event on its own line in a read-only editor, and shows nothing when there are
        /// no events.
        /// </summary>
        public void ViewRegistratorEvents()
        {
            if (Interval.IntervalInfo.EventsCollection != null && Interval.IntervalInfo.EventsCollection.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in Interval.IntervalInfo.EventsCollection)
                {
                    sb.AppendLine(item);
                }
                var txtEd = new StringEditorDlg(sb.ToString());
                txtEd.richTextBox.ReadOnly = true;
                txtEd.Text = "События регистратора";
                txtEd.ShowDialog();
            }
        }

        /// <summary>
        /// Walks every depth index of the session in Step increments and every road from 1 to the
        /// road count. A road holding exactly two line curves counts as a pair when both names have
        /// '№' at the same position. Results are grouped by the name text before '№'.
        /// </summary>
        public void CompareCurves()
        {
            var rec = Interval.Session;
            var plt = Interval.IntervalInfo.Planshet;
            var cur = Interval.IntervalInfo;

            //Сравниваем все записи
            var resDict = new Dictionary<string, List<double>>();
            for (long i = rec.MinIndex; i <= rec.MaxIndex; i += rec.Step)
            {
                for (int j = 1; j <= plt.Roads.Count; j++)
                {
                    var lcurves = plt.LineCurves.Where(c => c.Road == j).ToArray();
                    if (lcurves.Length == 2)
                    {
                        // IndexOf greater than 0 requires '№' to be present and not the first
                        // character.
                        if (lcurves[0].Name.IndexOf('№') > 0 && lcurves[0].Name.IndexOf('№') == lcurves[1].Name.IndexOf('№'))
                        {
                            var cl1 = lcurves[0];
                            var cl2 = lcurves[1];
                            var name = cl1.Name.Substring(0, cl1.Name.IndexOf('№'));
                            if (!resDict.ContainsKey(name))
                            {
                                resDict.Add(name, new List<double>());
                            }
                            // Each curve of the pair is read at its own offset, i plus its record
                            // point in centimetres.
                            var rec1 = rec.GetData(i + cl1.RecordPointCm);
                            var rec2 = rec.GetData(i + cl2.RecordPointCm);
                            if (rec1 != null && rec2 != null && rec1.CurvesData.ContainsKey(cl1.Name) && rec2.CurvesData.ContainsKey(cl2.Name))
                            {
                                var val1 = rec1.CurvesData[cl1.Name];
                                var val2 = rec2.CurvesData[cl2.Name];
                                // Relative difference: values 10 and 8 give 2 / 10 = 0.2, later
                                // shown as 20%.
                                var per = Math.Abs(val1 - val2) / Math.Max(Math.Abs(val1), Math.Abs(val2));
                                // Two zeros would give 0/0 = NaN; equal values are forced to 0 so
                                // they count as a full match.
                                if (val1 == val2)
                                    per = 0;
                                if (!double.IsNaN(per))
                                    resDict[name].Add(per);
                            }
                        }
                    }
                }
            }

            var res = new Dictionary<string, double>();
            foreach (var key in resDict.Keys)
            {
                // Groups with no valid samples are left out; the others are averaged and scaled to
                // percent.
                if (resDict[key].Count > 0)
                    res.Add(key, resDict[key].Average() * 100);
            }

            var txt = "Среднее расхождение по кривым:" + Environment.NewLine;
            foreach (var key in res.Keys)
            {
                txt += key + ":   " + res[key].ToString("0.00") + "%" + Environment.NewLine;
            }

            MessageBoxWindow.InfoMessage(OwnerWindow as System.Windows.Window, txt, "Сравнение записей");

            //Попутно сохраняем в протокол
            if (cur.RepeatCompareFile != null && cur.RepeatCompareProtocolFile != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(StringExtentions.GetDateString(false));
                sb.AppendLine("Произведено сравнение текущей записи с записью повтора");
                sb.AppendLine("Интервал повторной записи:");
                sb.AppendLine(cur.RepeatCompareFile);
                sb.AppendLine();
                sb.AppendLine(txt);

                // Written only when both repeat-compare file names are set, in code page 1251,
                // replacing any earlier protocol.
                File.WriteAllText(cur.RepeatCompareProtocolFile, sb.ToString(), Encoding.GetEncoding(1251));
            }
        }

        public void ShiftCurvesDepth(decimal depthM)
        {
            bool showProgress = Progress.Show("Обработка", false, false);
            try
            {
                // Converts metres to centimetres and truncates, so 1.237 m gives 123 cm, which
                // RoundToStep then aligns to the session step.
                long depthCm = (long)(depthM * 100);

                var rec = Interval.Session;

                var newRec = new RecSession(rec.Step);

                depthCm = rec.RoundToStep(depthCm);

                // Each record found is added to a new session on a temporary file with its
                // destination index moved by the shift; indexes with no record are skipped.
                newRec.Start(Path.GetTempFileName(), false);
                for (long i = rec.MinIndex; i <= rec.MaxIndex; i += rec.Step)
                {
                    var data = rec.GetData(i);
                    if (data != null)
                    {
                        data.DestIndex = data.DestIndex + depthCm;
                        newRec.AddRecord(data);
                    }
                }
                // The old session is closed, and the new one replaces it in both the interval and
                // the panel. The depth range is taken from the new session's bounds, and the shift
                // is recorded in the event list.
                rec.Close();
                Interval.Session = GraphPanel.RecordSession = newRec;
                Interval.IntervalInfo.Diapason = new DepthDiapason(newRec.MinIndex, newRec.MaxIndex);
                GraphPanel.Render();
                if (Interval.IntervalInfo.EventsCollection == null)
                    Interval.IntervalInfo.EventsCollection = new List<string>();
                Interval.IntervalInfo.EventsCollection.Add("[" + StringExtentions.GetDateString(false) + "]: Данные смещены по глубине на " + depthM + " м");
            }
            finally
            {
                if (showProgress)
                    Progress.Close();
            }
        }

        public void ShiftCurvesDepth()
        {
            ShiftDepthDlg dlg = new ShiftDepthDlg();
            dlg.Text = "Сместить кривые по глубине";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string msg = "Вы уверены, что хотите сместить все кривые по глубине на " + dlg.SelectedDepth + " м?";
                // A null answer from the question box counts as a refusal.
                if (!MessageBoxWindow.Question(OwnerWindow as System.Windows.Window, msg, "Предупреждение", MessageBoxWindow.IconImage.Question).GetValueOrDefault())
                    return;
                ShiftCurvesDepth(dlg.SelectedDepth);
            }
        }

        /// <summary>
        /// Reloads the config and reads the last planshet file named there, returning if it is
        /// missing. Here plt is that file's planshet, while newPlt is the interval's own planshet,
        /// which is updated in place.
        /// </summary>
        public void UpdatePlanshetParams()
        {
            Reg3Config.Reload();
            var plnName = Reg3Config.Instance.LastPlanshet;
            if (!File.Exists(plnName))
                return;
            var plt = Planshet.FromFile(plnName);

            var newPlt = this.Interval.IntervalInfo.Planshet;
            // Roads are replaced only when their count differs.
            if (newPlt.Roads.Count != plt.Roads.Count)
                newPlt.Roads = plt.Roads;
            // Curves are matched by Name. A match copies units, colours, record point and related
            // fields; SaveCurveToLas is copied only when both curves are line curves.
            foreach (Curve cur in newPlt.Curves)
            {
                Curve cr = plt.Curves.FirstOrDefault(c => c.Name == cur.Name);
                if (cr != null)
                {
                    cur.Mnemonic = cr.Mnemonic;
                    cur.LineColor = cr.LineColor;
                    cur.Unit = cr.Unit;
                    cur.Description = cr.Description;
                    cur.RecordPoint = cr.RecordPoint;
                    cur.CountStart = cr.CountStart;
                    cur.ValueCost = cr.ValueCost;
                    if (cur is LineCurve && cr is LineCurve)
                    {
                        var crl = (LineCurve)cur;
                        var clr = (LineCurve)cr;
                        crl.SaveCurveToLas = clr.SaveCurveToLas;
                    }
                }
                else
                {
                    // A curve absent from the current planshet is moved to road 0 and excluded
                    // from LAS saving.
                    cur.Road = 0;
                    if (cur is LineCurve)
                    {
                        (cur as LineCurve).SaveCurveToLas = false;
                    }
                }
            }

            // Goes to the panel directly rather than through the Planshet setter, so neither
            // PropertyChanged nor a table-pane render follows.
            GraphPanel.Planshet = newPlt;
            GraphPanel.Render();
        }

        /// <summary>
        /// The dialog works on this Interval. On OK the interval's session is rebound to the panel,
        /// the correction is logged in the event list, and the user is told to save.
        /// </summary>
        public void MMDepthCorrection()
        {
            var dlg = new IntervalMMCorrectionForm(this.Interval);
            dlg.MarkSelected += F_MarkSelected;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.GraphPanel.RecordSession = Interval.Session;
                if (Interval.IntervalInfo.EventsCollection == null)
                    Interval.IntervalInfo.EventsCollection = new List<string>();
                Interval.IntervalInfo.EventsCollection.Add("[" + StringExtentions.GetDateString(false) + "]: Произведена коррекция глубины по ММ");
                GraphPanel.Render();
                string msg = "Произведена коррекция глубины по ММ\r\nДля сохранения изменений нажмите меню Файл - Сохранить";
                MessageBoxWindow.InfoMessage(OwnerWindow as System.Windows.Window, msg, "Коррекция глубины");
            }
        }

        /// <summary>
        /// Only a decimal sender moves the cursor; it is multiplied by 100 and truncated, so 12.345
        /// becomes 1234.
        /// </summary>
        private void F_MarkSelected(object sender, EventArgs e)
        {
            if (sender is decimal)
                GraphPanel.SetCursor((int)((decimal)sender * 100));
        }
    }
}
