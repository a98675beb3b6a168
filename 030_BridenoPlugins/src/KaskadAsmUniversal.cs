/*
 * Drives an assembly of Kaskad modules through a registrator. It collects each selected module's
 * parameters from the assembly file and from the per-module planshet files, and builds one cmd_prm
 * table command from them for the device. It also merges each module's channels, libraries,
 * commands and cycle into the PriborConfig. Static fields hold the cached Asm, the planshet file
 * it belongs to, the selected module list and the side panel, so every instance shares them, and
 * Activate resets the cache when the planshet file changes. Identification and auto-detection send
 * query commands, then poll the latest raw frame in short sleep loops with DoEvents until the
 * expected reply words appear.
 */
using Brideno.Plugins.KaskadAsmUviversal;
using Brideno.Registration;
using Brideno.Registrators;
using Registration3;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Brideno.Plugins
{
    /// <summary>
    /// Derived plug-ins can change the behaviour through the virtual members:
    /// HasAvak/HasAcoustic/HasDigitalAcoustic, PrmPanelName, PrmXmlFileName, BaseDriver, BaseLib,
    /// ProcSerialNumber, ReadIDs and the four-argument SendAsmToVulcan.
    /// </summary>
    public class KaskadAsmUniversal : BasePlugin
    {
        /// <summary>
        /// Key passed to PluginUIService.PerformCustomAction together with a cloned
        /// KaskadAsmUniversalAsmItemParams; the result is cast back to that type, and null means
        /// nothing is saved.
        /// </summary>
        public const string OpenParamsWindowAction = "OpenParamsWindowAction";
        /// <summary>
        /// Key passed to PerformCustomAction together with a Registration.Asm whose Selected list
        /// is pre-filled; a null result leaves the planshet unchanged.
        /// </summary>
        public const string ShowAsmSelectionAction = "ShowAsmSelectionAction";

        /// <summary>
        /// Set by Activate to the instance activated last; the static SendCmd, MDic and UpdateAsm
        /// work through it, so before any activation they do nothing or use an empty dictionary.
        /// </summary>
        public static KaskadAsmUniversal ActivePlugin;
        /// <summary>
        /// When not null, RegDataReceived appends every raw frame to this file; ReadIDs sets it
        /// back to null before converting the log folder to text.
        /// </summary>
        private string LogRdFile;
        /// <summary>
        /// Last calculated channel data that came with a new raw frame, captured only while
        /// ReadingIds is false, so identification works on the frame seen before it started.
        /// </summary>
        private RegistredData LastDataForID;
        /// <summary>
        /// True for the whole of ReadIDs, which stops ChannelsCalculated from replacing
        /// LastDataForID mid-run.
        /// </summary>
        private bool ReadingIds;
        /// <summary>
        /// Latest raw frame flagged HasNewData, already padded to 20000 words by RegDataReceived;
        /// the polling loops watch its Counter and read fixed word offsets from DataB. It stays
        /// null until the first such frame, and ReadID and ReadClbFromTool return early in that
        /// case.
        /// </summary>
        protected RegData LastData;
        /// <summary>
        /// Table part of the last command built by SendAsmToVulcan, trimmed and without the
        /// one-time command, address, data and trailing zeros.
        /// </summary>
        public static string LastTableCmd;
        /// <summary>
        /// The assembly plug-in's own "key = value" arguments; the open/close plug-ins look up
        /// their channel names in it (z motor, l levers, e errors).
        /// </summary>
        public static Dictionary<string, string> MDic => ActivePlugin?.ArgParams ?? new Dictionary<string, string>();

        /// <summary>
        /// Acts on ActivePlugin rather than this instance. It resends the table and stores the
        /// recalculated cycle in the active config. Only when acCmd is non-empty does it wait one
        /// second after the table command and then send acCmd as a separate command.
        /// </summary>
        public async System.Threading.Tasks.Task UpdateAsm(string acCmd)
        {
            var pl = KaskadAsmUniversal.ActivePlugin as KaskadAsmUniversal;
            if (pl!=null)
            {
                pl.SendAsmToVulcan();
                pl.PriborConfig.DeviceCicle = pl.CalcCycle();
                if (!String.IsNullOrEmpty(acCmd))
                {
                    await System.Threading.Tasks.Task.Delay(1000);
                    pl.SendCmd(new RegCommand(acCmd));
                }

            }
        }
        /// <summary>
        /// Shows all selected modules with the enabled ones pre-ticked; a null result means the
        /// dialog was cancelled and nothing changes.
        /// </summary>
        public async System.Threading.Tasks.Task ModulesON_OFF_Click()
        {
            var sel = SelecteModules.ToList();
            var dlgResult = await GlobalUI.UI.ItemsSelectionAsync(sel, sel.Where(m => m.Enabled).Select(m => (object)m).ToList());
            if (dlgResult != null)
                {
                string acmd = "";
                // Enabled follows membership in the dialog result. For an acoustic module the
                // extra command is "write_adr 206 0" when ticked and "write_adr 206 1" when
                // unticked, and the last acoustic module in the list wins. With no acoustic module
                // the command stays empty and UpdateAsm sends only the table.
                foreach (var item in SelecteModules)
                {
                    item.Enabled = dlgResult.Contains(item);
                    if (item.IsAcoustic)
                    {
                        acmd = "write_adr 206 " + (item.Enabled ? "0" : "1");
                    }
                }
                await UpdateAsm(acmd);

            }

        }

        /// <summary>
        /// Expects GetAsm to find an assembly for the current planshet, because the result is used
        /// without a null check. Because GetAsm may return the cached CurrentAsm, the planshets
        /// inside that object are refreshed with UpDatePlanshets(true) before a new planshet is
        /// created from it.
        /// </summary>
        public void RebuildAsm()
        {
            var asm = GetAsm(Planshet);
            asm.UpDatePlanshets(true);
            var plt = asm.CreatePlanshet(Planshet);
            SendNewPlanshet(plt);
            // The host sets the new planshet on every plug-in and reloads the tool config from it.
            Planshet = WcfDataProvider.Plt ?? Planshet;
            // The config is cleared here, so AfterSetAsm receives a null PriborConfig and works
            // from the planshet taken from the host.
            PriborConfig = null;
            AfterSetAsm(Planshet, PriborConfig, asm);
        }

        /// <summary>
        /// Only for a single-module planshet; an assembly planshet returns at once.
        /// </summary>
        public async System.Threading.Tasks.Task DuplicateModule()
        {
            var plt = Planshet;
            if (plt.IsAssembly)
                return;
            var newName = await GlobalUI.UI.GetStringAsync("Укажите новое имя", plt.Name);
            // A null name means the prompt was cancelled. The clone is saved only when an .asmbl
            // file exists in the same folder and the parameter editor returns a result. Otherwise
            // nothing at all is written to disk.
            if (newName != null)
            {
                var newPlt = plt.GetClone();
                newPlt.Name = newName;
                var asmFile = Directory.GetFiles(Path.GetDirectoryName(plt.FileName), "*.asmbl").FirstOrDefault();
                if (asmFile != null && File.Exists(asmFile))
                {
                    var prm = await GlobalUI.UI.EditObjectProps<KaskadAsmUniversalItemParam>(newPlt.KaskadItemParam, null, false, null);
                    if (prm != null)
                    {
                        newPlt.KaskadItemParam = prm;
                        // The copy is saved next to the original as <newName>.planshet.
                        newPlt.Save(Path.Combine(Path.GetDirectoryName(plt.FileName), newName + ".planshet"));
                        var asm = XmlSerrializedObject.FromFile<Registration.Asm>(asmFile);
                        // The entry whose name matches the original planshet, compared
                        // case-insensitively, is deep-copied through XML. The copy is pointed at
                        // the new planshet and appended to Available, so the original entry stays
                        // in place.
                        var entry = asm.Available.FirstOrDefault(i => i.GetName().Equals(plt.Name, StringComparison.OrdinalIgnoreCase)).CloneXml() as Registration.PltAsmEntry;
                        entry.Planshet = newPlt;
                        asm.Available.Add(entry);
                        asm.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Both curve callbacks refresh the side panel only after GetSidePanelControl has created
        /// it; until then the statuses are not computed at all.
        /// </summary>
        public override void CurvesCalculated(OneStepRecord data)
        {
            if (KaskadAsmUniversalControl != null)
                KaskadAsmUniversalControl.SetModuleStatuses(GetSattusItems(data));
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            if (KaskadAsmUniversalControl != null)
                KaskadAsmUniversalControl.SetModuleStatuses(GetSattusItems(data));
        }

        /// <summary>
        /// Builds one status row per line curve whose upper-cased name contains "ПРИЕМ", in
        /// planshet curve order. The row name is the upper-cased curve name with a leading "ПРИЕМ"
        /// and the surrounding spaces removed, so "прием x" becomes "X". A curve that only contains
        /// the word elsewhere keeps its full upper-cased name.
        /// </summary>
        private List<ModuleStatusItem> GetSattusItems(OneStepRecord data)
        {
            var res = new List<ModuleStatusItem>();
            foreach (var curveName in Planshet.LineCurves.Select(c => c.Name))
            {
                if (curveName.ToUpper().Contains("ПРИЕМ"))
                {
                    var name = curveName.ToUpper().Trim();
                    if (name.StartsWith("ПРИЕМ"))
                        name = name.Substring(5).Trim();
                    // The value comes from this step if the step has one, otherwise from
                    // LastModuleStatuses. For example, a step without the curve after an earlier
                    // 3.0 still shows the text for 3.0. A curve that has never had a value gets an
                    // empty status.
                    double value = double.NaN;
                    if (data.CurvesData.ContainsKey(curveName))
                        value = data.CurvesData[curveName];
                    if (double.IsNaN(value) && LastModuleStatuses.ContainsKey(curveName))
                        value = LastModuleStatuses[curveName];
                    if (!double.IsNaN(value))
                        LastModuleStatuses[curveName] = value;
                    // The lookup takes the first curve with that exact name, so curves with
                    // duplicate names all show the first one's table text.
                    var curve = Planshet.LineCurves.FirstOrDefault(c => c.Name == curveName);
                    string status = "";
                    if (curve != null && !double.IsNaN(value))
                        status = curve.GetTableValueText(value, false);
                    res.Add(new ModuleStatusItem { Name = name, Status = status });
                }
            }
            return res;
        }

        /// <summary>
        /// Includes PrmPanelName, so a derived plug-in that overrides the panel name also gets its
        /// own menu caption.
        /// </summary>
        private string PramsMenuName => "Параметры обмена " + PrmPanelName;
        private string AutoDetectMenuName => "Определение состава сборки";
        private string ReadClbMenuName => "Чтение калибровок";

        /// <summary>
        /// The returned array holds the parameters, auto-detection, module list and duplication
        /// entries in that order. The second delegate of each PluginCommand checks, in turn, that
        /// no recording is running, that the planshet is an assembly, and that it is not.
        /// </summary>
        public override PluginMenu[] GetPluginMenus()
        {
            var mAsmRead = new PluginMenu
            {
                Category = PluginMenuCategory.File,
                Caption = AutoDetectMenuName,
                Command = new PluginCommand(async () =>
                {
                    await AutoDetectAsm();
                })
            };
            var mClbRead = new PluginMenu()
            {
                Category = PluginMenuCategory.File,
                Caption = ReadClbMenuName,
            };
            mClbRead.Command = new PluginCommand(() =>
            {
                ReadClbsFromTool();

            }, () => Registrator.CurrentConnected);
            var mSetve = new PluginMenu
            {
                Category = PluginMenuCategory.File,
                Caption = PramsMenuName,
                Command = new PluginCommand(async () =>
                {
                    await OpenParamsWindow();
                }, () => !WcfDataProvider.Recording)
            };
            var mModNums = new PluginMenu()
            {
                Category = PluginMenuCategory.referens,
                Caption = "Список модулей Каскад",
                Command = new PluginCommand(() =>
                {
                    ShowModulesList();
                }, () => Planshet.IsAssembly)
            };
            var mDup = new PluginMenu()
            {
                Category = PluginMenuCategory.referens,
                Caption = "Дублировать модуль Каскад",
                Command = new PluginCommand(async () =>
                {
                    await DuplicateModule();
                }, () => !Planshet.IsAssembly)
            };
            return new PluginMenu[]
            {
                mSetve,
                mAsmRead,
                mModNums,
                mDup
            };
        }

        /// <summary>
        /// Repeats the assembly check from the menu condition, so a direct call on a single-module
        /// planshet does nothing; the window is given the planshet's folder.
        /// </summary>
        private void ShowModulesList()
        {
            if (Planshet.IsAssembly)
            {
                var form = new BrineNor.KaskadListWindow(Path.GetDirectoryName(Planshet.FileName));
                form.Show();
            }
        }

        /// <summary>
        /// The editor gets an XML clone, so a cancelled dialog leaves the module objects untouched.
        /// </summary>
        private async System.Threading.Tasks.Task OpenParamsWindow(KaskadAsmUniversalAsmItemParams prms)
        {
            var cloned = prms.CloneXml() as KaskadAsmUniversalAsmItemParams;
            var result = await PluginUIService.Instance.PerformCustomAction(OpenParamsWindowAction, cloned);
            prms = result as KaskadAsmUniversalAsmItemParams;

            if (prms != null)
            {
                // сохранить в проекты
                foreach (var item in prms.Items)
                {
                    // Each edited item is written back into its own <Name>.planshet, and the list
                    // is then reloaded from those files. Afterwards SelecteModules holds new
                    // objects, not the edited ones.
                    SaveKaskadItemParams(item);
                }
                UpdateSelecteModules();
            }
        }
        /// <summary>
        /// Reloads the module list from disk first, so the editor starts from the saved parameters
        /// rather than from in-memory changes such as Enabled flags.
        /// </summary>
        private async System.Threading.Tasks.Task OpenParamsWindow()
        {
            UpdateSelecteModules();
            var prms = new KaskadAsmUniversalAsmItemParams();
            prms.Items.AddRange(SelecteModules);
            await OpenParamsWindow(prms);
        }

        /// <summary>
        /// A module is read only if it has a read command, KaskadDllBase knows a mnemonic for its
        /// RequestCode, and Numbers holds an integer tool number under its name. Numbers is filled
        /// by ReadIDs, so calibrations cannot be read before identification, and a non-numeric
        /// number skips the module.
        /// </summary>
        private void ReadClbsFromTool()
        {
            foreach (var prm in SelecteModules)
            {
                var mnem = KaskadDllBase.GetMnem(prm.RequestCode);
                if (prm.ReadClbCommand != 0 && mnem != null && Numbers.ContainsKey(prm.Name))
                {
                    int toolNumber = 0;
                    if (int.TryParse(Numbers[prm.Name], out toolNumber))
                    {
                        ReadClbFromTool(prm, mnem, toolNumber);
                    }
                }


            }
        }

        /// <summary>
        /// The calibration file is named after the mnemonic inside RegPaths.ConstPath, and it needs
        /// a non-zero read command, a positive word count and at least one received frame.
        /// </summary>
        private void ReadClbFromTool(KaskadAsmUniversalItemParam prm,string mnem,int toolNumber)
        {
            var filename = Path.Combine(RegPaths.ConstPath, mnem + ".cls");
            if (prm.ReadClbCommand != 0 && prm.ClbSizeWords > 0 && LastData != null)
            {
                int prevCounter = LastData.Counter;
                // Later checks override earlier ones. The default is 0; an AVAK or analog acoustic
                // module in the assembly gives 8249; the module being AVAK itself gives 32;
                // digital acoustic without analog acoustic gives 32. So an acoustic assembly
                // reading an ordinary module uses 8249, and an AVAK module uses 32.
                int offset = 0;
                if (HasAvak || HasAcoustic) offset = 8249;
                if (prm.IsAvak) offset = 32;
                if (HasDigitalAcoustic && !HasAcoustic) offset = 32;

                Registrator.SendRegComand(new RegCommand(prm.GetReadClbCommand()), this);
                // After a one-second pause it polls 100 times at 50 ms intervals, about five more
                // seconds. A frame counts when its Counter differs from the last one seen or
                // equals -1. The loop does not stop after a read, so every new frame in that
                // window is copied and passed to ReadClb again.
                Thread.Sleep(1000);
                for (int i = 0; i < 100; i++)
                {
                    if (Progress.Canceling) break;
                    System.Threading.Thread.Sleep(50);
                    GlobalUI.UI.DoEvents();
                    if (LastData.Counter != prevCounter || LastData.Counter == -1)
                    {
                        prevCounter = LastData.Counter;
                        {
                            var clb = new ushort[prm.ClbSizeWords];
                            for (int j = 0; j < clb.Length; j++)
                            {
                                clb[j] = LastData.DataB[j + offset];
                            }
                            prm.ReadClb(clb,filename,toolNumber);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Sends value b to address 202 and watches Registrator.Current.LastReceivedDataFrame, not
        /// LastData. Only frames whose Counter changed are examined, and starting from -1 lets the
        /// first frame count unless its counter is -1. In clearing mode it waits until the first
        /// byteCount words all equal b in both bytes. In unclearing mode it returns on the first
        /// new frame where they do not. Cancellation returns quietly, and timeOutS seconds without
        /// success throws.
        /// </summary>
        private void ClearData(byte b, int byteCount, int timeOutS, bool unclear)
        {
            if (unclear)
                IdCounterLog.AppendLine("unclearing");
            else
                IdCounterLog.AppendLine("clearing");
            // Computed before b is zeroed, so the unclearing pass still compares against the
            // original pattern; for 0xAB the check word is 0xABAB.
            ushort checkword = (ushort)(b | (b << 8));
            if (unclear)
                b = 0;
            Registrator.SendRegComand(new RegCommand(string.Format("write_adr 202 {0}", b)), this);
            DateTime t0 = DateTime.Now;
            int prevCounter = -1;
            ushort[] nd;
            while (true)
            {
                System.Threading.Thread.Sleep(50);
                if (Progress.Canceling)
                    return;
                if ((DateTime.Now - t0).TotalSeconds > timeOutS)
                    throw new Exception("Истекло время ожидания ответа на команду сброса данных");
                GlobalUI.UI.DoEvents();
                nd = Registrator.Current.LastReceivedDataFrame.DataB;
                var nCounter = Registrator.Current.LastReceivedDataFrame.Counter;
                if (nCounter != prevCounter)
                {
                    prevCounter = nCounter;
                    bool cleared = nd.Take(byteCount).All(bb => bb == checkword);
                    // Unclearing ends as soon as any of the watched words differs from the
                    // pattern. The first 67 words are logged in hex, so DataB must hold at least
                    // 67 words.
                    if (unclear && !cleared)
                    {
                        IdCounterLog.AppendLine("unclear");
                        IdCounterLog.AppendLine(string.Join(" ", nd.Take(67).Select(v => v.ToString("X4"))));
                        for (int k = 0; k < 67; k++)
                        {
                            IdCounterLog.Append(string.Format("{0:X4} ", nd[k]));
                        }
                        IdCounterLog.AppendLine();
                        return;
                    }
                    if (!unclear && cleared)
                        break;
                }
            }
            IdCounterLog.AppendLine("clear");
            IdCounterLog.AppendLine(string.Join(" ", nd.Take(67).Select(v => v.ToString("X4"))));
        }

        /// <summary>
        /// Scans for tools by sending every known ID query from the project folder's parameter
        /// files. For each query, the data area is first filled with a pattern and then released,
        /// so the reply can be told apart from stale words. Progress, cancellation and errors are
        /// reported through the Progress window, and the finally block always restores address 202
        /// and resends the module table, including after a cancel returns from inside the try.
        /// </summary>
        public async System.Threading.Tasks.Task AutoDetectAsm()
        {
            var pr = await Progress.ShowAsync("Определение состава сборки", false, false);
            var tools = new List<AutoDetectResultItem>();
            var report = new StringBuilder();
            var mnems = new List<string>();

            try
            {
                if (!Registrator.CurrentConnected)
                    throw new Exception("Регистратор не подключен");
                var dir = Path.GetDirectoryName(Planshet.FileName);
                var prms = KaskadAutoDetectHelper.GetParams(dir).ToList();
                // IDs are tried longest first. When a long ID answers, shorter IDs with the same
                // IDCmd are put in the skip list, because the same tool would answer them too.
                var idPrms = KaskadAutoDetectHelper.GetIDs(prms).OrderByDescending(p => p.IdSizeBytes).ToList();
                string cmd;
                var cnt = 0;
                IdCounterLog = new StringBuilder();
                var skip = new List<KaskadAsmUniversalItemParam>();
                foreach (KaskadAsmUniversalItemParam idPrm in idPrms)
                {
                    if (skip.Contains(idPrm))
                        continue;
                    var id = idPrm.IDCmd;
                    var idSize = idPrm.IdSizeBytes;
                    // For IDCmd 0x12 with a 132-byte ID this builds "cmd_prm 0 0x0012 66 100 0 0 0
                    // 0"; the third value is the ID size in words.
                    cmd = "cmd_prm 0 0x" + id.ToString("X4") + " " + (idSize / 2).ToString() + " " + 100 + " 0 0 0 0";
                    Registrator.SendRegComand(new RegCommand(cmd), this);
                    IdCounterLog.AppendLine(cmd);
                    // Waits up to 10 s for the first idSize/2+1 words to show the 0xABAB pattern,
                    // then up to 10 s for a frame that breaks it. The extra word covers the
                    // terminator checked below.
                    this.ClearData(0xAB, idSize / 2 + 1, 10, false);
                    this.ClearData(0xAB, idSize / 2 + 1, 10, true);

                    // About 200 ms of further polling with cancellation and DoEvents before the
                    // frame is read; a cancel here returns straight to the finally block.
                    for (int i = 0; i < 20; i++)
                    {
                        System.Threading.Thread.Sleep(10);
                        if (Progress.Canceling)
                            return;
                        GlobalUI.UI.DoEvents();
                    }
                    await Brideno.Progress.SetValueAsync(cnt++, idPrms.Count);

                    if (Registrator.Current?.LastReceivedDataFrame != null)
                    {
                        var nd = Registrator.Current.LastReceivedDataFrame.DataB;
                        // A zero word right after the ID (word 66 for a 132-byte ID) marks a
                        // complete reply. A word still holding the fill pattern means no tool
                        // answered this query.
                        if (nd[idSize / 2] == 0)
                        {
                            var skipSame = idPrms.Where(p => p.IDCmd == idPrm.IDCmd && p != idPrm && p.IdSizeBytes < idPrm.IdSizeBytes && !skip.Contains(p)).ToList();
                            skip.AddRange(skipSame);
                            // прибор найден, по коду определяем мнемонику
                            report.AppendLine();
                            report.AppendLine(string.Format("0x{0:X4} [{1}]", id, idSize / 2));
                            string mnem = null;
                            // Only 132-byte IDs carry a mnemonic. The report line is written for
                            // every reply, but a tool is added only the first time its mnemonic is
                            // seen. The matching parameter set is found by a case-insensitive name
                            // containing the mnemonic, otherwise by its Mnems list, and a tool
                            // number is read only when one of them matches.
                            if (idSize == 132)
                            {
                                mnem = KaskadAutoDetectHelper.ReadMnem(nd, idSize);
                                report.AppendLine(mnem == null ? "[нет мнемоники]" : mnem);
                                if (mnem != null && !mnems.Contains(mnem))
                                {
                                    mnems.Add(mnem);
                                    string toolNumber = null;
                                    var pltPreCode = prms.FirstOrDefault(p => p.Name.ToUpper().Contains(mnem.ToUpper()));
                                    if (pltPreCode == null)
                                        pltPreCode = prms.FirstOrDefault(p => p.Mnems.Contains(mnem));
                                    if (pltPreCode != null)
                                    {
                                        toolNumber = idPrm.ReadNum(nd, 0);
                                        report.AppendLine(pltPreCode.Name);
                                    }

                                    tools.Add(new AutoDetectResultItem()
                                    {
                                        Mnem = mnem,
                                        Num = toolNumber,
                                        PltName = pltPreCode?.Name
                                    });
                                }
                            }
                            else
                            {
                                // Other sizes are matched by IDCmd and size. A single match is
                                // recorded as a tool, several matches are only listed in the
                                // report as candidates, and no match adds nothing.
                                var toolNumber = idPrm.ReadNum(nd, 0);
                                var tls = prms.Where(p => p.IDCmd == id && p.IdSizeBytes == idSize).ToList();
                                if (tls.Count == 1)
                                {
                                    tools.Add(new AutoDetectResultItem
                                    {
                                        Num = toolNumber,
                                        PltName = tls[0].Name
                                    });
                                    report.AppendLine(tls[0].Name);
                                }
                                else if (tls.Count > 1)
                                    report.AppendLine("Возможные приборы:" + "\r\n" + string.Join("\r\n", tls.Select(v => v.Name).Distinct().ToList()));

                            }
                            await Brideno.Progress.SetInfoTextAsync(string.Format("Обнаружено приборов: {0}", tools.Count));
                        }
                    }
                }

                // The progress window is closed before the result box appears; the finally block
                // closes it again only if it is still shown.
                if (pr)
                    await Progress.CloseAsync();
                if (tools.Count > 0)
                {
                    report.Insert(0, string.Format("Обнаружено приборов: {0}\r\n\n", tools.Count));
                    await GlobalUI.UI.ShowMessageBoxAsync(report.ToString(), "Результат сканирования");
                    // Only assemblies go on to the selection dialog. Names are upper-cased because
                    // ShowAsmSelection compares against upper-cased planshet names, and tools
                    // without a matching planshet are left out.
                    if (Planshet.IsAssembly)
                        await this.ShowAsmSelection(tools.Where(t => t.PltName != null).Select(t => t.PltName.ToUpper()).ToList());
                }

                else
                    await GlobalUI.UI.ShowMessageBoxAsync("Приборы не обнаружены", "Результат сканирования");
            }
            catch (Exception ex)
            {
                if (pr)
                    Brideno.Progress.Close();
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Не удалось определить состав сборки:\r\n" + ex.Message, "Registration3");
            }
            finally
            {
                Registrator.SendRegComand(new RegCommand("write_adr 202 0"), this);
                this.SendAsmToVulcan();
                if (pr)
                    Brideno.Progress.Close();
            }
        }

        /// <summary>
        /// Reads the assembly file fresh from disk instead of using CurrentAsm, clears its
        /// selection and pre-selects every entry whose upper-cased planshet name is in plts.
        /// Nothing happens if &lt;AssemblyFile&gt;.asmbl is missing next to the planshet.
        /// </summary>
        private async System.Threading.Tasks.Task ShowAsmSelection(List<string> plts)
        {
            var asmFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Planshet.FileName), Planshet.AssemblyFile + ".asmbl");

            if (System.IO.File.Exists(asmFile))
            {
                var asm = XmlSerrializedObject.FromFile<Registration.Asm>(asmFile);
                asm.Selected.Clear();
                foreach (var i in asm.Available.Where(p => p is Registration.PltAsmEntry).Select(p => p as Registration.PltAsmEntry))
                {
                    if (plts.Contains(i.Planshet.Name.ToUpper()))
                        asm.Selected.Add(i);
                }

                var res = (await PluginUIService.Instance.PerformCustomAction(ShowAsmSelectionAction, asm)) as Registration.Asm;
                if (res != null)
                {
                    // The new planshet keeps the current file name, so it overwrites the current
                    // planshet file. AfterSetAsm runs with the dialog's Asm even when
                    // CreatePlanshet returns null, and in that case the old Planshet stays.
                    var plt = res.CreatePlanshet(null);

                    if (plt != null)
                    {
                        plt.FileName = Planshet.FileName;
                        plt.Save();
                        Planshet = plt;
                        SendNewPlanshet(plt);
                    }
                    AfterSetAsm(Planshet, PriborConfig, res);
                }


            }

        }

        /// <summary>
        /// Writes the item into &lt;Name&gt;.planshet in the current planshet's folder, but only if
        /// that file already exists; otherwise the parameters are silently dropped. For a
        /// single-module planshet the updated planshet is also sent to the host before saving.
        /// </summary>
        private void SaveKaskadItemParams(KaskadAsmUniversalItemParam item)
        {
            var path = Path.GetDirectoryName(Planshet.FileName);
            var pltName = Path.Combine(path, item.Name + ".planshet");
            if (File.Exists(pltName))
            {
                var plt = Registration.Planshet.FromFile(pltName);
                plt.KaskadItemParam = item;
                if(!Planshet.IsAssembly)
                    SendNewPlanshet(plt);
                plt.Save();
            }
        }

        /// <summary>
        /// Reads the parameters stored in &lt;name&gt;.planshet next to the current planshet, and
        /// returns null when that file does not exist.
        /// </summary>
        private KaskadAsmUniversalItemParam GetKaskadItemParams(string name)
        {
            var path = Path.GetDirectoryName(Planshet.FileName);
            var pltName = Path.Combine(path, name + ".planshet");
            if (File.Exists(pltName))
            {
                return Registration.Planshet.FromFile(pltName).KaskadItemParam;
            }
            return null;

        }

        /// <summary>
        /// One tool found by AutoDetectAsm. Mnem is set only for 132-byte IDs, PltName is null when
        /// no parameter set matched, and Num is null when no number was read. ToString gives
        /// "&lt;Mnem&gt; &lt;PltName&gt; №&lt;Num&gt;".
        /// </summary>
        public class AutoDetectResultItem
        {
            public string Mnem { get; set; }
            public string PltName { get; set; }
            public string Num { get; set; }
            public override string ToString()
            {
                return this.Mnem + " " + PltName + " №" + Num;
            }
        }

        /// <summary>
        /// Does nothing without an AVAK module. After a 100 ms pause it sends the register value 0
        /// to switch on and 1 to switch off.
        /// </summary>
        public void TurnOnOffAvak(int waitMs, bool on)
        {
            if (HasAvak)
            {
                Thread.Sleep(100);
                var reg_adr_on_off = !on ? 1 : 0;
                // включить выключить

                Registrator.SendRegComand(new RegCommand(RegCommandType.VulcanComandB,
                            198, 2, 0, 206, reg_adr_on_off, 207, 0), this);
                // A non-zero waitMs blocks the calling thread for that long, updating the progress
                // bar every 100 ms, and cancellation is not checked.
                if (waitMs != 0)
                {
                    var pr = Progress.Show("Ожидание АВАК", false, false);
                    var t0 = DateTime.Now;
                    while ((DateTime.Now - t0).TotalMilliseconds < waitMs)
                    {
                        Thread.Sleep(100);
                        Progress.SetValue((decimal)(DateTime.Now - t0).TotalMilliseconds, waitMs);
                    }
                    if (pr) Progress.Close();
                }
            }
        }

        /// <summary>
        /// After the base handling, also writes a LIS copy of the interval, so "run1.dat" becomes
        /// KASKAD_LIS/run1.lis under RecordedDataPath, and lists it in info.OtherFormatFiles.
        /// AVAK11 calibration is passed in only when an AVAK11 instance is current.
        /// </summary>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            var ldf = Path.Combine(RegPaths.RecordedDataPath, "KASKAD_LIS");
            if (!Directory.Exists(ldf))
                Directory.CreateDirectory(ldf);
            var mf = Path.Combine(ldf, Path.GetFileNameWithoutExtension(fileName) + ".lis");
            KaskadLISWriter wr = new KaskadLISWriter();
            if (AVAK11.Current!=null)
            {
                wr.AVAK_CLB = AVAK11.Current.CLB;
            }
            wr.WriteLIS(mf, session, info, PriborConfig);
            info.OtherFormatFiles.Add(mf);
        }

        /// <summary>
        /// Maps a module planshet name to the first name returned by GetVariblePribors for the
        /// matching selected entry, compared case-sensitively. It falls back to m when there is no
        /// assembly, no matching entry or no names. Passing null for asm uses GetAsm on the current
        /// planshet.
        /// </summary>
        private string GetItemRealName(string m, Registration.Asm asm=null)
        {
            if (asm==null)
                asm=GetAsm(Planshet);
            var name = m;
            if (asm!=null)
            {
                var ii = asm.Selected.Where(s => (s as Registration.PltAsmEntry) != null).Select(s => (Registration.PltAsmEntry)s).ToArray()
                    .FirstOrDefault(s => s.Planshet.Name == m);
                if (ii != null && ii.Planshet != null)
                {
                    var pp = ii.Planshet.GetVariblePribors();
                    if (pp.Length > 0)
                        name = pp[0];
                }
            }
            return name;
        }

        /// <summary>
        /// Identifies the tools first, then stores each number in the planshet under the real name
        /// from GetItemRealName. Reading CLS constants comes last because it looks those numbers
        /// up.
        /// </summary>
        public override async System.Threading.Tasks.Task BeforeGetSerialNumbersAsync()
        {
            await ReadIDs();
            var asm = GetAsm(Planshet);
            foreach (var m in Numbers.Keys)
            {
                var name = GetItemRealName(m, asm);
                Planshet.PriborNumber.SetNumber(name, Numbers[m]);
            }
            ReadClsConsts();
        }

        /// <summary>
        /// For every module and every CLS reader, the mnemonic comes from the table filled during
        /// identification for the module's RequestCode, falling back to the reader's default. A
        /// null mnemonic skips the reader. Each failure is caught and collected, so one bad
        /// constant does not stop the rest, and all messages are shown together as one
        /// notification.
        /// </summary>
        private void ReadClsConsts()
        {
            var sb = new StringBuilder();
            var asm = GetAsm(Planshet);
            foreach (var prm in SelecteModules)
            {
                foreach (var cc in prm.ClsReaderItems)
                {
                    
                    try
                    {
                        string mnem=cc.DefaultMnem;
                        if (KaskadDllBase.Mnems.ContainsKey(prm.RequestCode))
                            mnem = KaskadDllBase.Mnems[prm.RequestCode];
                        if (mnem != null)
                        {
                            var name = GetItemRealName(prm.Name, asm);
                            cc.ReadConst(mnem, Planshet.PriborNumber.GetNumber(name),name);
                        }
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine(ex.Message);
                    }
                
                }
            }
            if (sb.Length > 0)
            {
                SentTextMessage("Чтение CLS", sb.ToString(), NotifyIconType.Info);
            }
        }
        private void RdToTExt(string path)
        {
            foreach (var file in Directory.GetFiles(path, "*.rd"))
            {
                var sb = new System.Text.StringBuilder();
                for (int i = 1; i <= 256; i++)
                {
                    sb.AppendFormat("{0, 6}", "[" + i.ToString() + "]");
                }
                sb.AppendLine();
                sb.AppendLine();
                using (var fsr = File.OpenRead(file))
                {
                    while (fsr.Position < fsr.Length)
                    {
                        var rd = RegData.Deserialize(fsr);
                        for (int i = 0; i < 256; i++)
                        {
                            if (i < rd.DataB.Length)
                                sb.AppendFormat("{0, 6}", rd.DataB[i]);
                        }
                        sb.AppendLine();
                    }
                }
                File.WriteAllText(file + ".txt", sb.ToString());
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Frozen during ReadIDs, so the channel values used for channel-based serial numbers
            // come from the frame seen before identification began.
            if (raw.HasNewData && !ReadingIds)
            {
                LastDataForID = data;
            }
            base.ChannelsCalculated(data, raw);
        }

        /// <summary>
        /// Used instead of hardware queries for file and training registrators. Modules with a
        /// serial-number channel are read from the last channel data, and Numbers.Add needs
        /// distinct module names because Numbers was cleared just before. Every module with an ID
        /// command, plus its additional ident items, becomes an editable row.
        /// </summary>
        private async System.Threading.Tasks.Task ShowMnemAndNumberSelector(RegistredData lastData)
        {
            var items = new List<KaskadIdSimulatorItem>();
            foreach (var m in SelecteModules.Where(m=>!String.IsNullOrWhiteSpace(m.SerialNumChannelName)))
            {
                 ReadNumberFromChannel(m, lastData);
            }
            foreach (var m in SelecteModules.Where(m=>m.IDCmd!=0))
            {
                
                var item = new KaskadIdSimulatorItem() { Name = m.Name, ToolAdr = m.RequestCode, Mnems = m.Mnems.ToList() };
                if (item.Mnems.Count > 0)
                    item.Mnem = item.Mnems[0];
                items.Add(item);
                foreach (var add in m.AdditionalIdentItems.Items)
                {
                    items.Add(new KaskadIdSimulatorItem() { Name = add.Name, ToolAdr = add.ToolAdr });
                }
            }
            foreach (var item in items)
            {
                // Earlier answers saved in each row's own XML file are loaded into the row, so the
                // dialog opens with the previous mnemonic and number.
                var loaded = ObjectExtensions.TryLoadFromXml<KaskadIdSimulatorItem>(item.FileName, false);
                if (loaded!=null)
                {
                    item.Mnem = loaded.Mnem;
                    item.Num = loaded.Num;
                }
            }
            if (items.Count > 0)
            {
                if ( await GlobalUI.UI.ShowKaskadMnemNumSelector(items))
                {
                    // After confirmation, a mnemonic is stored for every row with a tool address,
                    // a number is stored in Numbers by row name, and only rows with a number are
                    // saved for next time.
                    foreach (var item in items)
                    {
                        if(item.ToolAdr!=0 && !String.IsNullOrWhiteSpace(item.Mnem))
                            await KaskadDllBase.SetMnem(item.ToolAdr, item.Mnem);
                        if(!String.IsNullOrWhiteSpace(item.Name) && !String.IsNullOrWhiteSpace(item.Num))
                            Numbers[item.Name] = item.Num;
                        if(!String.IsNullOrWhiteSpace(item.Num))
                            item.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Clears Numbers before anything else, so serial numbers from an earlier run never
        /// survive. File and training registrators go through the selector dialog, and the finally
        /// block there still resets ReadingIds.
        /// </summary>
        public virtual async System.Threading.Tasks.Task ReadIDs()
        {
            ReadingIds = true;
            Numbers.Clear();
            if (Registrator.Current is FileRegistrator || Registrator.Current is VulcanTrainRegistrator)
            {
                try
                {
                    await ShowMnemAndNumberSelector(LastDataForID);
                }
                finally
                {
                    ReadingIds = false;
                }
                return;
            }
            // Creates a dated log folder under BackUpPath/KaskadIdLOG, and any .rd files in it are
            // converted to text after the reads.
            var logPath = Path.Combine(RegPaths.BackUpPath, "KaskadIdLOG");
            Directory.CreateDirectory(logPath);
            logPath = Path.Combine(logPath, StringExtentions.GetDateString(true));
            Directory.CreateDirectory(logPath);
            var pr = await Progress.ShowAsync("Чтение идентификаторов приборов", false, false);
            // AVAK and acoustic modules are switched into identification state first. The AVAK
            // command is reverted only after a successful run, while the acoustic one is reverted
            // in the finally block.
            if (HasAvak)
                Registrator.SendRegComand(new RegCommand("VulcanComandB 0xC6 2 0 202 1 203 0"), this);

            if (HasAcoustic)
                Registrator.SendRegComand(new RegCommand("write_adr 206 1"), this);

            try
            {
                var cnt = 0;
                // Only modules with an ID command or a serial-number channel are queried. The
                // report and the global mnemonic table are reset, so mnemonics from an earlier run
                // are not kept.
                var modules = SelecteModules.Where(m => m.IDCmd != 0 || !String.IsNullOrWhiteSpace(m.SerialNumChannelName)).ToList();
                ReadIDReport = new StringBuilder();
                var skip = new List<KaskadAsmUniversalItemParam>();
                KaskadDllBase.Mnems.Clear();
                IdCounterLog = new StringBuilder();
                foreach (var prm in modules)
                {
                    await ReadID(prm, LastDataForID);
                    await Brideno.Progress.SetValueAsync(cnt++, modules.Count);
                }
                foreach (var prm in SelecteModules)
                {
                    foreach (var prm2 in prm.AdditionalIdentItems.Items)
                    {
                        // The offset follows the same override order as ReadID, but it is taken
                        // from the owning module, so additional items of an AVAK module read at
                        // 32.
                        int offset = 0;
                        if (HasAvak || HasAcoustic) offset = 8249;
                        if (prm.IsAvak) offset = 32;
                        if (HasDigitalAcoustic && !HasAcoustic) offset = 32;
                        await ReadID(prm2, offset);
                    }
                }
                LogRdFile = null;
                this.RdToTExt(logPath);
                {
                    // Any queried module still missing from Numbers gets a failure line in the
                    // report.
                    foreach (var prm in modules)
                    {
                        if (!Numbers.ContainsKey(prm.Name))
                        {
                            ReadIDReport.AppendLine(prm.Name + ":  ошибка идентификации");
                        }
                    }

                }
                // Sends the module table again after the identification commands.
                this.SendAsmToVulcan();
                if (HasAvak)
                {
                    System.Threading.Thread.Sleep(1000);
                    Registrator.SendRegComand(new RegCommand("VulcanComandB 0xC6 2 0 202 0 203 0"), this);
                }
            }
            finally
            {
                KaskadIdImitatorTrain.ClearCmd();
                if (HasAcoustic)
                    Registrator.SendRegComand(new RegCommand("write_adr 206 0"), this);
                if (pr)
                    await Progress.CloseAsync();
                if (ReadIDReport.Length > 0)
                {
                    await GlobalUI.UI.ShowMessageBoxAsync(ReadIDReport.ToString(), "Результат идентификации");
                }
                ReadingIds = false;
            }
        }

        /// <summary>
        /// Variant for additional ident items. It sends the item's ID command and waits one second,
        /// then examines LastData on every 50 ms poll, up to 100 polls, without checking for a new
        /// frame counter, so LastData must already be set. A reply is accepted when the word
        /// WordCount after the offset is zero and the header word matches IDHeader directly or
        /// after LIS.Swap. With offset 8249 and WordCount 10, word 8259 must be zero.
        /// </summary>
        public async System.Threading.Tasks.Task ReadID(KaskadAdditionalIdent prm, int offset)
        {
            Registrator.SendRegComand(new RegCommand("cmd_prm " + prm.GetIdCmd() + " 0 0 0 0"), this);
            System.Threading.Thread.Sleep(1000);
            for (int i = 0; i < 100; i++)
            {
                if (Progress.Canceling) break;
                System.Threading.Thread.Sleep(50);
                GlobalUI.UI.DoEvents();
                if (!Numbers.ContainsKey(prm.Name))
                {
                    var ded = LastData.DataB[prm.WordCount + offset];
                    var ids = LastData.DataB[offset + prm.IDHeaderOffset];
                    if (ded == 0)
                    {
                        if (ids == prm.IDHeader || prm.IDHeader == LIS.Swap(ids))
                        {
                            string numStr = prm.ReadNum(LastData.DataB, offset);
                            numStr = ProcSerialNumber(numStr);
                            string mnem = null;
                            if (prm.DoReadMnem)
                                mnem = prm.ReadMnem(LastData.DataB, offset);
                            // A number of "0" is not stored, but the loop still ends on that
                            // frame. The number is kept only when SaveModuleNum is set, and the
                            // mnemonic is registered upper-cased under the item's ToolAdr.
                            if (numStr != "0")
                            {
                                if (prm.SaveModuleNum)
                                    Numbers.Add(prm.Name, numStr);
                                if (mnem != null)
                                {
                                    await KaskadDllBase.SetMnem(prm.ToolAdr, mnem.ToUpper());
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for derived plug-ins to reformat a serial number before it is stored; the base
        /// returns it unchanged.
        /// </summary>
        protected virtual string ProcSerialNumber(string numStr)
        {
            return numStr;
        }

        /// <summary>
        /// Appends the first 67 words as four-digit hex followed by a blank line; data must hold at
        /// least 67 words.
        /// </summary>
        private void AddIdCounterLog(ushort[] data)
        {
            for (int i = 0; i < 67; i++)
            {
                IdCounterLog.Append(string.Format("{0:X4} ", data[i]));
            }
            IdCounterLog.AppendLine();
            IdCounterLog.AppendLine();
        }

        /// <summary>
        /// Channel keys are looked up by the lower-cased channel name. The double is stored as its
        /// default ToString text, so 1234 gives "1234". Numbers.Add throws if the module already
        /// has a number.
        /// </summary>
        private void ReadNumberFromChannel(KaskadAsmUniversalItemParam prm, RegistredData lastData)
        {
            if (lastData.Chanels.ContainsKey(prm.SerialNumChannelName.ToLower()))
            {
                double sn = lastData.Chanels[prm.SerialNumChannelName.ToLower()];
                Numbers.Add(prm.Name, sn.ToString());
                var report = prm.Name + ": " + sn.ToString();
                ReadIDReport.AppendLine(report);
            }

        }

        /// <summary>
        /// Modules with a serial-number channel take their number from channel data and send no
        /// command.
        /// </summary>
        public async System.Threading.Tasks.Task ReadID(KaskadAsmUniversalItemParam prm,RegistredData lastData)
        {
            if (!String.IsNullOrWhiteSpace(prm.SerialNumChannelName))
            {
                ReadNumberFromChannel(prm, lastData);
                return;
            }
            // Later checks override earlier ones: 8249 when the assembly has AVAK or analog
            // acoustic, 32 for an AVAK module itself, and 32 when there is digital acoustic
            // without analog acoustic.
            int offset = 0;
            if (HasAvak || HasAcoustic) offset = 8249;
            if (prm.IsAvak) offset = 32;
            if (HasDigitalAcoustic && !HasAcoustic) offset = 32;

            if (LastData == null) return;

            // For example, GetIdCmd() of "A B" gives "cmd_prm A B 0 0 0 0". An AVAK module instead
            // gets the same VulcanComandB command that ReadIDs sends before reading.
            var cmd = "cmd_prm ";

            cmd += prm.GetIdCmd();
            int to_read = 1;
            int readed = 0;
            cmd += " 0 0 0 0";

            if (prm.IsAvak)
                cmd = "VulcanComandB 0xC6 2 0 202 1 203 0";
            Registrator.SendRegComand(new RegCommand(cmd), this);

            // The ID command, header and offset are also handed to KaskadIdImitatorTrain, and
            // ReadIDs clears them in its finally block.
            KaskadIdImitatorTrain.SetIdCmd((ushort)prm.IDCmd, (ushort)prm.IDHeader, offset);

            System.Threading.Thread.Sleep(100);
            ushort[] prevData = null;
            var prevCounter = 0;
            Progress.SetInfoText("Опрос '" + prm.Name + "'");
            for (int i = 0; i < 100; i++)
            {
                if (Progress.Canceling) break;
                System.Threading.Thread.Sleep(50);
                GlobalUI.UI.DoEvents();
                if (LastData.Counter != prevCounter || LastData.Counter == -1)
                {
                    prevCounter = LastData.Counter;

                    // A reply is trusted only once two consecutive new frames carry the same
                    // IdSizeBytes/2 words at the offset. The first frame is therefore never
                    // accepted, and frames no longer than offset+255 words are skipped.
                    var receivedNoClear = true;
                    // сканер работает с задержкой 1 цикл
                    if (prevData != null && prevData.Length == LastData.DataB.Length && prevData.Length > offset + 255)
                    {
                        for (int y = 0; y < (prm.IdSizeBytes / 2); y++)
                        {
                            if (prevData[(offset + y)] != LastData.DataB[(offset + y)])
                            {
                                receivedNoClear = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        receivedNoClear = false;
                    }
                    
                    // Copies the current frame before it is checked, so the next new frame is
                    // compared against this one.
                    prevData = new ushort[LastData.DataB.Length];
                    LastData.DataB.CopyTo(prevData, 0);

                    if (receivedNoClear)
                    {
                        if (HasDigitalAcoustic && !HasAcoustic) offset = 32;
                        
                        if (!Numbers.ContainsKey(prm.Name))
                        {
                            // The ID is complete when the word right after it is zero. For
                            // IdSizeBytes 20 at offset 8249 that is word 8259, and the header word
                            // must match IDHeader, its LIS.Swap form, or the RequestCode when
                            // CmdasIDHeader is set.
                            var ded = LastData.DataB[prm.IdSizeBytes / 2 + offset];
                            var ids = LastData.DataB[offset + prm.IDHeaderOffset];
                            if (ded == 0)
                            {
                                if (ids == prm.IDHeader || prm.IDHeader == LIS.Swap(ids) || (ids == prm.RequestCode && prm.CmdasIDHeader))
                                {
                                    string numStr = prm.ReadNum(LastData.DataB, offset);
                                    numStr = ProcSerialNumber(numStr);
                                    string mnem = null;
                                    if (prm.DoReadMnem)
                                        mnem=prm.ReadMnem(LastData.DataB, offset);
                                    // A number of "0" is ignored, so polling continues until a
                                    // real number arrives or the 100 polls run out. Otherwise the
                                    // number is stored and reported, and any mnemonic is
                                    // registered upper-cased under RequestCode.
                                    if (numStr != "0")
                                    {
                                        Numbers.Add(prm.Name, numStr);
                                        var repTxt = prm.Name + ": " + numStr;
                                        if (mnem != null)
                                        {
                                            repTxt = repTxt + " [" + mnem.ToUpper() + "]";
                                            await KaskadDllBase.SetMnem(prm.RequestCode, mnem.ToUpper());
                                        }
                                        ReadIDReport.AppendLine(repTxt);
                                        readed++;
                                    }

                                }
                            }

                        }
                        // Only one successful read is needed, so the loop ends at the first stored
                        // number.
                        if (readed == to_read) break;
                    }
                }
            }

        }
        public override void RegDataReceived(RegData raw)
        {
            // если прибор не исправный, сборка может присылать количество тактов в одном слове
            if (raw.DataB.Length > 8250 && raw.DataB[6] > 0)
            {
                // Applied only to assemblies with AVAK or analog acoustic, and only when the frame
                // is longer than 8250 words and word 6 is positive. Word 6 is then written
                // straight into the config's cycle.
                if (HasAvak || HasAcoustic)
                {
                    this.PriborConfig.DeviceCicle = raw.DataB[6];
                }
            }
            // Every frame is padded or cut to exactly 20000 words, so the fixed offsets used
            // elsewhere can index DataB without range checks. A 9000-word frame gets zeros in
            // words 9000 to 19999.
            ushort[] res = new ushort[20000];
            for (int i = 0; i < Math.Min(raw.DataB.Length, res.Length); i++)
            {
                res[i] = raw.DataB[i];
            }
            raw.DataB = res;
            // Frames without new data are still padded and logged, but they do not replace
            // LastData, so the polling loops see their counter change only on new data.
            if (raw.HasNewData)
                LastData = raw;
            if (this.LogRdFile != null)
            {
                AppentRD(this.LogRdFile, raw);
            }
        }

        /// <summary>
        /// File.OpenWrite does not truncate, so the position is moved to the end to append the
        /// frame after the earlier ones.
        /// </summary>
        private void AppentRD(string file, RegData rd)
        {
            FileStream fs = File.Exists(file) ? File.OpenWrite(file) : File.Create(file);
            fs.Position = fs.Length;
            rd.Serrialize(fs);
            fs.Close();
        }

        /// <summary>
        /// Shared by all instances and replaced wholesale by UpdateSelecteModules. SendAsmToVulcan
        /// reorders this same list in place to put the acoustic module first.
        /// </summary>
        static List<KaskadAsmUniversalItemParam> _SelecteModules=new List<KaskadAsmUniversalItemParam>();

        /// <summary>
        /// File name of the planshet seen at the last activation. Activate compares against it to
        /// decide whether to drop the cached assembly.
        /// </summary>
        static string SelectedPlanshet = null;
        /// <summary>
        /// Cache returned by GetAsm while it is not null. GetAsm and AfterSetAsmAsync fill it, and
        /// Activate clears it when the planshet file changes.
        /// </summary>
        static Registration.Asm CurrentAsm = null;

        public List<KaskadAsmUniversalItemParam> SelecteModules => _SelecteModules;

        /// <summary>
        /// Rebuilds the list from the cached or loaded assembly's Selected entries, loading each
        /// module's parameters from its own planshet file. Entries without such a file are dropped.
        /// Every module comes back enabled, and Name is forced to the entry's planshet name. An
        /// unchecked module from ModulesON_OFF_Click is therefore enabled again after any refresh.
        /// </summary>
        public void UpdateSelecteModules()
        {
            var res = new List<KaskadAsmUniversalItemParam>();
            var asm = GetAsm(Planshet);
            if (asm != null)
            {
                foreach (var cmpItem in asm.Selected.Where(a => a is Registration.PltAsmEntry).Cast<Registration.PltAsmEntry>())
                {
                    var prm = GetKaskadItemParams(cmpItem.Planshet?.Name);
                    if (prm != null)
                    {
                        prm.Enabled = true;
                        res.Add(prm);
                        if (cmpItem.Planshet != null)
                        {
                            prm.Name=cmpItem.Planshet.Name;
                        }
                    }
                }
            }
            _SelecteModules = res;

        }

        public override object GetSidePanelControl()
        {
            // Kept in a static field because the curve callbacks need the panel to push module
            // statuses.
            KaskadAsmUniversalControl = PluginUIService.Instance.CreateSidePanel<IKaskadAsmUniversalControl>(PrmPanelName);
            return KaskadAsmUniversalControl;
        }
        /// <summary>
        /// Default title for the side panel and the parameters menu; derived plug-ins override it.
        /// </summary>
        protected virtual string PrmPanelName => "КАСКАД";

        private static IKaskadAsmUniversalControl KaskadAsmUniversalControl;

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Only a change of planshet file drops the cached assembly and reloads the modules.
            // Reactivating the same planshet keeps both.
            if (SelectedPlanshet != plt.FileName)
            {
                CurrentAsm = null;
                UpdateSelecteModules();
            }
            SelectedPlanshet = plt.FileName;
            ActivePlugin = this;
            // ActivePlugin is updated on every activation, even for the same file, so the static
            // helpers follow the latest instance.
            KaskadAsmGlobal.Kaskad = new KaskadGlobalProvider();
        }

        /// <summary>
        /// Case-insensitive lookup by module name; returns null when no module matches.
        /// </summary>
        public KaskadAsmUniversalItemParam GetModule(string name)
        {
            return SelecteModules.FirstOrDefault(m => m.Name.ToLower() == name.ToLower());
        }
        public void ChangeModuleCmd(string name, int cmd, string additionalCmdPrm)
        {
            // The name is matched first against module names and then against the real names from
            // GetItemRealName, both case-insensitively. An unknown name changes nothing and sends
            // nothing.
            var m = SelecteModules.FirstOrDefault(mm => mm.Name.ToLower() == name.ToLower());
            if (m == null)
            {
                m = SelecteModules.FirstOrDefault(mm => GetItemRealName(mm.Name, null).ToLower() == name.ToLower());
            }
            if (m != null)
            {
                m.SetOpenCloseCode(cmd);
                m.SetAdditionalCmdPrm(additionalCmdPrm);
                SendAsmToVulcan();
            }
        }

        /// <summary>
        /// Path of the older combined parameter XML, kept in the planshet's folder.
        /// </summary>
        private string PrmFileName => Path.Combine(Path.GetDirectoryName(Planshet.FileName), PrmXmlFileName);

        protected virtual string PrmXmlFileName => "KaskadPrm.xml";
        /// <summary>
        /// Moves parameters from the older combined XML into the per-module planshet files, but
        /// only for available entries whose planshet file has no parameters yet. Missing XML
        /// entries get a default item named after the planshet. Because SaveKaskadItemParams writes
        /// only into an existing planshet file, entries without one stay unmigrated.
        /// </summary>
        public void LoadParamsFromOldXml()
        {
            KaskadAsmUniversalParams prms = null;
            if (System.IO.File.Exists(PrmFileName))
            {
                prms = global::Brideno.XmlSerrializedObject.FromFile<KaskadAsmUniversalParams>(PrmFileName);
            }
            var asm = GetAsm(Planshet);
            if (asm == null) return;
            foreach (var cmpItem in asm.Available.Where(a => a is Registration.PltAsmEntry).Select(a => a as Registration.PltAsmEntry))
            {
                // если нет файла параметров в каталоге модуля, то это старый проект, 
                // параметры надо взять из xml и записать в новые файлы
                var item = GetKaskadItemParams(cmpItem.Planshet?.Name);
                if (item == null)
                {
                    item = prms?.AsmItemParams.GetItem(cmpItem.Planshet?.Name) as KaskadAsmUniversalItemParam;
                    if (item == null)
                        item = new KaskadAsmUniversalItemParam() { Name = cmpItem.Planshet?.Name };
                    SaveKaskadItemParams(item);
                }
            }
        }

        /// <summary>
        /// Returns the cached assembly whenever one exists, even if plt differs from the planshet
        /// it came from. A null result is not cached, so the next call searches again.
        /// </summary>
        private Registration.Asm GetAsm(Registration.Planshet plt)
        {
            if (CurrentAsm != null)
                return CurrentAsm;
            if (plt.IsAssembly)
            {
                var asmFile = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asmbl");
                if (System.IO.File.Exists(asmFile))
                {
                    return CurrentAsm = XmlSerrializedObject.FromFile<Registration.Asm>(asmFile);
                }
            }
            else
            {
                // A single-module planshet at <dir>/Proj/Mod.planshet looks for the first .asmbl
                // in RegPaths.PlanshPath/Proj. The match uses the current Planshet's name, not
                // plt's, compared case-insensitively.
                var projDir = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                var asmFile =
                    Directory.GetFiles(Path.Combine(RegPaths.PlanshPath, projDir), "*.asmbl").FirstOrDefault();
                if (asmFile != null && System.IO.File.Exists(asmFile))
                {
                    var asm = XmlSerrializedObject.FromFile<Registration.Asm>(asmFile);
                    var selectedStr = asm.Available.Where(a => a is Registration.PltAsmEntry)
                        .Select(a => a as Registration.PltAsmEntry)
                        .FirstOrDefault(a => a.Planshet.Name.ToUpper() == Planshet.Name.ToUpper());
                    if (selectedStr != null)
                    {
                        // The matching entry gets a clone of the current planshet and becomes the
                        // only selected entry, so the module is handled as a one-module assembly.
                        selectedStr.Planshet = Planshet.GetClone();
                        asm.Selected.Clear();
                        asm.Selected.Add(selectedStr);
                        CurrentAsm = asm;
                        return asm;
                    }
                }
            }
            return null;

        }

        public override void RegistratorConnected()
        {
            // On connection the module list is reloaded and the table is sent before the config is
            // rebuilt. sendCicle is true, so the cycle is also written to the device.
            var pr = Progress.ShowActive("Настройка сборки");
            try
            {
                UpdateSelecteModules();
                SendAsmToVulcan(Planshet);
                SetChanels(Planshet, PriborConfig,true);
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }
        }

        /// <summary>
        /// Calls the synchronous base AfterSetAsm, then stores asm as CurrentAsm before SetChanels
        /// runs. That way GetAsm inside SetChanels returns this assembly, not one loaded from disk.
        /// </summary>
        public override async System.Threading.Tasks.Task AfterSetAsmAsync(Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            var pr = Progress.ShowActive("Настройка сборки");
            try
            {
                base.AfterSetAsm(plt, cfg, asm);
                if (Registrator.CurrentConnected)
                {
                    Registrator.Current.CloseDeviceControl();
                }
                CurrentAsm = asm;
                UpdateSelecteModules();
                SetChanels(plt, cfg, false);
                // Only a connected Vulcan registrator gets its driver reloaded, by the file name
                // without extension of the driver chosen in SetChanels. The table and cycle are
                // then sent again with 100 ms pauses. The cycle written is 0 with AVAK or analog
                // acoustic, and KaskadCycle otherwise.
                if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
                {
                    var vr = Registrator.Current as VulcanRegistrator;
                    SendUpdateSidePanel();
                    vr.CurrentConfig.V3Mode = cfg.V3Mode;
                    await vr.ReloadDriver(Path.GetFileNameWithoutExtension(cfg.V3DriverB));
                    System.Threading.Thread.Sleep(100);
                    SendAsmToVulcan(plt);
                    System.Threading.Thread.Sleep(100);
                    SendCycleToVulcan((HasAvak || HasAcoustic) ? 0 : KaskadCycle);
                }
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }

        }

        /// <summary>
        /// These overloads fill in the current planshet and zero for the one-time command, address
        /// and data. They all end in the virtual four-argument version.
        /// </summary>
        public void SendAsmToVulcan(Registration.Planshet plt)
        {
            SendAsmToVulcan(plt, 0);
        }

        public void SendAsmToVulcan()
        {
            SendAsmToVulcan(Planshet);
        }
        public void SendAsmToVulcan(ushort oneTimeCmd)
        {
            SendAsmToVulcan(Planshet, oneTimeCmd);
        }
        public void SendAsmToVulcan(Registration.Planshet plt, ushort oneTimeCmd)
        {
            SendAsmToVulcan(plt, oneTimeCmd, 0, 0);
        }

        /// <summary>
        /// Works through ActivePlugin, and does nothing before an activation. With no parameters it
        /// sends only the one-time command, and with exactly two it sends them as address and data.
        /// Any other number of parameters is ignored.
        /// </summary>
        public static void SendCmd(ushort cmd,params ushort[] prm)
        {
            if (ActivePlugin != null)
            {
                if (prm.Length == 0)
                {
                    ActivePlugin.SendAsmToVulcan(cmd);
                }
                else if (prm.Length == 2)
                {
                    ActivePlugin.SendAsmToVulcan(ActivePlugin.Planshet,cmd,prm[0],prm[1]);
                }
            }


        }


        /// <summary>
        /// Only the first acoustic module gets the gain code. The table is resent even when there
        /// is no acoustic module.
        /// </summary>
        public void SetAcGain(int code)
        {
            var ac = SelecteModules.FirstOrDefault(m => m.IsAcoustic);
            if (ac != null)
                ac.AcGainCode = code;
            this.SendAsmToVulcan();
        }

        /// <summary>
        /// Sends nothing when no assembly is found. The module list is the shared static list, so
        /// moving the acoustic module to the front changes SelecteModules for every later caller.
        /// </summary>
        public virtual void SendAsmToVulcan(Registration.Planshet plt, ushort oneTimeCmd, ushort prmAdr, ushort prmData)
        {
            var asm = GetAsm(plt);
            if (asm == null) return;
            var modules = SelecteModules;
            var acoust = modules.FirstOrDefault(p => p.IsAcoustic);
            if(acoust!=null)
            {
                modules.Remove(acoust);
                modules.Insert(0, acoust);
            }
            // All parameter strings come first and all additional parameters after them. The
            // result is trimmed and stored as LastTableCmd before the tail is added.
            var cmd = "cmd_prm  ";
            foreach (var prm in modules)
            {
                cmd += prm.GetPrmString();
            }
            foreach (var prm in modules)
            {
                cmd += prm.GetAdditionalCmdPrm();
            }
            cmd = cmd.Trim();
            LastTableCmd = cmd;
            // Nine values follow the table. With the table "cmd_prm X Y" and oneTimeCmd 5 the
            // command becomes "cmd_prm X Y 5 0 0 0 0 0 0 0 0". A 100 ms pause follows each send.
            cmd = cmd + " " + oneTimeCmd.ToString() + " " + prmAdr.ToString() + " " + prmData.ToString() + " 0 0 0 0 0 0";
            Registrator.SendRegComand(new RegCommand(cmd), this);
            System.Threading.Thread.Sleep(100);
        }
        public void ShowParams()
        {
        }

        /// <summary>
        /// Each of these is recomputed from SelecteModules on every call, so it follows the latest
        /// UpdateSelecteModules.
        /// </summary>
        public virtual bool HasAvak => SelecteModules.Count(m => m.IsAvak) > 0;
        public virtual bool HasAcoustic => SelecteModules.Count(m => m.IsAcoustic) > 0;
        public virtual bool HasDigitalAcoustic => SelecteModules.Count(m => m.IsDigitalAcoustic) > 0;
        /// <summary>
        /// Adds up TotalTime of all non-AVAK modules. With AVAK it adds 280 when any module name
        /// contains "2ВК", and 2220 otherwise. The result is at least KaskadCycle. For example,
        /// 60+70 without AVAK gives 200, and with AVAK and no "2ВК" gives 2350.
        /// </summary>
        public int CalcCycle()
        {
            int newCicle = 0;
            foreach (var m in SelecteModules.Where(mm => !mm.IsAvak))
            {
                newCicle += m.TotalTime;
            }
            bool has2vk = SelecteModules.Count(m => m.Name.Contains("2ВК"))>0;
            if (HasAvak)
            {
                newCicle += has2vk ? (14 + 266) : (222 + 1998);
            }
            if (newCicle < KaskadCycle)
                newCicle = KaskadCycle;
            return newCicle;
        }

        /// <summary>
        /// Rebuilds the config from the assembly found by GetAsm for the current Planshet, whatever
        /// plt is passed. Channel numbering starts at 32 with digital acoustic, and AVAK or analog
        /// acoustic overrides that with 8249 and, for AVAK, adds the AVAK11 library. Each module's
        /// channels, libraries, commands, cycle and word count are merged in Selected order, and
        /// the config is saved before plt is sent to the host.
        /// </summary>
        public void SetChanels(Registration.Planshet plt, PriborConfig cfg,bool sendCicle=true)
        {
            var sw = new StopWatchReporter();
            sw.Start("GetAsm(Planshet)");
            Registration.Asm asm = GetAsm(Planshet);
            if (asm == null) return;
            asm.UpDatePlanshets(false);
            int startChannel = 0;
            int totalCycle = 0;
            var chs = new ChanelInfoCollection();
            int wordCount = 0;
            var libs = new List<string>();
            libs.AddRange(BaseLib);
            string driverName = null;

            if (HasDigitalAcoustic) startChannel = 32;
            if (HasAvak || HasAcoustic)
            {
                startChannel = 8249;
                if (HasAvak) libs.Add("Brideno : Plugins.AVAK11 : shift = 20000; nolis = 1; asm = 1");
            }
            bool has2VkModules = false;
            var allCommands = new PriborCommandCollecton();
            string errCh = null;
            sw.Stop("foreach");
            // Decoders are rebuilt from scratch. AVAK and acoustic modules without a serial-number
            // channel get a TRFinder decoder on channel "10" under their real name.
            cfg.NumberDecoderCollection.Clear();
            foreach (var cmpItem in asm.Selected.Where(a => a is Registration.PltAsmEntry).Cast<Registration.PltAsmEntry>())
            {
                var item = cmpItem.Planshet.KaskadItemParam;
                if (item.IsAcoustic || item.IsAvak)
                {
                    if (String.IsNullOrWhiteSpace(item.SerialNumChannelName))
                    {
                        cfg.NumberDecoderCollection.Add(new DeviceNumberDecoder
                        {
                            ModuleName = GetItemRealName(item.Name,asm),
                            DecodeType = NumberDecodeType.TRFinder,
                            ChannelNumber = "10"
                        });
                    }
                }
                // The last module with an error channel, and the last with an acoustic driver,
                // wins.
                if (item != null && !string.IsNullOrEmpty(item.AcAcErrCh))
                {
                    errCh = item.AcAcErrCh;
                }
                if (item.VulcanCommands != null)
                {
                    allCommands.AddRange(item.VulcanCommands);
                }
                if (item.AcDriver != null && item.AcDriver.Trim().Length > 0)
                {
                    driverName = item.AcDriver;
                }
                if(item.IsAvak && cmpItem.Planshet.Name.Contains("2ВК"))
                {
                    has2VkModules = true;
                }
                var prmName = GetItemRealName(item.Name, asm);

                if (item.Libs != null)
                {
                    foreach (var l in item.Libs)
                    {
                        // A library "L : M : 0" at start 8249 for module Mod becomes "L : M : 0;
                        // start_ch=8249; name=Mod". A library text containing "noaddname" gets no
                        // name part.
                        var s = l + "; start_ch=" + startChannel.ToString();
                        if (!s.Contains("noaddname"))
                            s += "; name=" + prmName;
                        libs.Add(s);
                    }
                }
                totalCycle += item.TotalTime;
                
                wordCount += item.TotalWordCount;

                // Channels are cloned, so the module planshet itself keeps its local numbering. A
                // digital acoustic module without ShiftChForDigitalAcoustic is placed 32 channels
                // lower.
                var pchs = cmpItem.Planshet.Channels.CloneXml() as ChanelInfoCollection;
                var chStart = startChannel;
                if (item.IsDigitalAcoustic && !item.ShiftChForDigitalAcoustic)
                    chStart = startChannel - 32;
                if (!item.IsAvak && !item.IsAcoustic)
                {
                    foreach (var ch in pchs)
                    {
                        // The source is split into a two-character prefix and a number, and only
                        // numbers below 10000 are shifted. With chStart 8249, "AB5" becomes
                        // "AB8254". Sources that are too short, not numeric, or already 10000 or
                        // above are left unchanged.
                        if (ch.ChanelSource.Length > 2)
                        {
                            var sh = ch.ChanelSource.Substring(0, 2);
                            var numberText = ch.ChanelSource.Substring(2, ch.ChanelSource.Length - 2);
                            int inum = 0;
                            if (int.TryParse(numberText, out inum))
                            {
                                if (inum < 10000)
                                    ch.ChanelSource = sh + (inum + chStart).ToString();
                            }
                        }
                    }
                    foreach (var sp in cmpItem.Planshet.Spectrs)
                    {
                        // The target planshet's spectra and acoustic channels with the same names
                        // get the module's start plus chStart. Entries already at 10000 or above
                        // are left alone.
                        var spm = plt.Spectrs.FirstOrDefault(s => s.Name == sp.Name);
                        if (spm != null && spm.SpectrStart<10000)
                        {
                            spm.SpectrStart = sp.SpectrStart + chStart;
                        }
                    }
                    foreach (var sp in cmpItem.Planshet.Acoustics)
                    {
                        var spm = plt.Acoustics.FirstOrDefault(s => s.Name == sp.Name);
                        if (spm != null && spm.WaveStartChannel < 10000)
                        {
                            spm.WaveStartChannel = sp.WaveStartChannel+chStart;
                        }
                    }
                }
                chs.AddRange(pchs);
                
                // Only ordinary modules advance the start, so AVAK and acoustic modules take no
                // range in this layout. A 40-word module at start 0 puts the next module at 40.
                if (!item.IsAvak && !item.IsAcoustic)
                    startChannel += item.TotalWordCount;
            }
            // Here the cycle includes TotalTime of every module, AVAK ones too. The AVAK
            // supplement depends only on AVAK planshets whose names contain "2ВК".
            if (HasAvak)
            {
                totalCycle += has2VkModules ? (14 + 266) : (222 + 1998);
            }
            if (totalCycle < KaskadCycle)
                totalCycle = KaskadCycle;
            // The cycle sent to the device is 0 or KaskadCycle, not the computed totalCycle, which
            // goes only into cfg.DeviceCicle.
            if (sendCicle)
            {
                SendCycleToVulcan((HasAvak || HasAcoustic) ? 0 : KaskadCycle);
            }
            if (totalCycle == 0)
                totalCycle = 100;
            cfg.VulcanCommands = allCommands;
            cfg.DeviceCicle = totalCycle;
            cfg.Libs = libs.ToArray();
            cfg.Chanels.Clear();
            cfg.Chanels.AddRange(chs);
            cfg.ErrorsChannels = "";
            // Without a module error channel the defaults depend on AVAK first, then analog
            // acoustic, and otherwise the value stays empty.
            if (string.IsNullOrEmpty(errCh))
            {
                if (HasAvak)
                    cfg.ErrorsChannels = "АВАК-11=31;";
                else if (HasAcoustic)
                    cfg.ErrorsChannels = " АК=31;";
            }
            else
            {
                cfg.ErrorsChannels = errCh;
            }
            // The driver file takes the later rule that applies. For example, 300 words without
            // AVAK gives "kaskad_universal_1024.bit", AVAK gives "_avak.bit", and AVAK with a
            // "2ВК" module gives "_avak_2vk.bit". Any module's acoustic driver name overrides all
            // of these.
            cfg.V3Mode = (HasAvak || HasAcoustic || driverName!=null) ? VulkanMode.Acoustic : VulkanMode.Standard;
            var dlour = this.BaseDriver + "_256.bit";
            if (wordCount > 256)
                dlour = this.BaseDriver + "_1024.bit";
            if (HasAvak)
                dlour = this.BaseDriver + "_avak.bit";
            if (HasAvak && has2VkModules)
                dlour = this.BaseDriver + "_avak_2vk.bit";
            if (driverName != null)
                dlour = driverName;
            cfg.V3DriverB = dlour;
            sw.Stop("cfg.Save()");
            cfg.Save();
            sw.Stop("SendNewPlanshet");
            SendNewPlanshet(plt);
            sw.Stop();
        }

        /// <summary>
        /// Driver file prefix used in SetChanels; derived plug-ins override it.
        /// </summary>
        protected virtual string BaseDriver => "kaskad_universal";

        /// <summary>
        /// Libraries placed before all module libraries in cfg.Libs; derived plug-ins override
        /// them.
        /// </summary>
        protected virtual string[] BaseLib => new[] { "Brideno : Plugins.KaskadAsmUniversal : 0" };

        /// <summary>
        /// Writes the cycle value to address 200.
        /// </summary>
        private void SendCycleToVulcan(int cycle)
        {
            Registrator.SendRegComand(new RegCommand("write_adr 200 " + cycle.ToString()), this);
        }

        /// <summary>
        /// Keyed by full curve name, and keeps the last non-NaN value so a status stays visible in
        /// steps without data.
        /// </summary>
        private Dictionary<string, double> LastModuleStatuses = new Dictionary<string, double>();
        /// <summary>
        /// Reset at the start of each hardware ReadIDs run and shown when not empty. Successful
        /// reads and identification failures are appended to it.
        /// </summary>
        public StringBuilder ReadIDReport = new StringBuilder();
        /// <summary>
        /// Module name to serial-number text. Add throws on a duplicate name, which is why ReadIDs
        /// clears it first, and calibration reading and serial-number export read from it.
        /// </summary>
        private Dictionary<string, string> Numbers = new Dictionary<string, string>();
        /// <summary>
        /// Diagnostic text rebuilt at the start of each auto-detection and identification run.
        /// </summary>
        private StringBuilder IdCounterLog = new StringBuilder();
        /// <summary>
        /// Lower bound for CalcCycle and SetChanels, and the cycle written to the device when there
        /// is no AVAK or analog acoustic module.
        /// </summary>
        private int KaskadCycle = 200;
    }
}
