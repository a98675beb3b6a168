/*
 * Utility actions for registration testing: they report tablet device settings and give new ids to
 * tablets whose type code is zero or repeats, turn stored calibration data into a constants file,
 * build indicator channels for every assembler module type found by reflection, list indicator
 * settings from XML files, and simulate slow or async work. The methods hold no state in common;
 * reports go to text files under the backup path. MakeOnix is the only public entry point, and it
 * just turns on one option.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;

namespace Registration3
{
    public abstract partial class TestActions
    {
        private static void ReportHorizPlanshets()
        {
            StringBuilder Strs = new StringBuilder();
            List<int> AdrList = new List<int>();
            // Replacement ids start at 1000 and go up by one for each tablet that needs a new id,
            // so they stay in order across the whole run.
            int PosForId = 1000;
            foreach (Planshet Plan in HorizRegistrator.GetHorizPlanshets())
            {
                Strs.AppendLine(Plan.Name);
                object Settings = GetPlanshetSettings(Plan);
                Strs.AppendLine("Planshet FileBlockSize " + ((HorizDeviceSettings)Settings).FileBlockSize);
                Strs.AppendLine("Planshet Adr " + GetDeviceTypeCode(Settings));
                Strs.AppendLine("Planshet Number " + GetDeviceNumber(Settings));
                Strs.AppendLine("Planshet Id " + GetDeviceId(Settings));
                Strs.AppendLine("Planshet Index " + GetDeviceIndex(Settings));
                int Adr = GetDeviceTypeCode(Settings);
                // A type code of zero, or one that an earlier tablet already used, counts as a
                // clash; the tablet gets the next id and is saved at once. For example, with codes
                // 5, 5 and 0, the second tablet gets id 1000 and the third gets 1001.
                if (AdrList.Contains(Adr) || Adr == 0)
                {
                    SetDeviceId(Settings, PosForId);
                    SavePlanshet(Plan);
                    PosForId++;
                    Strs.AppendLine("**** Adr Duplicate");
                }
                Strs.AppendLine("Planshet Adr checked " + Adr);
                // The code is recorded even after a clash, so a third tablet with that code is
                // also flagged.
                AdrList.Add(Adr);
                Strs.AppendLine();
            }
            // The report is written in code page 1251.
            File.WriteAllText((string)GetBackUpPath() + "Proverka Id i Adr.txt", Strs.ToString(), Encoding.GetEncoding(1251));
        }

        private static void ExportCalibrationData()
        {
            RegData rd;
            // read
            using (FileStream fs = (FileStream)OpenReadFile("Data/Tests/Calibration.dat"))
            {
                rd = RegData.Deserialize(fs);
            }
            {
                // Element 3 of the array gives the count of values to copy, and copying starts at
                // element 4. The array must hold at least 4 + ParamsSize elements.
                ushort[] Params = (ushort[])GetRegDataB(rd);
                ushort ParamsSize = Params[3];
                ushort DataSize = Params[4];
                ushort tttl = Params[5];
                MemoryStream memoryStream = new MemoryStream();
                BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
                // With ParamsSize 3, Params[4], Params[5] and Params[6] are written as
                // little-endian 16-bit values.
                for (int i = 0; i < ParamsSize; i++)
                {
                    ushort usP = Params[4 + i];
                    binaryWriter.Write(usP);
                }
                // The stream is rewound so that AKSCalibration reads from the first value written.
                memoryStream.Seek(0, SeekOrigin.Begin);
                AKSCalibration calibration = new AKSCalibration(memoryStream);
                calibration.SaveConsts("AKSCalibration3-1.cs");
                return;
            }
        }

        private static void LoadPluginChannels()
        {
            ChanelInfoCollection cl = new ChanelInfoCollection();
            {
                NumberDecoderCollection ndc = new NumberDecoderCollection();
                // Every subclass of SovaAsmProc in its assembly is created through a parameterless
                // constructor, so each one must have such a constructor.
                List<SovaAsmProc> procs = (from type in Assembly.GetAssembly(typeof(SovaAsmProc)).GetTypes()
                                           where type.IsSubclassOf(typeof(SovaAsmProc))
                                           select (SovaAsmProc)Activator.CreateInstance(type)).ToList<SovaAsmProc>();
                using (IEnumerator<SovaAsmProc> enumerator = (from p in procs
                                                              orderby p.ModuleCode
                                                              select p).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        SovaAsmProc i = enumerator.Current;

                        {
                            // Module code 0 gets no decoder and no channels.
                            if (i.ModuleCode == 0)
                            {
                                continue;
                            }
                            Dictionary<int, string> l = new Dictionary<int, string>();
                            // Each module gets a block of indicator positions that begins at
                            // code*20+4. Code 2 gives 44, so its channels become IndicatorPos44,
                            // IndicatorPos45, and so on.
                            int DevAdr = i.ModuleCode * 20 + 4;
                            DeviceNumberDecoder Decoder = new DeviceNumberDecoder
                            {
                                DecodeType = NumberDecodeType.ndcInt
                            };
                            SetDecoderSource(Decoder, "Module" + GetModuleNumber(i) + "Indicator");
                            Decoder.ModuleName = i.ModuleName;
                            ndc.Add(Decoder);
                            i.FillChannels(l);
                            int NumOfIndication = 0;
                            // Positions are given out in the dictionary's enumeration order, not
                            // sorted by channel code.
                            foreach (int Code in l.Keys)
                            {
                                ChanelInfo AddingChannel = new ChanelInfo();
                                AddingChannel.FillAsmChannel(l[Code]);
                                AddingChannel.ChanelSource = "IndicatorPos" + (DevAdr + NumOfIndication);
                                cl.Add(AddingChannel);
                                NumOfIndication++;
                            }
                        }
                    }
                }
            };
            ((List<ChanelInfo>)GetPriborChannels(Registration.PriborCfg)).AddRange(cl);
        }

        private static void DecodeIndicators(object a)
        {
            StringBuilder Strs = new StringBuilder();
            String[] Strss = (String[])GetFiles(a, "*.xml");
            for (int i = 0; i < Strss.Length; i++)
            {
                string Devicex = Strss[i];
                {
                    KaskadAsmUniversalItemParam cfg = null;
                    // The direct cast throws if the loaded settings are of some other type. Only a
                    // null result gets the "not found" line.
                    cfg = (KaskadAsmUniversalItemParam)((XmlSerrializedObject)LoadPlanshet(Devicex)).DeviceSettings;

                    if (cfg == null)
                    {
                        Strs.AppendLine((string)GetFileNameWithoutExtension(Devicex) + " settings not found");
                    }
                    else
                    {
                        Strs.AppendLine("Name: " + Path.GetFileNameWithoutExtension(Devicex) + " IndicationIspIndex: " + cfg.IndicationIspIndex +
                            " IndicationIspNumber: " + cfg.IndicationIspNumber);
                    }
                }
            }
            // The report takes the name of the input file and goes into the backup folder.
            File.WriteAllText(Path.Combine((string)GetBackUpPath(), (string)GetFileNameWithoutExtension(a) + ".txt"), Strs.ToString());
        }

        private static int GetCodeValue(object a)
        {
            return ReadCodeValue(a, 1, 2);
        }

        private static int GetDeviceCode(object a)
        {
            return ReadDeviceCode(a);
        }

        private static void RunProgressSteps(object a)
        {
            // The loop runs for about ten seconds. The reported fraction is i/100, so it goes from
            // 0 to 0.99 and never reaches 1. When the reporter is null, the method only sleeps.
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(100);
                if (a != null)
                {
                    ((ProgressReporter)a).ReportProgress.Invoke((decimal)(i * 10) / 1000m);
                }
            }
        }

        private static async Task ExecuteAsync()
        {
            // The 100 ms delay runs on a thread-pool thread, so the calling thread is not blocked
            // while it waits.
            await Task.Run(() =>
            {
                Thread.Sleep(100);
            });

        }

        public static void MakeOnix()
        {
            SetOption("MessageBoxStayleTest", true);
        }
    }
}
