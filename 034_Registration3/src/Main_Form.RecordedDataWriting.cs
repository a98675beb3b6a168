/*
 * Saves a finished recording as an interval and exports it to the configured formats. It first
 * suspends registrator exchange, disables the parameters toolbar and shows progress. It then
 * builds an IntervalInfo from the planshet, session, depth range, well info, marks, times and
 * decoder mnemonics. Plugins write the interval, the record is written, and plugins post-process
 * it. The result is then copied to a backup path and exported to GDT, LAS, LIS and the user format
 * as configured. Failures in those stages are collected and reported together once the finally
 * block has restored the UI and exchange.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Linq;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
{
    private void WriteRecordedData()
    {
        // Lets finally close the progress window only if ShowProgress reported it was shown,
        // including when an exception occurs before the progress call.
        bool progressShown = false;

        // Holds failures from the guarded stages so later stages still run. Exceptions thrown
        // outside those inner try blocks go to the outer catch instead and end the method.
        List<Exception> exceptions = new List<Exception>();

        try
        {
            // Exchange stays suspended for the whole write and is resumed in finally under the
            // same null check. A fixed 100 ms pause follows before any data is read.
            if (Registrator.Current != null)
                SetSuspendExchange(Registrator.Current, true);

            Thread.Sleep(100);

            // Re-enabled in finally, so it is restored on an early return or an exception as well.
            RegParams_toolStrip.Enabled = false;

            progressShown = ShowProgress(LocalizeText2(LookupString(9178), LookupString(9748), LookupString(9778)), false);

            // собираем комментарии плагинов
            List<string> pluginsComents = new List<string>();

            IRegPlugin[] plugins = Registration.Plugins;

            // Plugins that return null add nothing, so PluginComents may be an empty list.
            for (int i = 0; i < plugins.Length; i++)
            {
                string description = plugins[i].GetDataFilesDescription();

                if (description != null)
                    pluginsComents.Add(description);
            }

            Planshet planshet = Registration.Planshet;
            RecSession session = Registration.Session;

            // записываем комментарии по плагинам в сессию
            session.PluginComents = pluginsComents;

            // Определяем глубины записанных у нас данных
            DepthDiapason depthDiapason = new DepthDiapason(lastRecordNumber, GetSessionLastDepth(session));

            // Equal upper and lower depths mean a zero-length interval, so nothing is written. The
            // return still passes through finally, which re-enables the toolbar, resumes exchange
            // and closes the progress window.
            if (GetDepthDiapasonUp(depthDiapason) == GetDepthDiapasonDown(depthDiapason))
                return;

            // Cоздаем рут с информацией по записанному интервалу
            IntervalInfo intervalInfo = new IntervalInfo(
                planshet,                                         // планшет
                depthDiapason,                                    // интервал глубин
                session,                                          // сессия исследований
                (WellInfo)GetCurrentWellInfo());                  // информация о скважине

            // Проставляем маркшейдерские точки на интервал
            intervalInfo.M_Marks = Registration.M_Marks;
            // The record's start and stop times (Start record / Stop record).
            intervalInfo.StartDateTime = StartDateTime;
            intervalInfo.EndDateTime = EndDateTime;

            // The value is divided by 100 as a decimal, so 250 is stored as 2.5.
            if (currentData != null)
                SetIntervalNabeg(intervalInfo, (decimal)GetNabeg(currentData) / 100m);

            // The planshet label file is attached only if the path is set and the file exists on
            // disk.
            if (planshetLabel != null && File.Exists(planshetLabel))
                intervalInfo.OtherFormatFiles.Add(planshetLabel);

            if (Registrator.Current != null)
            {
                SetIntervalRegistratorInfo(intervalInfo, GetRegistratorRecordInfo(Registrator.Current));

                if (Registrator.Current.EventsCollection != null)
                    intervalInfo.EventsCollection = Registrator
                        .Current
                        .EventsCollection
                        .Select(p => p.ToString())
                        .ToList();
            }

            // A decoder is used only if its mnemonic has text left after trimming. For example, a
            // mnemonic of "  " is skipped.
            foreach (DeviceNumberDecoder decoder in (List<DeviceNumberDecoder>)GetNumberDecoderCollection(GetPriborConfig()))
                if (GetDecoderMnemonic(decoder) != null && GetStringLength(TrimText(GetDecoderMnemonic(decoder))) > 0)
                    SetIntervalMnemonic(intervalInfo, GetDecoderModuleName(decoder), GetDecoderMnemonic(decoder));

            // This one base name is reused for the main file, the backup, LAS, LIS, the
            // user-format file and the output path, so all outputs of one recording share it.
            string intervalFileName = (string)BuildIntervalFileName(intervalInfo, GetFileNameMask(Reg3Config.Instance));

            // Определяем имя папки в которую будем сохранять записанную информацию
            string resultDir = string.Concat(GetIntervalsPath(), Reg3Config.Instance.IntervalsFolder, LookupString(5874));

            if (!Directory.Exists(resultDir))
                Directory.CreateDirectory(resultDir);

            string resultFile = string.Concat(resultDir, intervalFileName, LookupString(7952));

            // The combined path may be shortened here. The backup, LAS, LIS and user-format paths
            // are limited the same way.
            resultFile = Utils.LimitFileNameLen(resultFile);

            // Declared outside the loop so the catch can name the plugin that threw. The first
            // failing plugin ends the loop, and the plugins after it are not called.
            IRegPlugin plugin = null;

            try
            {
                plugins = Registration.Plugins;

                for (int i = 0; i < plugins.Length; i++)
                {
                    plugin = plugins[i];

                    CallPluginWritingInterval(plugin, resultFile, intervalInfo, Registration.Session);
                }
            }
            catch (Exception E)
            {
                string pluginName = "";

                if (plugin != null)
                    pluginName = LookupString(3770) + plugin.GetType().Name;

                exceptions.Add(new Exception(string.Concat(LookupString(9826), pluginName, LookupString(9912), E.Message), E));
                Utils.WriteExceptionLog(E, (string)LookupString(9922));
            }

            try
            {
                // Runs even if a plugin failed above, because that failure was only recorded.
                WriteIntervalRecord(Registration.Session, intervalInfo, resultFile);
            }
            catch (Exception E)
            {
                exceptions.Add(new Exception(LookupString(9970) + E.Message, E));
                Utils.WriteExceptionLog(E, (string)LookupString(10042));
            }

            // Set after the record is written and before the after-write plugins run, so those
            // plugins receive the header.
            intervalInfo.RTFHeader = (string)GetRtfHeader(intervalInfo);

            try
            {
                plugins = Registration.Plugins;

                for (int i = 0; i < plugins.Length; i++)
                {
                    plugin = plugins[i];

                    CallPluginAfterWriteInterval(plugin, resultFile, intervalInfo, Registration.Session);
                }
            }
            catch (Exception E)
            {
                // Added as-is rather than wrapped, so its message carries no plugin name.
                exceptions.Add(E);
                Utils.WriteExceptionLog(E, (string)LookupString(10102));
            }

            // резервная копия записанного интервала
            string backUpFile = string.Concat(
                GetBackUpIntervalsPath(),
                Reg3Config.Instance.IntervalsFolder,
                LookupString(5874),
                intervalFileName,
                LookupString(7952));

            // The backup path mirrors the result path under the backup root.
            backUpFile = Utils.LimitFileNameLen(backUpFile);

            if (!Directory.Exists(Path.GetDirectoryName(backUpFile)))
                Directory.CreateDirectory(Path.GetDirectoryName(backUpFile));

            // This copy is not in an inner try. If it fails, control jumps to the outer catch,
            // skipping every export and the output path, while errors already collected are still
            // shown in finally.
            Utils.CopyFileProgress(resultFile, backUpFile);

            // Updated before each export so the catch and the log name the export that failed. The
            // first failing export stops the remaining ones.
            string stage = "";

            try
            {
                stage = (string)LookupString(10156);

                if (GetWriteToGdt(Reg3Config.Instance))
                {
                    // Curves with a zero scale factor (ValueCost, "Цена деления") are left out of the export.
                    Curve[] curves = planshet.Curves
                        .Where(x => x.ValueCost != 0)
                        .ToArray();

                    if (GetWriteGdtToIntervalFolder(Reg3Config.Instance))
                    {
                        // When enabled, GDT is written into a subfolder of the interval folder in
                        // addition to the SaveIntervalCurvesToGdt call below.
                        string gdtFolder = resultDir + LookupString(10192);

                        if (!Directory.Exists(gdtFolder))
                            Directory.CreateDirectory(gdtFolder);

                        session.SaveCurvesToGdt(depthDiapason, curves, intervalInfo, gdtFolder);
                    }

                    SaveIntervalCurvesToGdt(session, depthDiapason, curves, intervalInfo);
                }

                stage = (string)LookupString(10204);

                if (Reg3Config.Instance.WriteToLAS)
                {
                    string lasFolder = (string)GetLasAutoSaveFolder(Reg3Config.Instance);

                    // Falls back to GetLasPath when the configured auto-save folder is null or
                    // missing. LAS takes only LineCurves with a non-zero ValueCost.
                    if (lasFolder == null || !Directory.Exists(lasFolder))
                        lasFolder = (string)GetLasPath();

                    string lasFile = (string)GetUniqueFileNameFor(Path.Combine(lasFolder, intervalFileName + LookupString(10240)));

                    lasFile = Utils.LimitFileNameLen(lasFile);

                    SaveCurvesToLasFile(
                        session,
                        depthDiapason,
                        planshet.LineCurves.Where(x => x.ValueCost != 0).ToArray(),
                        lasFile,
                        false,
                        intervalInfo,
                        GetPlanshetLasWritingParams(planshet));
                }

                stage = (string)LookupString(10252);

                if (GetWriteToLis(Reg3Config.Instance))
                {
                    string lisFile = (string)GetUniqueFileNameFor(string.Concat(GetLisPath(), intervalFileName, LookupString(10288)));

                    lisFile = Utils.LimitFileNameLen(lisFile);

                    // Unlike GDT and LAS, LIS receives every curve without the ValueCost filter.
                    SaveCurvesToLisFile(session, depthDiapason, planshet.Curves.ToArray(), lisFile, intervalInfo);
                }

                stage = (string)LookupString(10300);

                // The user format is written here only when its RecMode equals the enum's default
                // value.
                if (planshet.UserFormat.Enabled
                    && planshet.UserFormat.RecMode == default(UserDataRocordMode))
                {
                    string userFormatFile = string.Concat(
                        GetRecordedDataPath(),
                        intervalFileName,
                        LookupString(10376),
                        planshet.UserFormat.Extantion);

                    userFormatFile = Utils.LimitFileNameLen(userFormatFile);

                    WriteUserFormatInterval(planshet.UserFormat, userFormatFile, depthDiapason, Registration.Session);
                }
            }
            catch (Exception E)
            {
                exceptions.Add(new Exception(string.Concat(LookupString(10382), stage, LookupString(9382), E.Message), E));
                Utils.WriteExceptionLog(E, stage);
            }

            // Built from the same folder and base name as resultFile, with its own suffix.
            SetOutputPath(string.Concat(resultDir, intervalFileName, LookupString(10438)));

            // The interval is added to the current research only in research mode and only when a
            // research is open.
            if (Registration.ResearchMode && Research.CurrentResearch != null)
                AddResearchInterval(Research.CurrentResearch, intervalInfo);
        }
        catch (Exception E)
        {
            // Shows the exception's full string form, not just its message. This box is separate
            // from the summary in finally, so the user may see two warnings.
            ShowWarningMessageBox("При записи информации возникли ошибки:\r\n" + E, WindowCaption);
            Utils.WriteExceptionLog(E, "При записи информации возникли ошибки");
        }
        finally
        {
            RegParams_toolStrip.Enabled = true;

            if (Registrator.Current != null)
                SetSuspendExchange(Registrator.Current, false);

            if (progressShown)
                CloseProgress();

            // Shown after cleanup, with one entry per collected exception, each preceded by the
            // same looked-up separator.
            if (exceptions.Count > 0)
            {
                string exseptionsText = "При записи информации возникли ошибки:\r\n";

                foreach (Exception exception in exceptions)
                    exseptionsText += LookupString(5120) + exception.Message;

                ShowWarningMessageBox(exseptionsText, WindowCaption);
            }
        }
    }
}

}
