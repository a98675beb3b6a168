/*
 * Event handlers behind the main window's session menu: rebuilding the intervals submenu,
 * printing, importing recorded data, clearing data, disconnecting the registrator and exporting
 * curves. Most handlers pass the current session and planshet straight to a helper. Printing and
 * the send dialog write the shared configuration back through SaveReg3Config. Import feeds a
 * file's records through a DataProcessor that writes to a temporary file, then copies each
 * resulting step record into the live session and redraws the graph pane.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using Brideno.Registration.Print;
using Brideno.Registrators;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        void BuildSessionMenu(object sender, EventArgs args)
        {
            // The submenu is rebuilt from scratch on every call, so clearing first keeps items
            // from earlier calls from piling up.
            MenuItem05.DropDownItems.Clear();

            ToolStripMenuItem folderItem = new ToolStripMenuItem((string)LookupString(7618));
            folderItem.Tag = GetIntervalsPath();
            folderItem.Click += new EventHandler(OnIntervalsFolderMenuClick);
            // The default folder entry shows as checked only when no custom intervals folder is
            // configured, that is, when the configured value is an empty string.
            folderItem.Checked = (string)GetIntervalsFolder(Reg3Config.Instance) == "";
            MenuItem05.DropDownItems.Add(folderItem);
            MenuItem05.DropDownItems.Add(new ToolStripSeparator());

            BuildIntervalsMenu((string)GetIntervalsPath(), MenuItem05);

            ToolStripMenuItem chooseItem = new ToolStripMenuItem((string)LocalizeText2(LookupString(7642), Resources2.Strings.GetString(7662), LookupString(7680)));
            chooseItem.Click += new EventHandler(ChooseIntervalsFolder);
            MenuItem05.DropDownItems.Add(chooseItem);
        }

        void ShowSendToKipDialog(object sender, EventArgs args)
        {

            SendToKipDialog dlg = new SendToKipDialog();
            dlg.ShowDialog();
            // The configuration is saved whatever the dialog returns, so changes the dialog made
            // to shared settings persist even when it is dismissed.
            SaveReg3Config();
        }

        void PrintReport(object sender, EventArgs args)
        {
            // The interval covers the whole session, from MinIndex to MaxIndex; the range actually
            // printed comes from the dialog below.
            RecSession session = (RecSession)Registration.Session;
            IntervalInfo interval = new IntervalInfo(
                (Brideno.Registration.Planshet)GetPlanshet(),
                new DepthDiapason(session.MinIndex, session.MaxIndex),
                session,
                (Brideno.WellInfo)GetCurrentWellInfo());

            RegPrinter Printer = new RegPrinter(session, interval);
            // Saved print settings replace the printer's own only when some have been stored
            // before.
            if (Reg3Config.Instance.PrintSettings != null)
                Printer.Settings = Reg3Config.Instance.PrintSettings;
            RegPrinterDialog PrinterDialog = new RegPrinterDialog(Printer);
            // On cancel nothing is printed and the stored settings stay as they were.
            if (PrinterDialog.ShowDialog() != DialogResult.OK)
                return;
            Brideno.Reg3Config.Instance.PrintSettings = PrinterDialog.Printer.Settings;
            SaveReg3Config();
            PrintDepthDiapason(PrinterDialog.Printer, GetPrinterDialogDiapason(PrinterDialog), GetScale(Reg3Config.Instance));
        }

        void ImportRegDataPrompt(object sender, EventArgs args)
        {
            ImportRegData(true);
        }

        void ImportRegData(bool useScale)
        {
            decimal scale = 1;
            OpenFileDialog openDialog = new OpenFileDialog();
            try
            {
                openDialog.Filter = (string)LookupString(7704);
                openDialog.InitialDirectory = (string)GetRawDataPath();
                if (openDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Scale choices are in centimetres per record, since each record's depth grows by
                // scale centimetres below; 1 is preselected.
                OneItemSelectDlg selectDlg = new OneItemSelectDlg(new decimal[] { 0.01m, 0.1m, 0.5m, 1m, 2m, 5m, 10m }.Cast<object>().ToArray());
                selectDlg.Text = (string)LookupString(7774);
                selectDlg.SelectedItem = decimal.One;
                if (useScale)
                {
                    if (selectDlg.ShowDialog() != DialogResult.OK)
                        return;
                    // If the dialog returns something other than a decimal, the scale stays at 1.
                    if (selectDlg.SelectedItem is decimal)
                        scale = (decimal)selectDlg.SelectedItem;
                }

                string caption = (string)LocalizeText(LookupString(7856), LookupString(7884), null);
                string tempFile = (string)CreateTempDataFile();
                try
                {
                    ShowProgress(caption, false);
                    DataProcessor processor = new DataProcessor();
                    ApplyDataProcessorContext(processor, GetPlanshet(), Registration.PriborCfg);
                    CreateDataProcessorItem(processor, Reg3Config.Instance.Step, tempFile);
                    SetSaveDataToQueue(processor, false);

                    using (FileStream stream = new FileStream(openDialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        // An empty file ends the import here; the inner finally still closes the
                        // progress window.
                        if (stream.Length <= 0)
                            return;
                        // Reading one record only moves the stream past it, so the position
                        // becomes the size of one record. The count assumes every record has that
                        // size: a 1000-byte file with 40-byte records gives 25. The stream is then
                        // rewound so the loop starts at the first record.
                        RegData.Deserialize(stream);
                        long recordCount = stream.Length / stream.Position;
                        stream.Position = 0;
                        int recordIndex = 0;
                        decimal depth = 0;
                        while (stream.Position < stream.Length)
                        {
                            // Depth is advanced before use, so with scale 0.5 the records get
                            // DepthCM 0, 1, 1, 2, and so on, because (int) truncates 0.5, 1.0, 1.5
                            // and 2.0. With scale 1 they get 1, 2, 3, and so on.
                            depth += scale / 100;
                            SetProgressValue(recordIndex++ * 100 / (int)recordCount);
                            if (IsProgressCanceling())
                                break;
                            RegData data = RegData.Deserialize(stream);
                            // In silent import each record keeps the depth stored in the file.
                            if (useScale)
                                data.DepthCM = (int)(depth * 100);
                            AddProcessorData(processor, data);
                        }
                    }

                    GetNewDataCount(processor);
                    SetProgressCaption(LookupString(7914));
                    // The step count only scales the progress bar; the zero check below avoids a
                    // range of zero when the session spans less than one step.
                    int stepCount = (int)(processor.Session.MaxIndex - processor.Session.MinIndex) / GetSessionStep(processor.Session);
                    for (long index = processor.Session.MinIndex; index <= processor.Session.MaxIndex; index += GetSessionStep(processor.Session))
                    {
                        if (IsProgressCanceling())
                            break;
                        if (stepCount != 0)
                            SetProgressValueRange(index - processor.Session.MinIndex, stepCount);
                        OneStepRecord record = (OneStepRecord)FetchSessionData(processor.Session, index);
                        if (record != null)
                        {
                            // Indices the processor has no record for are skipped. PrevSkDepth
                            // follows the last record added.
                            AddSessionRecord(GetSession(), record);
                            ((RecSession)GetSession()).PrevSkDepth = record.DestIndex;
                        }
                    }

                    // A cancel only breaks out of the current loop, so whatever was imported so
                    // far is still drawn, and the processor and temporary file are still closed
                    // and removed.
                    RenderGraphPane(graphPane);
                    CloseDataProcessor(processor);
                    if (File.Exists(tempFile))
                        File.Delete(tempFile);
                }
                finally
                {
                    CloseProgress();
                }
            }
            finally
            {
                if (openDialog != null)
                    openDialog.Dispose();
            }
        }

        void ImportRegDataSilent(object sender, EventArgs args)
        {

            ImportRegData(false);
        }

        void HandleSettingsClick(object sender, EventArgs args)
        {
            CloseForm(this);
        }

        void OnConfirmRender(object sender, EventArgs args)
        {
            ConfirmAndRender();
        }

        void ConfirmAndRender()
        {
            // The data is cleared only after the user confirms; depthValue is reset together with
            // the application data before the pane is redrawn.
            string question = (string)GetRealClearAllDataKey();
            if (!ShowQuestionMessageBox(question, WindowCaption, false))
                return;
            depthValue = 0;
            ResetAppData();
            graphPane.Render();
        }

        void OnRefreshRequested(object sender, EventArgs args)
        {
            ConnectRegistrator();
        }

        void OnDisconnectClick(object sender, EventArgs args)
        {
            try
            {
                // The parameters toolbar stays disabled while the registrator closes. The finally
                // block enables it again even if Close throws.
                RegParams_toolStrip.Enabled = false;
                // Close is attempted only when a registrator is connected and the current one
                // allows disconnecting.
                if (IsRegistratorConnected() && CanDisconnectRegistrator(GetCurrentRegistrator()))
                    Brideno.Registrator.Current.Close((object)null);
            }
            finally
            {
                RegParams_toolStrip.Enabled = true;
            }
        }

        void SaveCurvesAsLas(object sender, EventArgs args)
        {
            RecSessionExtentions.SaveCurvesToLAS(Registration.Session, (Brideno.Registration.Planshet)GetPlanshet());
        }

        void ExportSessionData(object sender, EventArgs args)
        {
            ExportCurvesToLis(GetSession(), GetPlanshet(), null);
        }

        void SaveCurvesAsGdt(object sender, EventArgs args)
        {
            RecSessionExtentions.SaveCurvesToGdt((RecSession)GetSession(),
                (Brideno.Registration.Planshet)GetPlanshet());
        }

        void ProcessSession(object sender, EventArgs args)
        {
            ExportCurvesToExcel(GetSession(), GetPlanshet());
        }
    }
}
