using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;
using System.IO;
using Brideno.Dialogs.Registration;
using Brideno.Office;

namespace Brideno
{
    public partial class CalibrationSettingsDlg : RenamableItemListEditorDlg
    {
        private bool CalibrationChanged;

        private string caption;

        /// <summary>
        /// The change flag drives the save prompt in FormClosing; any edit path that skips setting
        /// it closes without asking.
        /// </summary>
        private Calibration _Calibration;
        public Calibration Calibration
        {
            get { return _Calibration; }
            set 
            {
                _Calibration = value;
                CalibrationChanged = true;
                // Replacing the calibration also rebinds the item list and recomputes the caption,
                // which fills in a default name when the name is null or empty.
                ItemsList.SetList(value.ClbCollection);
                SetCaption();
            }
        }

        private Planshet _Planshet; 
        public Planshet Planshet
        {
            get { return _Planshet; }
            set 
            { 
                _Planshet = value;
                FillNumbers();
            }
        }        

        public PriborConfig PriborConfig { get; set; }

        /// <summary>
        /// Device numbers are read from the constants file of the planshet line whose name equals
        /// the first calibrated curve; with no curves, no matching line or no file, the combo is
        /// left as it was.
        /// </summary>
        private void FillNumbers()
        {
            if (Planshet != null && Calibration != null)
            {
                string curName = Calibration.ClbCollection.Collection.Select<CurveClb, string>((cal) => { return cal.Name; }).FirstOrDefault();
                if (curName != null)
                {
                    LineCurve line = Planshet.LineCurves.FirstOrDefault<LineCurve>((c) => { return c.Name == curName; });
                    if (line != null)
                    {
                        string consPath = RegPaths.ConstPath + line.ConstantSourse + ".constants";
                        if (File.Exists(consPath))
                        {
                            ConstantsCollection cons = ConstantsCollection.FromFile(consPath);
                            DeviceNumber_comboBox.Items.Clear();
                            DeviceNumber_comboBox.Items.AddRange(cons.Collection.Select((c) => { return c.Number; }).ToArray());
                            // Selects the number last stored for this constant source, so the
                            // dialog opens on the device most recently saved for it.
                            Number = Planshet.PriborNumber.GetNumber(line.ConstantSourse);
                        }
                    }
                }
            }
        }

        private void SetCaption()
        {
            if (Calibration.Name == null || Calibration.Name == String.Empty)
            {
                Calibration.Name = Calibration.NewName;
            }
            this.Text = caption + " - " + Calibration.Name;
        }

        public CalibrationSettingsDlg(Calibration instance)
            : base(instance.ClbCollection)
        {
            InitializeComponent();

            Ist_groupBox.Visible = instance.Params.HasIst;
            IstType_comboBox.Text = instance.IstType;
            IstNum_comboBox.Text = instance.IStNum;
            IStAct_textBox.Text = instance.IstActStr;

            this.caption = this.Text;
            // Assigning the property sets the change flag, so it is cleared right after; otherwise
            // a freshly opened, untouched dialog would prompt to save on close.
            this.Calibration = instance;
            CalibrationChanged = false;

            // Runs after Calibration is assigned because the ValueChanged handler calls
            // Calibration.SetStepCount; setting the control earlier would dereference a null
            // Calibration.
            UIUtils.SetValue(StepCount_numericUpDown, instance.StepCount);
            this.AskIfChanged = false;

            ResultType_comboBox.Items.Add(StringExtentions.Loc("Calibration points", "Точки калибровки", "Kalibrovka nöqtələri"));
            ResultType_comboBox.Items.Add("a*x");
            ResultType_comboBox.Items.Add("a*x+b");
            ResultType_comboBox.Items.Add("a*x^2+b*x+c");
            ResultType_comboBox.Items.Add("a*x^3+b*x^2+c*x+d");

            // The stored mode is matched by its text against the combo items; when there is no
            // stored mode or no item matches, the first item (calibration points) is chosen.
            bool selected = false;

            if (Calibration.SaveResultMode != null)
            {
                foreach (object ob in ResultType_comboBox.Items)
                {
                    if (Calibration.SaveResultMode.ToString() == ob.ToString())
                    {
                        ResultType_comboBox.SelectedItem = ob;
                        selected = true;
                    }
                }
            }

            if (!selected)
            {
                ResultType_comboBox.SelectedIndex = 0;
            }
            Warning_label.Text = "Важно!\r\nПри сохранении результатов калибровки в виде коэффициентов,\r\nтип источника данных должен быть 'Канал данных' либо 'Доп. формула',\r\nиначе при калибровке будут использованы значения, полученные\r\nс использованием предыдущих коэффициентов.";
        }

        private void CurvesFromPlansh_button_Click(object sender, EventArgs e)
        {
            if (Planshet == null)
            {
                return;
            }
            ItemsSelectionDlg dlg = new ItemsSelectionDlg(Planshet.LineCurves, false);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                foreach (object ob in dlg.SelectedItems)
                {
                    if (ob is LineCurve)
                    {
                        CurveClb c = new CurveClb(ob.ToString(), Calibration.StepCount);
                        Calibration.ClbCollection.Collection.Add(c);
                        CalibrationChanged = true;
                    }
                }
                ItemsList.SetList(Calibration.ClbCollection);
            }
        }

        private void StepCount_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Calibration.SetStepCount((int)StepCount_numericUpDown.Value);
            propertyGrid.Refresh();
        }

        /// <summary>
        /// Coefficient modes need a named data channel for every curve not measured directly; all
        /// offending curves are listed in one message and calibration does not start.
        /// </summary>
        private void StartClb_button_Click(object sender, EventArgs e)
        {
            if (ResultType_comboBox.SelectedIndex != 0)
            {
                string noName = String.Empty;
                foreach (CurveClb c in Calibration.ClbCollection.Collection)
                {
                    if (c.DataSourceType != ClbDataSourceType.Curve)
                    {
                        if (c.DataChannel == null || c.DataChannel.Trim().Length == 0)
                        {
                            noName += c.Name + "\r\n";
                        }
                    }
                }
                if (noName.Length > 0)
                {
                    string mess = "Для следующих кривых не указано имя источника данных:\r\n" + noName + "Калибровка невозможна";
                    MessageBox.Show(this, mess, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The host runs the calibration (Main_Form.RunCalibration) with its own config and
            // raw-data source, and reads this dialog's Calibration.
            if (StartCalibration != null)
            {
                StartCalibration(this, EventArgs.Empty);
            }
            propertyGrid.Refresh();
        }

        public event EventHandler<RawDataReceivedEventArgs> RawDataReceived;
        public void OnRawData(object sender, RawDataReceivedEventArgs e)
        {
            if (RawDataReceived != null)
            {
                RawDataReceived(sender, e);
            }
        }


        public event EventHandler StartCalibration;

        /// <summary>Raised after Save has written the planshet.</summary>
        public event EventHandler PlanshetChanged;

#if ORIGINAL_API // the dialog's own run; its host (Main_Form.ShowCalibrationSettings) subscribes to the event of this name and runs the same steps in RunCalibration
        /// <summary>
        /// The calibration dialog works on clones of the calibration, the config and the planshet,
        /// so cancelling leaves this dialog's objects untouched; only OK replaces Calibration.
        /// </summary>
        private void StartCalibration(Calibration inst)
        {
            CalibrationDlg clbdlg = new CalibrationDlg(inst.GetClone(), (PriborConfig)PriborConfig.CloneXml(), Planshet.CloneXml<Planshet>());
            // Raw data events raised on this dialog are forwarded to the calibration dialog
            // through this subscription.
            this.RawDataReceived += clbdlg.OnRawData;
            if (clbdlg.ShowDialog() == DialogResult.OK)
            {
                Calibration = clbdlg.Calibration;
            }
        }
#endif

        private void SaveAs_button_Click(object sender, EventArgs e)
        {
            if (UIUtils.SaveAs(Calibration))
            {
                Save();
                SetCaption();
            }
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            Save();
            SetCaption();
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            CalibrationChanged = true;
        }

        private void ItemsList_Added(object sender, Controls.AddItemEventArgs e)
        {
            CalibrationChanged = true;
        }

        private void ItemsList_Cleared(object sender, EventArgs e)
        {
            CalibrationChanged = true;
        }

        private void ItemsList_Deleted(object sender, EventArgs e)
        {
            CalibrationChanged = true;
        }

        /// <summary>
        /// Prompts only for user-initiated closes. Cancel aborts the close, and Yes also aborts it
        /// when the save fails, for example when no device number is entered.
        /// </summary>
        private void CalibrationSettingsDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CalibrationChanged && e.CloseReason == CloseReason.UserClosing)
            {
                DialogResult res = MessageBox.Show(StringExtentions.Loc("Save calibrations for device №", "Сохранить калибровки для прибора №", "№-li cihaz üçün, kalibrovkaları yadda saxla?") + Number + "?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                e.Cancel = res == DialogResult.Cancel;
                if (res == DialogResult.Yes)
                {
                    e.Cancel = !Save();
                }
            }
        }

        /// <summary>
        /// Index 0 stores a copy of the calibration points and enables them. Every other index
        /// replaces the constants with fitted coefficients, renamed and optionally rounded, and
        /// disables the point table so the coefficients are applied alone.
        /// </summary>
        private void SetClbResult(CurveConstants consts, CurveClb clb, CalibrationParams prm)
        {
            if (ResultType_comboBox.SelectedIndex == 0)
            {
                consts.Calibration = clb.CloneXml() as Brideno.Registration.CurveClb;
                consts.Calibration.Enabled = true;
            }
            else
            {
                // The lowercased combo text, such as "a*x+b", selects the fit form; when no result
                // comes back the existing constants are kept unchanged.
                CurveConstants newconst = clb.GetMetrConstants(ResultType_comboBox.Text.ToLower());
                if (newconst!=null)
                {
                    consts.Collection = newconst.Collection;
                    foreach (Constant c in consts.Collection)
                    {
                        c.Name = prm.RenameConst(c.Name);
                        if (prm.MacDecimal != null)
                        {
                            c.Value = Math.Round(c.Value, (int)prm.MacDecimal);
                        }
                    }
                    consts.Calibration.Enabled = false;
                    consts.Calibration.CalibrationInfo = new ClbEntry[0];
                }
            }
        }

        /// <summary>
        /// Returns false without writing when the device number is empty or the calibration profile
        /// fails to save; the close handler relies on this to keep the form open.
        /// </summary>
        private bool Save()
        {
            if (Number.Length == 0)
            {
                MessageBox.Show(StringExtentions.Loc("Enter device number", "Укажите номер прибора", "Cihazın nömrəsini göstərin"), this.Text);
                return false;
            }
            if (Calibration.Save())
            {
                Calibration.DeviceNumber = Number;
                string numSetNext = null;
                foreach (CurveClb c in Calibration.ClbCollection.Collection)
                {
                    foreach (LineCurve l in Planshet.LineCurves)
                    {
                        if (c.Name == l.Name)
                        {
                            l.CalibrationFile = Calibration.Name;
                            // A line with no constant source gets the planshet's device name. A
                            // line that already has one is remembered so its device number can be
                            // updated after the loop.
                            if (l.ConstantSourse == null || l.ConstantSourse.Length == 0)
                            {
                                l.ConstantSourse = Planshet.PriborName;
                            }
                            else
                            {
                                numSetNext = l.ConstantSourse;
                            }
                            // The result is written twice: once into the line's in-memory
                            // constants and once into the per-device constants file, read from
                            // disk if it exists and created otherwise.
                            this.SetClbResult(l.Constants, c, Calibration.Params);
                            string consPath = RegPaths.ConstPath + l.ConstantSourse + ".constants";
                            ConstantsCollection cons;
                            if (File.Exists(consPath))
                            {
                                cons = ConstantsCollection.FromFile(consPath);
                            }
                            else
                            {
                                cons = new ConstantsCollection();
                            }
                            CurveConstants ccons = cons.GetCurveConstants(this.Number, l.Name);
                            if (ccons == null)
                            {
                                ccons = new CurveConstants(l.Name);
                            }
                            SetClbResult(ccons, c, Calibration.Params);
                            cons.SetCurveConstants(this.Number, ccons, null, DateTime.Now);
                            cons.Save(consPath);
                        }
                    }
                }
                Planshet.Save();
                if (PlanshetChanged != null)
                {
                    PlanshetChanged(this, EventArgs.Empty);
                }
                Planshet.PriborNumber.Default = Number;
                if (numSetNext != null)
                {
                    Planshet.PriborNumber.SetNumber(numSetNext, Number);
                }
                CalibrationChanged = false;
                // Reloads the number list so a newly saved device number appears in the combo.
                FillNumbers();
                MessageBox.Show(StringExtentions.Loc("Calibrations for tool №", "Калибровочные данные для прибора №", "№-li cihaz üçün, kalibrovka məlumatları ") + Number + StringExtentions.Loc(" saves", " сохранены", null), Calibration.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            return false;
        }

        private void ViewGraphs_button_Click(object sender, EventArgs e)
        {
            ViewClbGrapthsDlg dlg = new ViewClbGrapthsDlg(Calibration.ClbCollection, Calibration.SaveResultMode);
            dlg.Show();
        }

        private void CalibrationSettingsDlg_Load(object sender, EventArgs e)
        {

        }
        private string Number
        {
            get { return DeviceNumber_comboBox.Text.Trim(); }
            set { DeviceNumber_comboBox.Text = value; }
        }

        /// <summary>
        /// Reference values and names are taken from the first curve and written back to every
        /// curve at the same step index, so all curves are expected to have at least as many steps
        /// as the first.
        /// </summary>
        private void EnterValues_button_Click(object sender, EventArgs e)
        {
            if (Calibration.ClbCollection.Collection.Count > 0)
            {
                double[] vals = Calibration.ClbCollection.Collection[0].CalibrationInfo.Select((c) => { return c.PhisValue; }).ToArray();
                string[] names = Calibration.ClbCollection.Collection[0].CalibrationInfo.Select((c) => { return c.PhisValueName; }).ToArray();
                for (int i = 0; i < names.Length; i++)
                {
                    if (names[i] == null || names[i].Trim().Length == 0)
                    {
                        // Unnamed steps get a one-based label, so the first becomes "Шаг 1".
                        names[i] = "Шаг " + (i + 1);
                    }
                }

                EnterClbValuesDlg dlg = new EnterClbValuesDlg(vals, names);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    vals = dlg.GetVals();
                    names = dlg.GetNames();
                    for (int i = 0; i < vals.Length; i++)
                    {
                        foreach (CurveClb c in Calibration.ClbCollection.Collection)
                        {
                            c.CalibrationInfo[i].PhisValue = vals[i];                            
                            c.CalibrationInfo[i].PhisValueName = names[i];
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Добавьте кривые для калибровки", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ResultType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Calibration.SaveResultMode = ResultType_comboBox.Text;
            Warning_label.Visible = ResultType_comboBox.SelectedIndex != 0;
        }

        private void SaveToTExt_button_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Профиль: " + Calibration.Name);
            sb.AppendLine("Номер прибора: " + Number);
            foreach (CurveClb c in Calibration.ClbCollection.Collection)
            {
                sb.AppendLine("Метод: " + c.Name);
                sb.AppendLine();
                sb.AppendLine("Результаты калибровки:");
                sb.AppendLine(c.ToReportTable());
                if (ResultType_comboBox.SelectedIndex != 0)
                {
                    CurveConstants consts = c.GetMetrConstants(Calibration.SaveResultMode);
                    if (consts != null)
                    {
                        if (consts.Collection.Count > 0)
                        {
                            sb.AppendLine("Зависимость:");
                            sb.AppendLine(Calibration.SaveResultMode);
                            sb.AppendLine();
                            sb.AppendLine("Полученные коэффициенты:");
                            foreach (Constant consb in consts.Collection)
                            {
                                sb.AppendLine(consb.Name + " = " + consb.Value.ToString());
                            }
                        }
                    }
                }
                sb.AppendLine();
                sb.AppendLine();
            }
            SaveFileDialog dlg = new SaveFileDialog() { Filter = "Text files (*.txt)|*.txt" };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Code page 1251 is used for the report text, which contains Cyrillic.
                File.WriteAllText(dlg.FileName, sb.ToString(), Encoding.GetEncoding(1251));
            }
        }

        private void propertyGrid_Click(object sender, EventArgs e)
        {

        }

        private void SaveProfile_button_Click(object sender, EventArgs e)
        {
            Calibration.Save();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The edit works on a clone and is applied only on OK, but the profile is saved either
        /// way.
        /// </summary>
        private void AdditionalParams_button_Click(object sender, EventArgs e)
        {
            ConfigForm dlg = new ConfigForm(Calibration.Params.CloneXml());
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Calibration.Params = dlg.SelectedObject as CalibrationParams;
                Ist_groupBox.Visible = Calibration.Params.HasIst;
            }
            Calibration.Save();
        }

        /// <summary>
        /// Header cells are optional in a template, so a failure writing any one of them is
        /// ignored, while step and coefficient cells below are written without this guard.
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

        private void SaveToExcel()
        {
            if (Number.Length == 0)
            {
                MessageBox.Show(StringExtentions.Loc("Enter device number", "Укажите номер прибора", null), this.Text);
                return;
            }            
            CalibrationParams prm = Calibration.Params;
            if(prm.ExcelTemplate==null)
            {
                return;
            }
            string tmpPath = Path.Combine(Path.Combine(RegPaths.App, "CalibrationTemplates"), prm.ExcelTemplate) + ".xlsx";            
            if (File.Exists(tmpPath))
            {
                string prPath = Path.Combine(RegPaths.RegistrationDataPath, "ClbResult");
                Directory.CreateDirectory(prPath);
                // The template is copied only when no report exists yet for this profile and
                // device number, so later exports overwrite cells in the existing file.
                string exclPath = Path.Combine(prPath, Calibration.Name + "_№" + Number + ".xlsx");              
                if(!File.Exists(exclPath))
                {
                    File.Copy(tmpPath, exclPath);
                }
                ExcelProvider excel = ExcelProvider.CreateProvider();
                try
                {
                    excel.OpenFile(exclPath);
                    excel.SelectSheet(prm.SheetName);

                    // The coefficient index carries across curves, so the constants of all curves
                    // fill the coefficient addresses one after another. For example, two curves
                    // fitted with a*x+b fill four addresses, and constants beyond the address
                    // count are skipped.
                    int constIndex = 0;
                    foreach (CurveClb c in Calibration.ClbCollection.Collection)
                    {
                        string[] phisAdrs = prm.GetPhisAdreses();
                        string[] sourceAdrs = prm.GetSourceAdreses();
                        string[] phisNameAdrs = prm.GetPhisNameAdreses();
                        
                        // The header cells are rewritten for each curve, so after the loop they
                        // hold the values of the last curve.
                        TrySetCell(excel, "DATE", c.Date.ToShortDateString());
                        TrySetCell(excel, "NUM", Number);
                        TrySetCell(excel, "TYPE", prm.ToolName);
                        TrySetCell(excel, "ZOND", c.Name);
                        if (prm.HasIst)
                        {
                            TrySetCell(excel, "ISTCAP", "Источник");
                            TrySetCell(excel, "ISTTYPE", Calibration.IstType);
                            TrySetCell(excel, "ISTNUM", Calibration.IStNum);
                            TrySetCell(excel, "ISTACT", Calibration.IstActStr);
                        }
                        for (int i = 0; i < c.CalibrationInfo.Length; i++)
                        {
                            ClbEntry cEnt = c.CalibrationInfo[i];
                            if (i < phisAdrs.Length)
                            {
                                excel[phisAdrs[i]] = cEnt.PhisValue.ToString();
                            }
                            if (i < sourceAdrs.Length)
                            {
                                excel[sourceAdrs[i]] = cEnt.SourseValue.ToString();
                            }
                            if (i < phisNameAdrs.Length && cEnt.PhisValueName!=null)
                            {
                                excel[phisNameAdrs[i]] = cEnt.PhisValueName.ToString();
                            }
                        }
                        CurveConstants clbConsts = c.GetMetrConstants(Calibration.SaveResultMode);
                        if (clbConsts != null)
                        {
                            if (clbConsts.Collection.Count > 0)
                            {
                                string[] cntAdrs = prm.GetCntAdreses();
                                foreach (Constant cons in clbConsts.Collection)
                                {
                                    if (constIndex < cntAdrs.Length)
                                    {
                                        excel[cntAdrs[constIndex]] = cons.Value.ToString();
                                    }
                                    constIndex++;
                                }
                            }
                        }
                    }                    
                    excel.Save(exclPath);
                    excel.Close();
                    MessageBox.Show("Протокол сохранен в файл: \r\n" + exclPath, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Не удалось передать данные в Excel\r\n" + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    excel.Close();
                }
            }
            else
            {
                // Thrown rather than shown, so a missing template reaches the click handler's
                // caller as an exception.
                throw new Exception("Не найден файл шаблона " + prm.ExcelTemplate + "\r\nЕсли Ваш файл шаблона в старом формате '.XLS', пересохраните его в формат '.XLSX'");
            }
        }

        private void SaveToExcel_button_Click(object sender, EventArgs e)
        {
            SaveToExcel();
        }

        private void IstType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Calibration != null)
            {
                Calibration.IstType = IstType_comboBox.Text;
            }
        }

        private void Ist_groupBox_Enter(object sender, EventArgs e)
        {

        }

        private void IstNum_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Calibration != null)
            {
                Calibration.IStNum = IstNum_comboBox.Text;
            }
        }

        private void IStAct_textBox_TextChanged(object sender, EventArgs e)
        {
            if (Calibration != null)
            {
                Calibration.IstActStr = IStAct_textBox.Text;
            }
        }

    }
}
