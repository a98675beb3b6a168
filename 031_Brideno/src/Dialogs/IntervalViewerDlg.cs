/*
 * Shows a recorded interval on the graph pane and turns menu clicks into calls on an
 * IntervalViewerHelper, which holds the interval, planshet and plugins. Each constructor builds
 * the designer controls, creates the helper around graphPane, opens a file and then calls Init,
 * which sets the menus from what was loaded and subscribes to planshet and helper events. Helper
 * property changes keep the status label and the acoustic and spectrum menu items current. A timer
 * steps the cursor through the session and wraps at the ends. The acoustic and spectrum windows
 * are each reused until disposed, and are tiled side by side with this form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno;
using System.Xml.Serialization;
using Brideno.Dialogs.Registration;
using Brideno.Dialogs;

namespace Brideno.Dialogs
{
    public partial class IntervalViewerDlg : Form
    {
        /// <summary>
        /// Created in each constructor only after InitializeComponent, because it is bound to
        /// graphPane; every later menu handler reads the interval, session and planshet through it.
        /// </summary>
        IntervalViewerHelper Helper;
        /// <summary>The viewer's interval and planshet (Synchro.SetPlanshet draws a folder's interval with a given planshet).</summary>
        public IntervalViewerHelper ViewerHelper => Helper;
        /// <summary>
        /// The one acoustic window for this viewer; a new one is built only when this is null or
        /// the previous window was disposed.
        /// </summary>
        AcousticViewForm AcousticViewForm;

        /// <summary>
        /// Signed depth change applied on each timer tick: negative moves the cursor up, positive
        /// moves it down, and 0 means stopped.
        /// </summary>
        int MoveCursorStep = 0;

        /// <summary>
        /// The one spectrum window, reused in the same way as AcousticViewForm.
        /// </summary>
        SpectrsForm SpecForm;

        void OnPlanshetChanged(object sender, EventArgs e)
        {
            // The planshet event can still arrive after this form is closed, and rendering a
            // disposed pane would fail.
            if (IsDisposed) return;
            graphPane.Render();
        }

        /// <summary>
        /// All arguments are joined with no separator into one file name, so {"a", "b"} opens "ab".
        /// </summary>
        public IntervalViewerDlg(string[] args)
        {
            InitializeComponent();

            string fileName = "";
            for (int i = 0; i < args.Length; i++)
                fileName += args[i];

            Helper = new IntervalViewerHelper(this, graphPane);
            Helper.OpenFile(fileName);
            // Init must follow OpenFile because it reads Helper.Interval and Helper.Planshet from
            // the file just loaded.
            Init();
        }

        public IntervalViewerDlg(string fileName)
        {
            InitializeComponent();
            Helper = new IntervalViewerHelper(this, graphPane);
            Helper.OpenFile(fileName);
            Init();
        }

        /// <summary>
        /// Brings the menus and caption in line with the loaded file; the Open handler calls it
        /// again after loading another file.
        /// </summary>
        void Init()
        {
            Cursor_toolStripStatusLabel.Text = "";

            // The events viewer is enabled only if the collection exists and holds at least one
            // event.
            viewRegistratorEventsToolStripMenuItem.Enabled = Helper.Interval.IntervalInfo.EventsCollection != null && Helper.Interval.IntervalInfo.EventsCollection.Count > 0;

            this.Text = Helper.Caption;
            // Width reaches 10 px past the right edge of the depth scroll bar.
            Width = graphPane.DepthScrollBar.Right + 10;

            // Each scale item's Tag is compared with the current scale, so with the designer's
            // scale of 100 only the "100" item ends up checked.
            foreach (ToolStripMenuItem item in масштабToolStripMenuItem.DropDownItems)
                item.Checked = Convert.ToDecimal(item.Tag) == graphPane.UnitConvert.Scale;

            сравнитьПоказанияToolStripMenuItem.Visible = Helper.Planshet.CompareMode;

            // The stored setting is applied only if it is a bool; otherwise the pane keeps its
            // designer default of a visible table.
            object ob = UserSettings.Get("TableVisible");
            if (ob is bool)
                graphPane.TableVisible = tableToolStripMenuItem.Checked = (bool)ob;

            graphPane.MainGraph.PlanshetChanged += OnPlanshetChanged;
            acousticWindowToolStripMenuItem.Visible = Helper.Planshet.Acoustics.Count > 0;
            spectrumsWindowToolStripMenuItem.Visible = Helper.Planshet.Spectrs.Count > 0;

            Helper.PropertyChanged += Helper_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to the "CursorText" and "Planshet" property names; all others are ignored.
        /// </summary>
        void Helper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CursorText")
                Cursor_toolStripStatusLabel.Text = Helper.CursorText;

            if (e.PropertyName == "Planshet")
            {
                acousticWindowToolStripMenuItem.Visible = Helper.Planshet.Acoustics.Count > 0;
                spectrumsWindowToolStripMenuItem.Visible = Helper.Planshet.Spectrs.Count > 0;
            }
        }

        private void verticalRulerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphPane.VRulerVisible = verticalRulerToolStripMenuItem.Checked;
        }

        private void horizontalRuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphPane.HRulerVisible = horizontalRuleToolStripMenuItem.Checked;
        }

        private void tableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphPane.TableVisible = tableToolStripMenuItem.Checked;
            // Saved so that Init restores the same table visibility the next time the viewer
            // opens.
            UserSettings.Set("TableVisible", graphPane.TableVisible);
        }

        private void обновитьToolStripMenuItem_Click(object sender, EventArgs e)
        {
            graphPane.Render();
        }

        /// <summary>
        /// Shared by all nine scale items: the clicked item is checked and the others are
        /// unchecked, so exactly one stays selected.
        /// </summary>
        private void масштабToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in масштабToolStripMenuItem.DropDownItems)
            {
                if (sender == item)
                {
                    DepthDiapason dia = graphPane.DepthDiapason;
                    // The centre of the visible range is taken before the scale changes: Up 1000
                    // and Down 3000 give d = 1000 + 2000 / 2 = 2000.
                    long d = dia.Up + (dia.Down - dia.Up) / 2;
                    item.CheckState = CheckState.Checked;
                    // Only the scale is replaced, taken from the item's Tag; the current
                    // resolution is kept.
                    graphPane.UnitConvert = new UnitConvert(Convert.ToInt32(item.Tag), graphPane.UnitConvert.Resolution);
                    // Jumping to the saved centre keeps the same depth in the middle of the view
                    // after the zoom.
                    graphPane.JumpToDepth(d);
                    // Skips the unchecking below for the clicked item.
                    continue;
                }

                item.CheckState = CheckState.Unchecked;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.Print();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = RegPaths.IntervalsPath;

            // On cancel, nothing is reloaded and the current interval stays shown.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Helper.OpenFile(dlg.FileName);
                Init();
            }
        }

        /// <summary>
        /// Each export handler awaits the helper's task, so the message loop keeps running while
        /// the file is written.
        /// </summary>
        private async void lISToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.SaveCurvesToLIS();
        }

        private async void saveCurvesToLASToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.SaveCurvesToLAS();
        }

        private async void gDTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.SaveCurvesToGdt();
        }

        private async void excelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.SaveCurvesToExcel();
        }

        private async void bMPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.SaveToBMP();
        }

        private void spectrsToTXTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ExportSpectrsToTXT();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.Save();
        }

        private void recalculateCurvesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.Recalculate();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.SaveAs();
        }

        private void viewIntervalInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editor works on a CloneXml copy, so Cancel leaves the interval's info unchanged;
            // OK puts the edited object in its place.
            ConfigForm frm = new ConfigForm(Helper.Interval.IntervalInfo.CloneXml(), false, PropertySort.NoSort);
            frm.Text = "Information".Loc("Информация об интервале", "İnterval haqqında məlumat");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                Helper.Interval.IntervalInfo = frm.SelectedObject as IntervalInfo;
            }
        }

        private void replacePlanshetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ReplacePlanshet();
        }

        private void statisticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The statistic window follows cursor moves on the pane and can move the main cursor
            // through SetCursor.
            StatisticForm frm = new StatisticForm(Helper.Planshet, Helper.Interval.Session);
            graphPane.CursorWasSet += frm.OnCursor;
            // The cursor subscription is removed when the window closes, so a closed form gets no
            // more cursor events.
            frm.FormClosed += (s, a) => graphPane.CursorWasSet -= frm.OnCursor;
            frm.SetCursor += StatisticForm_SetCursor;
            frm.Show();
        }

        void StatisticForm_SetCursor(object sender, SetCursorEventArgs e)
        {
            graphPane.MainGraph.SetCursor(e.Depth);
        }

        private void replaceToCurrentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ReplaceToCurrent();
        }

        private void IntervalViewerDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Gives the helper a chance to act before the form closes.
            Helper.OnClose();
        }

        private void exportPlanshetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ExportPlanshet();
        }

        private async void intervalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.ImportInterval();
        }

        private async void lASToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.ImportLAS();
        }

        private void clipboardGDTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ImportClipboardGDT();
        }

        private async void clearImportedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            await Helper.ClearImported();
        }

        private void оценкаКачестваToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ОценкаКачества();
        }

        private void acousticWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only plugins marked WorkInInterval are passed to a new window.
            if (AcousticViewForm == null || AcousticViewForm.IsDisposed)
            {
                AcousticViewForm = new Brideno.Registration.AcousticViewForm(Helper.Planshet, Helper.Plugins
                    .Where(p => p.WorkInInterval).ToArray());

                // The helper keeps a reference to the window.
                Helper.AcousticViewWindow = AcousticViewForm;
                AcousticViewForm.Show();

                // Waves are drawn at once only if a cursor is already set.
                if (graphPane.MainGraph.CursorPosition != null)
                    AcousticViewForm.DrawWaves(graphPane.MainGraph.CursorPosition.Depth,
                                                    Helper.Interval.Session);
            }
            else
            {
                AcousticViewForm.Show();
                AcousticViewForm.ActivateWindow();
            }
            // Runs for both a new and a reused window, so the pair is tiled again each time.
            SetHalfScreen(AcousticViewForm);
        }

        void StartMoveCurser(bool up)
        {
            // With no cursor, it starts one recording-point distance outside the session, past the
            // end it moves away from: moving up starts below MaxIndex, moving down starts above
            // MinIndex.
            if (graphPane.MainGraph.CursorPosition == null)
            {
                int maxRecordPointCm = Helper.Interval.IntervalInfo.Planshet.MaxRecordPointCm;
                long pos = up ? Helper.Interval.Session.MaxIndex + maxRecordPointCm : Helper.Interval.Session.MinIndex - maxRecordPointCm;
                graphPane.MainGraph.SetCursor((int)pos);
            }

            MoveCursor_timer.Enabled = true;
            // Moving up subtracts the session step, so depth indexes grow downward.
            MoveCursorStep = up ? -Helper.Interval.Session.Step : Helper.Interval.Session.Step;

        }

        void StopMoveCursor()
        {
            MoveCursor_timer.Enabled = false;
            MoveCursorStep = 0;
        }

        private void move_upToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartMoveCurser(true);
        }

        private void move_downToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartMoveCurser(false);
        }

        private void move_stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopMoveCursor();
        }

        /// <summary>
        /// Runs every 250 ms while enabled and moves the cursor by one step. Going down past
        /// MaxIndex + maxRecordPointCm, or up below MinIndex + maxRecordPointCm, wraps it to the
        /// other end. Example: MinIndex 0, MaxIndex 1000, 50 cm, step 10: the cursor at 1045 moves
        /// to 1055, which is above 1050, so it jumps to 0.
        /// </summary>
        private void MoveCursor_timer_Tick(object sender, EventArgs e)
        {
            if (graphPane.MainGraph.CursorPosition != null)
            {
                int newPos = graphPane.MainGraph.CursorPosition.Depth + MoveCursorStep;
                graphPane.MainGraph.SetCursor(newPos);

                int maxRecordPointCm = Helper.Interval.IntervalInfo.Planshet.MaxRecordPointCm;
                if (newPos > Helper.Interval.Session.MaxIndex + maxRecordPointCm && MoveCursorStep > 0)
                    graphPane.MainGraph.SetCursor((int)Helper.Interval.Session.MinIndex);
                else if (newPos < Helper.Interval.Session.MinIndex + maxRecordPointCm && MoveCursorStep < 0)
                    graphPane.MainGraph.SetCursor((int)Helper.Interval.Session.MaxIndex);
            }
            else
                StopMoveCursor();
        }

        private void viewRegistratorEventsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ViewRegistratorEvents();
        }

        /// <summary>
        /// Puts this form on the left half and f on the right half of the primary screen's working
        /// area; a 1920×1040 area gives each 960×1040, with f at x = 960.
        /// </summary>
        void SetHalfScreen(Form f)
        {
            var wa = Screen.PrimaryScreen.WorkingArea;
            // Leaves the maximized state first, since a maximized form would not take the new
            // location and size.
            if (WindowState == FormWindowState.Maximized) WindowState = FormWindowState.Normal;
            Location = new Point(0, 0);
            Size = new Size(wa.Width / 2, wa.Height);
            f.Location = new Point(wa.Width / 2, 0);
            f.Size = new Size(wa.Width / 2, wa.Height);
        }

        private void spectrumsWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SpecForm == null || SpecForm.IsDisposed)
            {
                // AllowClose is set on the new spectrum window, and it is registered with the
                // helper.
                SpecForm = new SpectrsForm(Helper.Interval.IntervalInfo.Planshet) { AllowClose = true };

                Helper.SpectrsWindow = SpecForm;

                SpecForm.DisableSelections();

                SpecForm.SetPluginControl(Helper.Plugins.Where(p => p.WorkInInterval).ToArray());
                SpecForm.Show();

                // If a cursor is set, the spectra are filled at its depth and each
                // interval-capable plugin redraws there too.
                if (graphPane.MainGraph.CursorPosition != null)
                {
                    SpecForm.SetData(Helper.Interval.Session, graphPane.MainGraph.CursorPosition.Depth);
                    foreach (IRegPlugin plugin in Helper.Plugins)
                        if (plugin.WorkInInterval)
                            plugin.RedrawFromInterval(Helper.Interval.Session, graphPane.MainGraph.CursorPosition.Depth);
                }
            }
            else
            {
                SpecForm.Show();
                SpecForm.ActivateWindow();
            }
            SetHalfScreen(SpecForm);
        }

        private void сравнитьПоказанияToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.CompareCurves();
        }

        private void shiftCurvesDepthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.ShiftCurvesDepth();
        }

        private void расчетДопускаПерфоратораToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var frm = new ДопускПерфоратора_Form();
            // The tolerance form gets cursor positions from the main graph for as long as it stays
            // subscribed.
            graphPane.MainGraph.CursorWasSet += frm.OnCursor;
            frm.Show();
        }

        private void выборДорожекToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The graph and its table are re-rendered only when track selection reports a change.
            if (Helper.Planshet.SelecTracks())
            {
                graphPane.Render();
                graphPane.TablePane.Render();
            }
        }

        private void planshetSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editor works on a clone, so Cancel leaves the current planshet untouched; the
            // using block disposes the editor afterwards.
            Planshet _tmp = Helper.Planshet.GetClone();
            using (var frm = new Registration3.PlanshEditor_Form(_tmp))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // On OK the interval info takes the editor's CurrentPlanshet, while the next
                    // two lines set Helper.Planshet and the graph pane to the edited clone _tmp.
                    Helper.Interval.IntervalInfo.Planshet = Helper.Planshet = frm.CurrentPlanshet;
                    Helper.Planshet = _tmp;
                    graphPane.Planshet = Helper.Planshet;
                }
            }
        }

        private void mMDepthCorrectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.MMDepthCorrection();
        }

        private void updatePlanshetParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Helper.UpdatePlanshetParams();
        }
    }
}
