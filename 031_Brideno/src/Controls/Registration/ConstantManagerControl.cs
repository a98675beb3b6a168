/*
 * Lets the user edit calibration constants: a device-number list bound to a ConstantsCollection
 * and, for the selected device, a list of per-curve constants edited in metrologyControl.
 * Selecting a device fills the curve list and shows when its calibration expires; selecting a
 * curve loads it into metrologyControl, whose edits set ConstantsChanged and enable the save
 * button. Before either selection moves, AskCurveChanged offers to save pending edits, and on
 * Cancel the handler puts the previous index back, using a RestorePrev flag to skip the event that
 * this causes. Each change to the data sets Consts.Changed, and the optional Planshet supplies
 * curve expressions and default constants.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Controls;

namespace Brideno.Controls.Registration
{
    public partial class ConstantManagerControl : UserControl
    {
        ConstantsCollection _Consts;
        /// <summary>
        /// Коллекция констант
        /// </summary>
        public ConstantsCollection Consts
        {
            get { return _Consts; }
            // Sorts Consts.Collection before binding, so the device list shows that order; binding
            // is skipped while the list control is not created yet or the value is null.
            set
            {
                _Consts = value;

                if (DeviceNumbers_itemsListConrtol != null && _Consts != null)
                {
                    Consts.Collection.Sort();

                    DeviceNumbers_itemsListConrtol.SetList(Consts.Collection);
                }

            }
        }
        // Исходные данные по планшету (может быть null)
        Planshet _Planshet;

        /// <summary>
        /// Исходные данные по планшету (может быть null).
        /// Нужен если у кривой включен свой сбор констант
        /// </summary>
        public Planshet Planshet
        {
            get { return _Planshet; }
            set { _Planshet = value; }
        }

        /// <summary>
        /// With this constructor Consts and Planshet stay null until they are assigned.
        /// </summary>
        public ConstantManagerControl()

        {
            InitializeComponent();
        }
        /// <param name="consts">Долен быть уже создан</param>
        /// <param name="plt">может быть null</param>
        public ConstantManagerControl(ConstantsCollection consts, Planshet plt)
        {
            InitializeComponent();
            this.Planshet = plt;
            this.Consts = consts;
            // Clears both labels so no expression or expiry text shows before a selection is made.
            this.Expression_label.Text = "";
            this.ClbExp_label.Text = "";
        }

        /// <summary>
        /// Событие срабатывает при выборе набора для прибора.
        /// </summary>
        /// <param name="sender">Набор констант для прибора (sender is DeviceConstants)</param>
        /// <param name="e"></param>
        private void DeviceNumbers_itemsListConrtol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex during a restore raises this event again; the flag was set
            // just before that assignment, so the repeat call returns here without asking again or
            // reloading.
            if (this.RestorePrevCurveList)
            {
                //Выделенная кривая не была принята и выделение было восстановлено
                this.RestorePrevCurveList = false;
                return;
            }

            // Other handlers also call this method directly with a DeviceConstants; any other
            // sender gives null, which hides the group box.
            DeviceConstants dc = sender as DeviceConstants;

            // True means the user pressed Cancel on unsaved curve edits; the old index is put back
            // only if one was recorded, otherwise the switch goes ahead.
            if (AskCurveChanged())
            {
                if (this.PrevSelectedToolIndex >= 0)
                {
                    RestorePrevCurveList = true;
                    this.DeviceNumbers_itemsListConrtol.Items_listBox.SelectedIndex = this.PrevSelectedToolIndex;
                    return;
                }
            }
            this.PrevSelectedToolIndex = this.DeviceNumbers_itemsListConrtol.Items_listBox.SelectedIndex;
            // SelectedDC is what the length box, the context-menu items and adding curves work on.
            this.SelectedDC = dc;

            if (dc != null)
            {
                string mtext = "Mertology for".Loc("Метрология для модуля", "Modul üçün metrologiya");
                SelectedDiveceConsts_groupBox.Text = mtext + " '" + Consts.Name.ToUpper() + "' № " + dc.Number;

                this.ClbExp_label.Text = "";
                if (dc.Date.HasValue)
                {
                    SelectedDiveceConsts_groupBox.Text += " [" + dc.Date.Value.ToShortDateString() + "]";
                    // Days left equal Date plus ClbExparationTimeD minus now; calibrated 20 days
                    // ago with a 30-day period gives about 10, so the orange branch runs, and the
                    // (int) cast shows 10.7 as 10.
                    double day = (dc.Date.Value.AddDays(Reg3Config.Instance.ClbExparationTimeD) - DateTime.Now).TotalDays;

                    // Under zero means expired (red), under 14 days is a warning (orange),
                    // anything else is black.
                    if (day < 0)
                    {
                        this.ClbExp_label.ForeColor = System.Drawing.Color.Red;
                        this.ClbExp_label.Text = "Срок калибровки истек";
                    }
                    else if (day < 14)
                    {
                        this.ClbExp_label.ForeColor = System.Drawing.Color.Orange;
                        this.ClbExp_label.Text = "Срок калибровки истекает через " + ((int)day).GetNumericString("день", "дней", "дня");
                    }
                    else
                    {
                        this.ClbExp_label.ForeColor = System.Drawing.Color.Black;
                        this.ClbExp_label.Text = "Срок калибровки истекает через " + ((int)day).GetNumericString("день", "дней", "дня");
                    }
                }

                Curves_itemsListConrtol.SetList(dc.Collection);

                SelectedDiveceConsts_groupBox.Visible = true;
                // Assigning Text raises DeviceLength_textBox_TextChanged, which parses the text
                // back into SelectedDC.DeviceLength.
                DeviceLength_textBox.Text = dc.DeviceLength.HasValue ? dc.DeviceLength.ToString() : "";
            }
            else
            {
                SelectedDiveceConsts_groupBox.Visible = false;
            }
        }


        // Связываем признак изменения констант с тем что есть возможность записать их в файл.
        private bool _ConstntsChanged;
        /// <summary>
        /// Эти константы внесли изменения.
        /// В результате стала доступна кнопка "Записать константы"
        /// </summary>
        public bool ConstantsChanged
        {
            get { return _ConstntsChanged; }
            // Keeps SaveConstants_button.Enabled equal to the flag; the null check covers calls
            // made before InitializeComponent creates the button.
            set
            {
                _ConstntsChanged = value;
                if (SaveConstants_button != null)
                {
                    this.SaveConstants_button.Enabled = value;
                }
            }
        }

        // Устанавливает последнюю редактированную версию кривой в значение помошника кривой
        private void ApplyConstants(CurveConstants cc)
        {
            // Finds the stored curve with the same Name in the curve list and replaces it at that
            // index with cc; nothing changes if the list is not a CurveConstantsCollection or no
            // curve has that name.
            CurveConstantsCollection cC = this.Curves_itemsListConrtol.List.GetList() as CurveConstantsCollection;
            if (cC != null && cc != null)
            {
                CurveConstants ecc = cC.GetItem(cc.Name) as CurveConstants;

                if (ecc != null) // должна быть найдена
                {
                    int ind = cC.IndexOf(ecc);
                    // Cleared before ReplaceItem, so AskCurveChanged, if it is reached during the
                    // replacement, finds no pending edits.
                    this.ConstantsChanged = false;
                    this.Curves_itemsListConrtol.ReplaceItem(ind, cc);

                    this.Consts.Changed = true;
                }
            }
        }
        /// <summary>
        /// Сохраняет данные но спрашивает чы отменить закрытие
        /// </summary>
        /// <returns></returns>
        public bool OnClosing()
        {
            // True means the user chose Cancel and closing should stop; Yes saves the edits and No
            // drops them.
            return this.AskCurveChanged();
        }
        // Признак того что мы восстановили выделение прежней кривой
        bool RestorePrevMetrology;

        /// <summary>
        /// Предлагает внести изменения в выбранную кривую.
        /// true- прерывает смену кривой
        /// </summary>
        /// <returns></returns>
        bool AskCurveChanged()
        {
            bool cancel = false;
            if (ConstantsChanged)
            {
                // Reads the edited copy from the editor; its Name decides which stored curve
                // ApplyConstants replaces.
                CurveConstants cc = this.metrologyControl.GetMetrology();

                string message = "Save changes for curve ".Loc("Сохранить изменения для кривой ", "Əyridə dəyişiklikləri saxla ") + cc.Name + "?";
                string caption = "Curve '".Loc("Кривая '", "Əyri '") + cc.Name +"'";
                DialogResult dres = MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dres == DialogResult.Yes)
                {
                    this.ApplyConstants(cc);
                }

                // Yes and No both clear the pending flag; Cancel keeps it, so the edits stay
                // pending and the caller reverts the selection.
                cancel = (dres == DialogResult.Cancel);
                if (!cancel)
                {
                    ConstantsChanged = false;
                }
            }

            return cancel;
        }


        // Признак того что выделенная кривая не была сохранена.
        // И мы вернули выделение прежней кривой.
        bool RestorePrevCurveList;

        private void Curves_itemsListConrtol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard as in the device handler, for the repeat event raised when this handler
            // restores the curve index.
            if (this.RestorePrevMetrology)
            {
                RestorePrevMetrology = false;
                return;
            }
            CurveConstants cc = sender as CurveConstants;

            if (AskCurveChanged())
            {
                if (this.PrevSelectedCurveIndex >= 0)
                {
                    RestorePrevMetrology = true;
                    this.Curves_itemsListConrtol.Items_listBox.SelectedIndex = this.PrevSelectedCurveIndex;
                    return;
                }
            }
            // Saved so that a later Cancel can return to this curve; it stays -1 until a selection
            // goes through.
            this.PrevSelectedCurveIndex = this.Curves_itemsListConrtol.Items_listBox.SelectedIndex;


            if (cc != null)
            {
                LineCurve crv = null;
                if (this.Planshet != null)
                {
                    // An expression is shown only when a Planshet is present and holds a LineCurve
                    // with this name.
                    crv = this.Planshet.Curves.GetItem(cc.Name) as LineCurve;
                }

                Expression_label.Text = crv != null ? cc.Name + " = " + crv.Expression : "";

                metrologyControl.SetMetrology(cc);
            }
            else
            {
                this.Expression_label.Text = "";
            }

            // Editor and panel are shown or hidden together, following whether a curve is
            // selected.
            this.metrologyControl.Visible = 
                this.CurveInfo_panel.Visible = cc != null;

            // Cleared last, so PropertyChanged events raised while the editor loads, if any, do
            // not leave the new curve marked as edited.
            ConstantsChanged = false;
        }

        private void metrologyControl_PropertyChanged(object sender, EventArgs e)
        {
            // Any edit in the editor marks the curve pending and enables the save button.
            ConstantsChanged = true;
        }

        private void SaveConstants_button_Click(object sender, EventArgs e)
        {
            ConstantsChanged = false;

            // Writes the editor's constants back into the curve list without asking.
            ApplyConstants(this.metrologyControl.GetMetrology());
        }

        private void DeviceNumbers_itemsListConrtol_Added(object sender, AddItemEventArgs e)
        {
            // The list control creates the new DeviceConstants; only its Number is kept when a
            // template is cloned below.
            DeviceConstants dc = sender as DeviceConstants;
            if (dc == null)
            {
                return;
            }
            //Новый номер должен быть строковый
            string deviceNumber = dc.Number;
            if (!e.Pasted)
            {
                if (this.Consts.Collection.Count > 1)
                {
                    // Count - 2 is the entry before the last one: with 3 devices, index 1 is
                    // cloned, so the new device starts with that device's curves and settings
                    // under the new number.
                    dc = this.Consts.Collection[Consts.Collection.Count - 2].CloneXml<DeviceConstants>();
                    dc.Number = deviceNumber;
                }
                // Входит ли кривая в состав приемника
                else if (Planshet != null)
                {
                    // With no earlier device, each LineCurve whose ConstantSourse matches
                    // Consts.Name (ignoring case) and has constants or enabled calibration gives
                    // one entry, filled from its constants and a copy of its calibration.
                    foreach (LineCurve lc in Planshet.LineCurves)
                    {
                        if (lc.ConstantSourse.ToLower() == Consts.Name.ToLower())
                        {
                            if (lc.Constants.Collection.Count > 0 || lc.Calibration.Enabled)
                            {
                                CurveConstants cc = new CurveConstants(lc.Name);
                                cc.Collection = CurveConstants.FromStringList(lc.Constants.ToStringList()).Collection;
                                cc.Calibration = lc.Calibration.CloneXml() as CurveClb;
                                dc.Collection.Add(cc);
                            }
                        }
                    }
                }
            }

            // Добавление в коллекцию
            DeviceConstantsCollection dCC = this.DeviceNumbers_itemsListConrtol.List as DeviceConstantsCollection;
            // The stored entry with this number is replaced by dc, which may be a clone rather
            // than the object the list holds.
            if (dCC != null)
            {
                // Вообще то оно должно подставиться само
                DeviceConstants existDc = dCC.GetItem(deviceNumber) as DeviceConstants;
                if (existDc != null)
                {
                    int ind = dCC.IndexOf(existDc);
                    this.DeviceNumbers_itemsListConrtol.ReplaceItem(ind, dc);
                }
            }

            this.Consts.Changed = true;
        }

        /// <summary>
        /// Set only by the device selection handler; null when no device is selected.
        /// </summary>
        DeviceConstants SelectedDC;
        private void Curves_itemsListConrtol_TryGetNewItem(object sender, TryGetNewItemEventArgs e)
        {
            // Curves are added straight into the selected device's collection; the event args are
            // not used.
            DeviceConstants dc = SelectedDC;
            if (dc == null)
            {
                return;
            }
            List<Curve> curves = new List<Curve>();
            if (Planshet != null)
            {
                foreach (Curve crv in Planshet.Curves)
                {
                    bool exist = false;
                    foreach (CurveConstants cC in dc.Collection)
                    {
                        // Exact, case-sensitive name match; curves the device already has are left
                        // out of the choice.
                        if (cC.Name == crv.Name)
                        {
                            exist = true;
                        }
                    }

                    if (!exist)
                    {
                        curves.Add(crv);
                    }
                }
            }

            // With no Planshet, or all its curves already present, it returns with no dialog and
            // Consts.Changed is not set.
            if (curves.Count == 0)
            {
                return;
            }
            ItemsSelectionDlg selDlg = new ItemsSelectionDlg(curves, false);
            selDlg.Text = "Select curves".Loc("Выберите кривые","Əyriləri seç");

            if (selDlg.ShowDialog() == DialogResult.OK)
            {
                foreach (object o in selDlg.SelectedItems)
                {
                    string wh = (o as Curve).Name;

                    CurveConstants cc = new CurveConstants(wh);
                    LineCurve crv = null;
                    if (this.Planshet != null)
                    {
                        crv = this.Planshet.Curves.GetItem(wh) as LineCurve;
                    }
                    if (crv != null)
                    {
                        // Constants are copied only from a LineCurve; any other curve gets an
                        // empty CurveConstants.
                        cc.Collection = CurveConstants.FromStringList(crv.Constants.ToStringList()).Collection;
                    }
                    dc.Collection.Add(cc);

                    // Re-running the device handler rebinds the curve list so the added curve
                    // appears.
                    this.DeviceNumbers_itemsListConrtol_SelectedIndexChanged(dc, EventArgs.Empty);
                }
            }

            this.Consts.Changed = true;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void DeviceNumbers_itemsListConrtol_Cleared(object sender, EventArgs e)
        {
            this.Consts.Changed = true;
        }

        private void DeviceNumbers_itemsListConrtol_Deleted(object sender, EventArgs e)
        {
            this.Consts.Changed = true;
        }

        private void DeviceLength_textBox_TextChanged(object sender, EventArgs e)
        {
            if (SelectedDC != null)
            {
                // A valid number sets DeviceLength and marks Consts changed; an empty or invalid
                // text sets it to null without marking.
                string txt = this.DeviceLength_textBox.Text.NormalizeDecimal();
                decimal l;
                if (Decimal.TryParse(txt, out l))
                {
                    SelectedDC.DeviceLength = l;
                    this.Consts.Changed = true;
                }
                else
                {
                    SelectedDC.DeviceLength = null;
                }
            }
        }

        private void установитьДатуКалибровкиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedDC != null)
            {
                Dialogs.GetDateForm dlg = new Dialogs.GetDateForm();
                if (SelectedDC.Date.HasValue)
                    dlg.Value = SelectedDC.Date.Value;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Dates up to one day past now are accepted: at noon, tomorrow 11:00 passes
                    // but tomorrow 13:00 is refused and nothing changes.
                    if (dlg.Value > DateTime.Now.AddDays(1))
                    {
                        MessageBox.Show("Дата калибровки не может быть больше текущей даты", "Метрология", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    SelectedDC.Date = dlg.Value;
                    this.Consts.Changed = true;

                    // Refreshes the group box header and the expiry label with the new date.
                    this.DeviceNumbers_itemsListConrtol_SelectedIndexChanged(SelectedDC, EventArgs.Empty);
                }
            }
        }

        private void Curves_itemsListConrtol_Deleted(object sender, EventArgs e)
        {
            this.Consts.Changed = true;
        }

        private void Curves_itemsListConrtol_Cleared(object sender, EventArgs e)
        {
            this.Consts.Changed = true;
        }

        private void изменитьНомерToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedDC != null)
            {
                DeviceConstants curC = SelectedDC;
                GetStringDlg dlg = new GetStringDlg();
                dlg.Selected = curC.Number;
                dlg.Text = "Укажите номер";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The number changes in place; SetList rebinds without sorting, and the same
                    // object is then reselected and its header refreshed.
                    SelectedDC.Number = dlg.Selected;
                    this.Consts.Changed = true;
                    DeviceNumbers_itemsListConrtol.SetList(Consts.Collection);
                    DeviceNumbers_itemsListConrtol.Items_listBox.SelectedItem = curC;
                    this.DeviceNumbers_itemsListConrtol_SelectedIndexChanged(curC, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// -1 means no earlier selection, so a Cancel cannot restore one and the switch goes ahead.
        /// </summary>
        int PrevSelectedCurveIndex = -1;
        int PrevSelectedToolIndex = -1;
    }

}
