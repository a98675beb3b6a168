/*
 * Handles menu and form events of the main registration window: downloading and running an update,
 * asynchronous load and closing, opening an event log, building a devices menu and applying a
 * device file's INI values to saved planshets, and commands for a connected Horiz registrator.
 * BuildDeviceMenu stores each device file path in a menu item's Tag, and OnDeviceItemClick reads
 * that path back. The registrator commands share one guard: the global connection flag, a current
 * registrator of Horiz type, and that registrator's own connection. If the guard fails they show
 * an error box with the same text and caption. All user-visible text comes from lookups by numeric
 * id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Registration3
{
    public partial class Main_Form : Form, Brideno.IMainRegWindow
    {
        /// <summary>
        /// Returns true only when IsAlreadyInstalled reports true. Every other path returns false,
        /// including the one that starts the downloaded file. The checks run in order: a blocked
        /// download warns and stops, an installed copy returns at once, and a declined question
        /// stops.
        /// </summary>
        private bool TryDownloadUpdate()
        {
            if (IsDownloadBlocked())
            {
                ShowWarningMessageBox((string)LookupString(18686), WindowCaption);
                return false;
            }
            if (IsAlreadyInstalled())
                return true;
            if (!ShowQuestionMessageBox((string)LookupString(18892), WindowCaption, false))
                return false;

            // The file is downloaded and written only when it is not already in the application
            // folder, so a later call reuses the copy on disk and runs it without fetching it
            // again.
            string fileName = (string)CombinePaths(GetAppPath(), LookupString(19394));
            if (!FileExists(fileName))
            {
                byte[] data = Brideno.Utils.DownloadDataFromWeb((string)LookupString(19436));
                WriteFileBytes(fileName, data);
            }
            RunFile(fileName);
            return false;
        }

        /// <summary>
        /// Wraps the synchronous OnFormLoad in a delegate that returns an already completed task.
        /// It hands that delegate to an AsyncHandlerState driven by AsyncVoidMethodBuilder, with
        /// State set to -1 before Start is called.
        /// </summary>
        private void OnLoadAsync(object sender, EventArgs e)
        {
            AsyncHandlerState stateMachine = default;
            stateMachine.MethodBuilder = AsyncVoidMethodBuilder.Create();
            stateMachine.Form = this;
            stateMachine.Run = () => { OnFormLoad(sender, e); return Task.FromResult(0); };
            stateMachine.State = -1;
            stateMachine.MethodBuilder.Start(ref stateMachine);
        }

        /// <summary>
        /// Same pattern as OnLoadAsync, but Run returns the task produced by
        /// MainWindowHelper.OnClosing.
        /// </summary>
        private void OnClosingAsync(object sender, EventArgs e)
        {
            AsyncHandlerState stateMachine = default;
            stateMachine.MethodBuilder = AsyncVoidMethodBuilder.Create();
            stateMachine.Form = this;
            stateMachine.Run = () => MainForm.MainWindowHelper.OnClosing();
            stateMachine.State = -1;
            stateMachine.MethodBuilder.Start(ref stateMachine);
        }

        private void OnOpenEventLog(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The finally block disposes the dialog whether it is confirmed, cancelled, or the
            // filter setup throws.
            try
            {
                // The filter is joined from three looked-up parts, and only an OK result opens the
                // event viewer for the chosen file.
                SetFileFilter(dialog, ConcatFilterParts(LookupString(19526), LookupString(19564), LookupString(19586)));
                if (ShowCommonDialog(dialog) == DialogResult.OK)
                    ShowControl(new Brideno.Registrators.Horiz.HorizEventViewerForm((string)GetFileName(dialog)));
            }
            finally
            {
                if (dialog != null)
                    DisposeObject(dialog);
            }
        }

        private void OnExtractClick(object sender, EventArgs e)
        {
            ShowDialogForm(new Brideno.HrzExtractForm());
        }

        private void BuildDeviceMenu(object sender, EventArgs e)
        {
            // Each run clears the existing drop-down items before adding one item per file found,
            // so entries are not duplicated. Item text comes from GetPlanshetNameFromPath, and Tag
            // keeps the full path.
            object files = GetFilesInFolder(CombinePaths(GetPlanshPath(), Resources2.Strings.GetString(19598)), LookupString(19624));
            ClearToolStripItems(GetDropDownItems(devicesMenu));
            string[] fileNames = (string[])files;
            for (int index = 0; index < fileNames.Length; index++)
            {
                string fileName = fileNames[index];
                ToolStripMenuItem item = new ToolStripMenuItem((string)GetPlanshetNameFromPath(fileName)) { Tag = fileName };
                item.Click += OnDeviceItemClick;
                AddToolStripItem(devicesMenu.DropDownItems, item);
            }
        }

        /// <summary>
        /// Each INI group in the chosen file names one planshet file: the group name with '[' and
        /// ']' trimmed from both ends plus a fixed suffix, for example "[A]" becomes "A" plus the
        /// suffix. Groups whose planshet file does not exist are skipped.
        /// </summary>
        private void OnDeviceItemClick(object sender, EventArgs e)
        {
            string planshetFolder = (string)CombinePaths(GetPlanshPath(), LookupString(19598));
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // Returns without a message when the sender is not a menu item, has no Tag, or its
            // file has disappeared since the menu was built.
            if (item == null || GetItemTag(item) == null)
                return;
            if (!File.Exists(item.Tag.ToString()))
                return;

            string question = (string)ConcatStrings(Resources2.Strings.GetString(19638), GetItemText(item), LookupString(9376));
            question = (string)ConcatStrings(question, LookupString(19844));
            if (!ShowQuestionMessageBox(question, (string)LookupString(19598), false))
                return;

            foreach (Brideno.INIGroup group in new Brideno.INIData(GetItemTag(item).ToString()).Groups)
            {
                string planshetFile = Path.Combine(planshetFolder, string.Concat((string)TrimChars(GetGroupName(group), new char[] { ']', '[' }), Resources2.Strings.GetString(4592)));
                if (!FileExists(planshetFile))
                    continue;

                Brideno.Registration.Planshet planshet = (Brideno.Registration.Planshet)LoadPlanshetFromFile(planshetFile);
                Brideno.HorizDeviceSettings settings = (Brideno.HorizDeviceSettings)GetDeviceSettings(planshet);
                // Only records that pass the HasValue filter are visited, and the finally block
                // disposes the enumerator.
                IEnumerator<Brideno.INIRecord> records = ((IEnumerable<Brideno.INIRecord>)group.Records).Where(DelegateCache.Converters.HasValue).GetEnumerator();
                try
                {
                    while (MoveNextItem(records))
                    {
                        Brideno.INIRecord record = records.Current;
                        // The value is trimmed and normalized once, then used both for the
                        // property conversion and for decimal.TryParse below.
                        string value = (string)NormalizeDecimal(TrimText(record.Value));
                        string name = (string)TrimText(GetRecordName(record));

                        // A record whose name matches no settings property is not converted here,
                        // but it still reaches the curve check below.
                        PropertyDescriptor property = (PropertyDescriptor)FindProperty(TypeDescriptor.GetProperties(settings), name, true);
                        if (property != null)
                        {
                            object converted = ConvertFromString(GetConverter(property), value);
                            SetPropertyValue(property, settings, converted);
                        }

                        // Records whose names start with a looked-up prefix also set a curve. '@'
                        // characters are trimmed from both ends to find the curve by name, and the
                        // value is applied only if it parses as a decimal.
                        if (!name.StartsWith((string)LookupString(19920)))
                            continue;

                        decimal curveValue = default(decimal);
                        Brideno.Registration.Curve curve = FindCurve(planshet.Curves, TrimChars(name, new char[] { '@' })) as Brideno.Registration.Curve;
                        if (curve != null && decimal.TryParse(value, out curveValue))
                            ApplyCurveValue(curve, curveValue);
                    }
                }
                finally
                {
                    if (records != null)
                        DisposeObject(records);
                }
                // Each planshet is saved once, after all records of its group are applied. The
                // confirmation message is shown once, after every group has been processed.
                SaveXmlFile(planshet);
            }

            ShowMessageBox((string)LookupString(19926), Resources2.Strings.GetString(19598));
        }

        private void OnPlaceholderClick2(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the commands below, a failed check or a declined question returns silently with
        /// no error box.
        /// </summary>
        private void ConfirmRegistratorReset(object sender, EventArgs e)
        {
            if (!IsRegistratorConnected())
                return;
            if (!(GetCurrentRegistrator() is Brideno.HorizRegistrator))
                return;
            string question = Resources2.Strings.GetString(19972);
            if (!ShowQuestionMessageBox(question, WindowCaption, false))
                return;
            ResetRegistrator(GetCurrentRegistrator() as Brideno.HorizRegistrator);
        }

        private void OnEditChargeModes(object sender, EventArgs e)
        {
            // Charge modes are saved only when the editor closes with OK; any other result
            // discards the edits.
            Brideno.RenamableItemListEditorDlg dialog = new Brideno.RenamableItemListEditorDlg((Brideno.IItemsCollection)GetChargeModes());
            if (ShowModalForm(dialog) != DialogResult.OK)
                return;
            SaveChargeModes((Brideno.Registrators.Horiz.HorizChargeModes)GetEditedItems(dialog));
        }

        private void OnFormatDrive(object sender, EventArgs e)
        {
            Brideno.Registrators.Horiz.FlashFormater.FormatDriveByWindows();
        }

        private void OnShowServiceWindow(object sender, EventArgs e)
        {
            // The && operators short-circuit, so IsRegConnected and the cast run only when the
            // current registrator is a HorizRegistrator and the `as` cast cannot yield null.
            if (IsRegistratorConnected()
                && Brideno.Registrator.Current is Brideno.HorizRegistrator
                && IsRegConnected(GetCurrentRegistrator() as Brideno.HorizRegistrator))
            {
                (Brideno.Registrator.Current as Brideno.HorizRegistrator).ShowServiceWindow();
                return;
            }
            ShowErrorMessageBox((string)LookupString(20200), (string)LookupString(19598));
        }

        private void OnRegistratorStatusCheck(object sender, EventArgs e)
        {
            // Same guard, but the connection test reads Registrator.CurrentConnected directly.
            if (Brideno.Registrator.CurrentConnected
                && GetCurrentRegistrator() is Brideno.HorizRegistrator
                && IsRegConnected(GetCurrentRegistrator() as Brideno.HorizRegistrator))
            {
                CheckRegistratorStatus(GetCurrentRegistrator() as Brideno.HorizRegistrator);
                return;
            }
            ShowErrorMessageBox((string)LookupString(20200), (string)LookupString(19598));
        }

        private void OnRegistratorAction(object sender, EventArgs e)
        {
            // Same three-part guard; the third part reads the registrator's RegConnected property
            // directly.
            if (IsRegistratorConnected()
                && GetCurrentRegistrator() is Brideno.HorizRegistrator
                && (GetCurrentRegistrator() as Brideno.HorizRegistrator).RegConnected)
            {
                RunRegistratorAction(Brideno.Registrator.Current as Brideno.HorizRegistrator);
                return;
            }
            ShowErrorMessageBox((string)LookupString(20200), (string)LookupString(19598));
        }

        /// <summary>
        /// Same guard; when it passes, the state is set with true as the second argument.
        /// </summary>
        private void OnSetRegistratorState(object sender, EventArgs e)
        {
            if (IsRegistratorConnected()
                && GetCurrentRegistrator() is Brideno.HorizRegistrator
                && IsRegConnected(Brideno.Registrator.Current as Brideno.HorizRegistrator))
            {
                SetRegistratorState(GetCurrentRegistrator() as Brideno.HorizRegistrator, true);
                return;
            }
            ShowErrorMessageBox(Resources2.Strings.GetString(20200), (string)LookupString(19598));
        }

        private void OnRegistratorOperation(object sender, EventArgs e)
        {
            // Same guard; when it passes, the operation runs on the current Horiz registrator.
            if (Brideno.Registrator.CurrentConnected
                && Brideno.Registrator.Current is Brideno.HorizRegistrator
                && IsRegConnected(GetCurrentRegistrator() as Brideno.HorizRegistrator))
            {
                RunRegistratorOperation(GetCurrentRegistrator() as Brideno.HorizRegistrator);
                return;
            }
            ShowErrorMessageBox((string)LookupString(20200), (string)LookupString(19598));
        }
    }
}
