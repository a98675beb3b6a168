/*
 * Builds reports and rewrites record files for horizontal planshets. One method gathers
 * record-point counts from each planshet's device settings, and another lists device configs that
 * name a Spectr6 driver; both texts go out through ResultTransmitter. One method generates 43200
 * synthetic one-step records into recordedPoints. The file methods let the user pick a file, read
 * objects from it with the shared Formatter until its position reaches its length, and write them
 * to a new file named after the source plus a suffix.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Thumb = System.UInt16;

namespace Registration3
{
    public abstract partial class TestActions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BuildReport()
        {
            StringBuilder sb = new StringBuilder();

            // Each planshet's curves are processed under its Name before PreparePlanshet runs, and
            // only then are its device settings read.
            foreach (Planshet item in HorizRegistrator.GetHorizPlanshets())
            {
                foreach (var curve in item.CurvesList)
                {
                    ProcessCurve(curve, ((XmlSerrializedObject)item).Name);
                }
                PreparePlanshet(item);
                {
                    var t = (HorizDeviceSettings)GetDeviceSettings(item);
                    // A planshet whose settings hold no record points adds nothing to the report,
                    // and the loop moves on to the next planshet.
                    if (t.RecordPointsDic.Count > 0)
                    {
                        sb.Append(string.Concat(GetSettingsName(t), Resources2.Strings.Get(17586), t.RecordPointsDic.Count.ToString(), Resources2.Strings.Get(8604)));
                        foreach (var ct in t.RecordPointsDic.Keys)
                        {
                            // Each entry is written as the key, a space and its value, with no
                            // separator between entries; AppendReportLine ends the block.
                            sb.Append(string.Concat(ct, " ", t.RecordPointsDic[ct].ToString()));
                        }
                        AppendReportLine(sb);
                    }
                    else
                        continue;
                }
            }
            // The report is sent even when no planshet added anything, in which case the text is
            // empty.
            Brideno.ResultTransmitter.SendResult("OdhenveRezultat", sb.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadFileBytes()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                byte[] buffer = null;
                // FileMode.Open needs the chosen file to exist, and the whole file is read into a
                // buffer sized by fs.Length.
                using (FileStream fs = new FileStream(ofd.FileName, FileMode.Open))
                {
                    buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BuildRecords()
        {
            // Record indexes run from 0 to 43199, and each record starts from zero-filled UInt16
            // arrays of 16 and 64 elements marked as a left-channel event.
            for (int i = 0; i < 43200; i++)
            {
                RegData pReg = new RegData(new Thumb[16], new Thumb[64]);
                pReg.isLeftChannelEvent = true;
                OneStepRecord oneStepRecord = new OneStepRecord(i);
                RegistredData data = new RegistredData(pReg, Registration.PriborsConfig, Registration.Planshet);
                oneStepRecord.RawData.Add(data);
                // Raw data is bound to the current PriborsConfig and Planshet, then prepared, and
                // only after that are its curves calculated.
                PrepareRecord(oneStepRecord, Registration.PriborsConfig, Registration.Planshet);
                oneStepRecord.CalculateCurves(Registration.Planshet);
                recordedPoints.Add(oneStepRecord);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SaveDataFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // If the dialog is cancelled, no output file is created.
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            using (FileStream fs = new FileStream(ofd.FileName, FileMode.Open))
            {
                // The output path appends ".txt" to the full source name, so data.bin becomes
                // data.bin.txt; FileMode.Create overwrites any existing file of that name.
                using (FileStream toFs = new FileStream(ofd.FileName + ".txt", FileMode.Create))
                {
                    long file_index = 0;
                    while (true)
                    {
                        // Each Deserialize call advances the position, so the loop ends once the
                        // whole source has been consumed.
                        if (fs.Position >= fs.Length)
                        {
                            break;
                        }
                        OneStepRecord osr = (OneStepRecord)Formatter.Deserialize(fs);
                        osr.RID = file_index;
                        Formatter.Serialize(osr, toFs);
                        // RIDs go up in steps of 10 in file order, so the third record gets 20.
                        file_index += 10;
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExportRecordsToFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            using (FileStream fs = new FileStream(ofd.FileName, FileMode.Open))
            {
                using (FileStream toFs = new FileStream(ofd.FileName + @".bin", FileMode.Create))
                {
                    while (true)
                    {
                        if (fs.Position >= fs.Length)
                        {
                            break;
                        }
                        try
                        {
                            RegData regData = (RegData)Formatter.Deserialize(fs);
                            // EventsCount becomes depth minus nabeg, so a depth of 100 and a nabeg
                            // of 40 give 60.
                            regData.EventsCount = ReadRegDepth(regData) - ReadRegNabeg(regData);
                            Formatter.Serialize(regData, toFs);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ImportRecords()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            using (FileStream fs = new FileStream(ofd.FileName, FileMode.Open))
            {
                using (FileStream toFs = new FileStream(ofd.FileName + @".bin.new", FileMode.Create))
                {
                    while (true)
                    {
                        if (fs.Position >= fs.Length)
                        {
                            break;
                        }
                        try
                        {
                            RegData regData = (RegData)Formatter.Deserialize(fs);
                            // Entries whose array is empty are dropped; continue returns to the
                            // position check without writing them.
                            if (((Array)ReadRegDataA(regData)).Length == 0)
                            {
                                continue;
                            }
                            Formatter.Serialize(regData, toFs);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReadPriborConfigs()
        {
            StringBuilder sb = new StringBuilder();
            // Every file named Device.xml under the config path is loaded as a PriborConfig.
            string[] paths = (string[])GetFiles(GetCfgPath(), "Device.xml");
            foreach (string path in paths)
            {
                PriborConfig pc = (PriborConfig)LoadPriborConfig(path);
                string name = pc.Name.ToUpper();
                // The name is upper-cased, and configs with an empty name are skipped.
                if (name.Length > 0)
                {
                    // A driver value that is null or only whitespace leaves that config out of the
                    // list.
                    if (GetSpectr6Driver(pc) == null)
                    {
                        continue;
                    }
                    if (((string)GetSpectr6Driver(pc)).Trim().Length <= 0)
                    {
                        continue;
                    }
                    // Each line is the upper-cased name, a resource string and the driver, with no
                    // separator added between configs.
                    sb.Append(string.Concat(name, Resources2.Strings.Get(47492), pc.Spectr6Driver));
                }
            }
            Brideno.ResultTransmitter.SendResult(Resources2.Strings.Get(47502), sb.ToString());
        }
    }
}
