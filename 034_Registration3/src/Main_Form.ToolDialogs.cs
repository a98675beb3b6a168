/*
 * Event handlers that open tool forms or run utilities, either modally with ShowDialog or
 * modelessly with Show. LoadLasFiles and ExportLineCurves do their own file work. Three modeless
 * windows are kept in the fields taskForm, remoteDepthForm and koefCorrectionForm, so a repeated
 * click brings the existing window forward instead of opening a second one. A new instance is made
 * only when the field is null or its form has been disposed. Curve data and configuration come
 * from getters such as GetPlanshet and GetPriborConfig, and the displayed and written strings come
 * from LookupString.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Properties;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BrineNor;
using System.Text.Json;
using Brideno.Plugins;
using Brideno.Registrators;
using Brideno.Dialogs.Registrators;
using Brideno.Registrators.Horiz;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Converts each chosen LAS file and saves the result in the same directory, under a name
        /// built from GetPlanshetNameFromPath plus a looked-up suffix.
        /// </summary>
        private void LoadLasFiles(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = (string)LookupString(13200);
            SetDialogTitle(dialog, LookupString(13250));
            // With Multiselect on, several files go through the loop in one pass, and each is
            // loaded, changed and saved independently of the others.
            dialog.Multiselect = true;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            string[] fileNames = dialog.FileNames;
            foreach (string fileName in fileNames)
            {
                LASReader reader = new LASReader();
                reader.Load(fileName, false);
                ((List<LasInfo>)GetCurveInfo(GetLasParams(reader))).Insert(0, new LasInfo((string)LookupString(13304), (string)LookupString(13316), "", ""));
                // A new curve entry was inserted at index 0 above, matching the column that is
                // prepended to every data row below. Two well-info values are now changed through
                // ChangeInfoValue, and a third is set to DataArray.Count - 1, so 500 rows give
                // "499".
                ChangeInfoValue(GetWellInfo(GetLasParams(reader)), LookupString(13322), LookupString(13334));
                ChangeInfoValue(GetWellInfo(GetLasParams(reader)), LookupString(13340), LookupString(13352));
                ((LasParams)GetLasParams(reader)).WellInfo.ChangeVal((string)LookupString(13358), (reader.DataArray.Count - 1).ToString());

                // Each row is copied into an array one element longer, shifted right by one, with
                // its zero-based row number in slot 0. For example, the row {1.5, 2.0} at position
                // 3 becomes {3, 1.5, 2.0}.
                List<float[]> rows = new List<float[]>();
                int index = 0;
                foreach (float[] row in reader.DataArray)
                {
                    float[] newRow = new float[row.Length + 1];
                    for (int i = 0; i < row.Length; i++)
                        newRow[i + 1] = row[i];
                    newRow[0] = index;
                    rows.Add(newRow);
                    index++;
                }
                // DataArray is replaced before saving so that SaveLasFile writes the widened rows.
                reader.DataArray = rows;

                SaveLasFile(reader, Path.Combine(Path.GetDirectoryName(fileName), string.Concat(GetPlanshetNameFromPath(fileName), LookupString(13370))), null);
            }
        }

        private void RecalculateCurves(object sender, EventArgs e)
        {
            // ApplyPriborNumbers is called before RecalcPlanshetCurves, so any change it makes is
            // in place when the current planshet's curves are recalculated against the current
            // config.
            ApplyPriborNumbers();
            RecalcPlanshetCurves(GetPlanshet(), GetPriborConfig());
        }

        private void ShowMakClbForm(object sender, EventArgs e)
        {
            new Mak9M220Clb_Form().ShowDialog();
        }

        private void ShowTaskForm(object sender, EventArgs e)
        {
            // The task form opens only if the feature given here, the enum's default value, is
            // licensed; otherwise an error box is shown and nothing opens.
            if (!IsFeatureLicensed(default(BridenoLicenceFeature)))
            {
                ShowErrorMessageBox((string)LookupString(13386), WindowCaption);
                return;
            }

            // A disposed form cannot be shown again, so a closed window is replaced by a fresh
            // instance, while a live one is only activated.
            if (taskForm == null || taskForm.IsDisposed)
            {
                taskForm = new AksTaskForm();
                taskForm.Show();
            }
            else
            {
                Brideno.Utils.ActivateWindow(taskForm);
            }
        }

        private void ConvertPfConstants(object sender, EventArgs e)
        {
            PF_INKL.ConvertConstants_PF_80_48();
        }

        private void ShowLasToHrzForm(object sender, EventArgs e)
        {
            ShowForm(new LasToHrzForm());
        }

        private void ShowThinOutForm(object sender, EventArgs e)
        {
            ThinOutAcGDTForm form = new ThinOutAcGDTForm();
            form.ShowDialog();
        }

        private void ShowLasDepthExtract(object sender, EventArgs e)
        {
            new LasDepthExtract().ShowDialog();
        }

        private void ChangeLasStep(object sender, EventArgs e)
        {
            LasExtentions.ChangeLASStep();
        }

        private void ExportIntervals(object sender, EventArgs e)
        {
            OpenIntervalDlg intervalDialog = new OpenIntervalDlg();
            SaveFileDialog saveDialog = new SaveFileDialog { Filter = RegFilters.LAS };
            // The interval is picked before the target file, and cancelling either dialog returns
            // without writing anything.
            if (intervalDialog.ShowDialog() != DialogResult.OK)
                return;
            if (saveDialog.ShowDialog() != DialogResult.OK)
                return;
            SaveIntervalToLas(new RecordInterval((string)GetSelectedIntervalFile(intervalDialog), false), saveDialog.FileName);
        }

        private void ShowClsEditor(object sender, EventArgs e)
        {
            new CLSEditorForm().Show();
        }

        private void ShowRemoteDepthForm(object sender, EventArgs e)
        {
            if (remoteDepthForm == null || remoteDepthForm.IsDisposed)
            {
                remoteDepthForm = new RemoteDepthForm();
                remoteDepthForm.Show();
            }
            else
            {
                BringWindowToFront(remoteDepthForm);
            }
        }

        private void ShowImportClbProtocols(object sender, EventArgs e)
        {
            new ImportClbProtocolsForm().ShowDialog();
        }

        private void ShowMmKoefCorrection(object sender, EventArgs e)
        {
            // The handler is subscribed to MMRaisedGlobal only when a new form is created, so
            // reactivating an open form adds no second subscription.
            if (koefCorrectionForm != null && !koefCorrectionForm.IsDisposed)
            {
                Brideno.Utils.ActivateWindow(koefCorrectionForm);
                return;
            }

            koefCorrectionForm = new MMKoefCorrectionForm();
            Registrator.MMRaisedGlobal += koefCorrectionForm.OnMMRaised;
            koefCorrectionForm.Show();
        }

        private void ShowRgdAnalize(object sender, EventArgs e)
        {
            RgdAnalizeForm form = new RgdAnalizeForm();
            form.ShowDialog();
        }

        private void ExportLineCurves(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            // The suggested file name is the current planshet's name plus a looked-up suffix.
            dialog.FileName = ((Planshet)GetPlanshet()).Name + (string)LookupString(132);
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The output has two sections, each opened by a looked-up header and a blank line. The
            // first section lists each line curve as its name, its expression, any additional
            // expressions and a blank line. The second gives one line per channel: its name, a
            // looked-up separator and its expression.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine((string)LookupString(13440));
            builder.AppendLine();

            foreach (LineCurve curve in ((Planshet)GetPlanshet()).LineCurves)
            {
                builder.AppendLine((string)GetCurveName(curve));
                builder.AppendLine((string)GetCurveExpression(curve));
                string[] expressions = curve.AdditionalExpressions;
                for (int i = 0; i < expressions.Length; i++)
                    builder.AppendLine(expressions[i]);
                builder.AppendLine();
            }

            builder.AppendLine((string)LookupString(13458));
            builder.AppendLine();

            foreach (ChanelInfo channel in (List<ChanelInfo>)GetChannels(GetPriborConfig()))
                builder.AppendLine(channel.ChanelName + (string)LookupString(3986) + (string)GetChannelExpression(channel));

            // The text is written in code page 1251 rather than the default UTF-8.
            File.WriteAllText(dialog.FileName, builder.ToString(), Encoding.GetEncoding(1251));
        }

        private void ShowCalcPvr(object sender, EventArgs e)
        {
            CalcPVRForm form = new CalcPVRForm();
            form.Show();
        }

        private void ShowPerforatorTolerance(object sender, EventArgs e)
        {
            ДопускПерфоратора_Form form = new ДопускПерфоратора_Form();
            // The form is subscribed to graphPane's CursorWasSet event before it is shown, so
            // cursor placements on the graph reach its OnCursor handler.
            graphPane.CursorWasSet += form.OnCursor;
            form.Show();
        }

        private void ShowMakMpRestore(object sender, EventArgs e)
        {
            new MAK_MP_Resore_Form().ShowDialog();
        }

        private void ShowAcInvert(object sender, EventArgs e)
        {
            new AcInvertForm().ShowDialog();
        }

        private void RunCleanup(object sender, EventArgs e)
        {
            // Delegates entirely to ExportCurveConstants.
            ExportCurveConstants();
        }
    }
}
