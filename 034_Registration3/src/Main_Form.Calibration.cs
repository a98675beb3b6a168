/*
 * Event handlers for the main registration window. They open tool dialogs, export a planshet's
 * device, channel and curve summary to a session.ini file, and copy a registration data file with
 * each record's depth shifted by Nabeg. They also create, open and run calibrations.
 * CreateCalibrationFile and OpenCalibration pass a Calibration to ShowCalibrationSettings, which
 * wires the settings dialog's StartCalibration event to RunCalibration. RunCalibration works on a
 * clone and writes the result back only when its dialog returns OK.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Registration3
{
    
    public partial class Main_Form : Form, IMainRegWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenLannolixFlashRestore(object a, EventArgs b)
        {
            var research_form = new LannolixFlashRestoreForm();
            research_form.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CompareCurves(object a, EventArgs b) => CurvesCompare.Compare();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPlanshetLabel(object a, EventArgs b)
        {
            // The label text is computed from an XML clone of the planshet, together with the
            // current session, not from the planshet object itself.
            var pl = CloneObjectXml(GetPlanshet()) as Planshet;
            planshetLabel = (string)GetPlanshetLabelText(pl, GetSession());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowResearch(object a, EventArgs b)
        {
            // The shared research form is given the current research before it is shown, so it
            // shows the research that is current at click time.
            Registration.ResearchForm.Research = Research.CurrentResearch;
            ShowControl(Registration.ResearchForm);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportPlanshetReport(object a, EventArgs b)
        {
            var dialog_sess = new FolderBrowserDialog();
            if (dialog_sess.ShowDialog() == DialogResult.OK)
            {
                // The path ends with a backslash so that "session.ini" can be appended directly;
                // the folder is named after the planshet's XML object name inside the chosen
                // folder.
                var path = dialog_sess.SelectedPath + $@"\{GetXmlObjectName(Registration.Planshet)}\";
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                var pribor = (PriborConfig)GetPriborConfig();
                var planshet = (Planshet)GetPlanshet();
                // Passing false for append makes the writer replace any existing session.ini, and
                // code page 1251 fixes the encoding of the text lines.
                using (var sw = new StreamWriter(path + "session.ini", false, Encoding.GetEncoding(1251)))
                {
                    sw.WriteLine($"{LookupString(14552)}{GetPriborName(planshet)}");
                    sw.WriteLine($"{LookupString(14566)}{ConvertToString(GetPlanshetPriborNumber(planshet))}");
                    sw.WriteLine(Resources2.Strings.GetString(14578));
                    // Channel names are joined with ';', so channels A, B and C become "A;B;C".
                    var ret = ((IEnumerable<ChanelInfo>)GetChannels(pribor)).Select(x => x.ChanelName).Aggregate((left, right) => left + ";" + right);
                    sw.WriteLine(ret);
                    sw.WriteLine(LookupString(14608));
                    // Each curve becomes "Name,RecordPoint" and the curves are joined with ';', for
                    // example "1,250;2,300". An empty curve list throws just as the channel list
                    // does.
                    var planshet_lc = planshet.LineCurves.Select(x => $"{x.Name},{x.RecordPoint}").Aggregate((left, right) => left + ";" + right);
                    sw.WriteLine(planshet_lc);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenAbfConverter(object a, EventArgs b)
        {
            var cc = new ABF_Converter();
            ShowForm(cc);
        }


        /// <summary>
        /// A null or empty volume label falls back to a fixed local-disk caption; the root is
        /// appended in brackets, giving for example "Data (D:\)".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDriveLabel2(DriveInfo di)
        {
            string result_volume = di.VolumeLabel;
            if (result_volume == null)
            {
                result_volume = "Локальный диск";
            }
            if (result_volume.Length == 0)
            {
                result_volume = "Локальный диск";
            }
            return $"{result_volume} ({di.RootDirectory})";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveRegDataFile(object a, EventArgs b)
        {
            // Records whether ShowProgress opened a progress display, so the catch and finally
            // blocks close it only in that case.
            var progress_shown = false;
            try
            {
                using (var open_dial = new OpenFileDialog())
                using (var save_dial = new SaveFileDialog())
                {
                    var filter = "*.magic|*.magic";
                    save_dial.Filter = filter;
                    open_dial.Filter = filter;
                    if (open_dial.ShowDialog() == DialogResult.OK)
                    {
                        var file_name = open_dial.FileName;
                        save_dial.FileName = (string)CombinePaths(GetDirectoryName(file_name), GetPlanshetNameFromPath(file_name)) + LookupString(15182);
                        if (save_dial.ShowDialog() == DialogResult.OK)
                        {
                            // Both paths are compared as exact strings; without this check
                            // File.Create below would truncate the source before it is read.
                            if (open_dial.FileName == save_dial.FileName)
                            {
                                throw new Exception("Невозможно сохранить поверх открываемого. Угу");
                            }

                            progress_shown = ShowProgress("Ошибка", false);
                            using (var fs = File.OpenRead(open_dial.FileName))
                            using (var f2 = File.Create(save_dial.FileName))
                            {
                                // Each ReadRegData call advances the stream by one record, and the
                                // loop ends when the position reaches the length; an empty source
                                // yields an empty output file.
                                while (fs.Position < fs.Length)
                                {
                                    var t = ReadRegData(fs) as RegData;
                                    // Depth is reduced by the record's Nabeg before it is written,
                                    // so a depth of 1500 cm with Nabeg 20 is saved as 1480 cm.
                                    SetDepthCm(t, GetDepthCm(t) - t.Nabeg);
                                    SerializeRegData(t, f2);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (progress_shown)
                    CloseProgress();
                ShowErrorMessageBox(exc.Message, "Ошибка");
            }
            finally
            {
                if (progress_shown)
                    CloseProgress();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenLoadConstsToServer(object a, EventArgs b)
        {
            var dialog = new Brideno.Dialogs.Registration.LoadConstsToServerForm((string[])GetVariablePriborList(GetPlanshet()));
            dialog.ShowDialog();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowThisForm(object a, EventArgs b) => ActivateWindow(Handle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunCalibration(object a, EventArgs b)
        {
            // This handler is attached to CalibrationSettingsDlg.StartCalibration in
            // ShowCalibrationSettings, so the sender is expected to be that dialog; any other
            // sender makes csd null.
            var csd = a as CalibrationSettingsDlg;
            // The calibration dialog gets a clone of the calibration plus clones of the device
            // config and the planshet.
            var calib = new CalibrationDlg(csd.Calibration.GetClone(), GetPriborConfig().CloneXml() as PriborConfig, (Planshet)CloneObjectXml(GetPlanshet()));
            // Subscribing the dialog to RawDataReceived lets it receive raw registration data
            // while it is open.
            Registration.RawDataReceived += calib.OnRawData;
            if (calib.ShowDialog() == DialogResult.OK)
            {
                // Only on OK does the settings dialog take the edited calibration; on Cancel it
                // keeps its own object, because the dialog worked on a clone.
                csd.Calibration = calib.Calibration;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateCalibrationFile(object a, EventArgs b)
        {
            var nameDialog = new GetStringDlg();
            // The prompt caption is built from three looked-up strings, and the initial value is
            // the planshet's name, so by default the file is named after the planshet.
            SetControlText(nameDialog, LocalizeText2(LookupString(15336), LookupString(15376), LookupString(15428)));
            SetDialogSize(nameDialog, new Size(200, 110));
            ((Control)nameDialog.CancelButton).Visible = true;
            SetDialogValue(nameDialog, GetXmlObjectName(GetPlanshet()));
            var result = nameDialog.ShowDialog();
            if (result != DialogResult.OK) return;
            var path = (string)GetDialogValue(nameDialog);

            // The entered name is used as-is between the calibration folder and the calibrations
            // extension.
            var fpath = (string)GetCalibrationFolder() + path + RegExts.Calibrations;
            if (File.Exists(fpath))
            {
                // Declining leaves an existing file untouched; accepting replaces it with the new
                // empty calibration saved below.
                var result2 = ShowQuestionMessageBox($"{LookupString(15508)}{path} уже есть, что делать?", "Перезаписать?", true);
                if (!result2) return;
            }

            // A new calibration is saved at once so the file exists before its settings dialog
            // opens.
            var planshetCalibr = new Calibration();
            SetXmlFileName(planshetCalibr, fpath);
            SaveXmlFile(planshetCalibr);
            ShowCalibrationSettings(planshetCalibr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowCalibrationSettings(Calibration cur_calibr)
        {
            var d = new CalibrationSettingsDlg(cur_calibr);
            SetDialogDevice(d, GetPlanshet());
            // RunCalibration receives this dialog as its sender, and PlanshetChanged marks the
            // planshet as changed.
            d.StartCalibration += this.RunCalibration;
            d.PlanshetChanged += this.MarkPlanshetChanged;
            ShowControl(d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenCalibration(object a, EventArgs b)
        {
            var calib = new Calibration();
            // A null result from OpenAs skips the settings dialog.
            calib = UIUtils.OpenAs<Calibration>(calib);
            if(calib != null)
            {
                ShowCalibrationSettings(calib);
            }
        }
    }
}
