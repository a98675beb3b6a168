/*
 * Turns raw registrator words into assembled per-tool data and drives tool commands. ProcData
 * rebuilds a byte block, splits it into 255-byte frames, and ProcFrames reassembles HD frames
 * across blocks through LastHDFrame. Hard-flash frames register tools in the static Tools map and
 * load calibration. Tool-data frames are copied into ResultDataB at per-type offsets and
 * snapshotted on each device type 0 frame. ExtractRegData holds those snapshots one call and
 * spreads them over depth, while SendDramenoCommands waits for the acknowledgements ProcData
 * records.
 */
using Brideno;
using Brideno.Remote.Messages;
using Brideno.Remote;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace DramenoM
{
    public partial class DramenoMPlugin : BasePlugin
    {
        uint PrevInfoTimeMs = 0;
        /// <summary>
        /// Time of the last input that carried an info block; the gap to the next one divides frame
        /// counts into frames per second.
        /// </summary>
        DateTime PrevRdTime = DateTime.Now;

        /// <summary>
        /// Static statistics, reset in RegistratorConnected and shown by GetErrorsStat. LostFrames
        /// counts frames whose CantDecodeRS flag is set.
        /// </summary>
        static int ReceivedFrames = 0;
        static int RecoveredBytes = 0;
        static int LostFrames = 0;
        static int CrcErrorCnt = 0;

        StopWatchReporter StopWatchReporter = new StopWatchReporter();

        /// <summary>
        /// HD frame still incomplete when a block ended; ProcFrames completes it with continuation
        /// data from a later frame.
        /// </summary>
        DramenoHDFrame LastHDFrame = null;

        /// <summary>
        /// Sampled before sending. ReceivedCmdCount is the counter from the latest info block, so a
        /// change means the tool reported a new command.
        /// </summary>
        int PrevCmdCount = 0;
        static int ReceivedCmdCount = 0;

        /// <summary>
        /// Prevents re-entry, which the wait loop's UI message pumping would otherwise allow.
        /// </summary>
        bool PerformingDramenoCommands = false;

        
        /// <summary>
        /// Does nothing during file playback or while another call runs. Each command for a known
        /// tool is sent, then polled up to 100 times at 100 ms, about 10 s. It succeeds once the
        /// info counter has changed and the tool's last command code matches with state 0, both
        /// updated by ProcData. Commands for unknown addresses are skipped without error or
        /// progress, and failures are reported together after the loop.
        /// </summary>
        public void SendDramenoCommands(params DramenoCmd[] commands)
        {
            if (Registrator.Current is FileRegistrator) return;
            if (PerformingDramenoCommands) return;
            PerformingDramenoCommands = true;
            if (DramenoMControl != null) DramenoMControl.Enabled = false;
            string err = "";
            bool showed = Progress.Show("Установка параметров прибора", false);

            try
            {
                
                int index = 0;
                foreach (var cmd in commands)
                {
                    if(Tools.ContainsKey(cmd.Adress))
                    {
                        

                        HardFlash tool = Tools[cmd.Adress];

                        PrevCmdCount = ReceivedCmdCount;
                        Registrator.SendRegComand(new RegCommand(cmd.GetStringCmd()), this);
                        bool rec = false;
                        for (int i = 0; i < 100; i++)
                        {
                            // Returning here still runs the finally block, but no error message is
                            // shown.
                            if (Progress.Canceling)
                            {
                                return;
                            }
                            
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(100);

                            if (ReceivedCmdCount != PrevCmdCount && tool.LastComandCode == cmd.Code && tool.LastComandState == 0)
                            {
                                rec = true;
                                break;
                            }
                        }
                        if (!rec)
                        {
                            err += tool.Name + " 0x" + cmd.Code.ToString("X2") + "\r\n";
                        }
                        Progress.SetValue(++index, commands.Length);
                    }
                }
            }
            finally
            {
                if (showed) Progress.Close();
                PerformingDramenoCommands = false;
                if (DramenoMControl != null) DramenoMControl.Enabled = true;
            }
            if(err.Length > 0)
            {
                SentTextMessage(Planshet.Name, "Не удалось выполнить команды: \r\n" + err, System.Drawing.SystemIcons.Error);
            }

            // Resynchronises so the next call starts from the current counter.
            PrevCmdCount = ReceivedCmdCount;
        }

        /// <summary>
        /// Stores the mode first so ChannelsCalculated sees it at once, then reconfigures the
        /// display before sending, so the display follows the mode even without acknowledgement.
        /// Every command goes to address 1: the mode itself, then two acoustic or three noise
        /// parameters.
        /// </summary>
        public void SetShMode(DramenoShModeDesc mode)
        {
            CurrentMode = mode;
            int sh_adr = 1;

           

            List<DramenoCmd> cmds = new List<DramenoCmd>();
            cmds.Add(new DramenoCmd(0x25, 2, sh_adr, (int)mode.Mode));
            if(mode.Mode == DramenoShMode.Ac)
            {
                cmds.Add(new DramenoCmd(0x2B, 1, sh_adr, mode.AcDelta));
                cmds.Add(new DramenoCmd(0x23, 2, sh_adr, mode.AcTime));         
            }
            else
            {
                cmds.Add(new DramenoCmd(0x21, 2, sh_adr, mode.NoiseFreq));
                cmds.Add(new DramenoCmd(0x22, 2, sh_adr, mode.NoisePoints));        
                cmds.Add(new DramenoCmd(0x33, 2, sh_adr, mode.WinFunc));

            }




       

            ApplyMode(mode);
           

            SendDramenoCommands(cmds.ToArray());
        }

        /// <summary>
        /// Clears data, closes the acoustic window and lays out curve windows. acPoints = AcTime *
        /// 1000 / AcDelta, so 2 and 4 give 500. halfPoints is half of NoisePoints, or all of it in
        /// NoiseWave. frStep = NoiseFreq / NoisePoints in integer division, so 20000 / 1024 = 19.
        /// Each layout needs exactly two curves in its group and is skipped otherwise.
        /// </summary>
        public void ApplyMode(DramenoShModeDesc mode)
        {
            SendClearAllData();
            if (AcousticViewForm.ActiveWindow != null) AcousticViewForm.ActiveWindow.RealClose();
            int acPoints = mode.AcTime * 1000 / mode.AcDelta;

            int halfPoints = mode.NoisePoints / 2;
            if(mode.Mode == DramenoShMode.NoiseWave)
            {
                halfPoints = mode.NoisePoints;
            }


            int frStep = mode.NoiseFreq / mode.NoisePoints;
            List<Acoustic> all = new List<Acoustic>();
            List<Acoustic> onCurves = new List<Acoustic>();

            var ak = GetAK();
            var noise = GetNoise();
            var sp = GetSP();

            all.AddRange(ak);
            all.AddRange(noise);
            all.AddRange(sp);
            var spf = GetSPF();


            switch (mode.Mode)
            {
                case DramenoShMode.Ac:
                    {
                        onCurves.AddRange(ak);

                        if (ak.Length == 2)
                        {
                            ak[0].Delta = ak[1].Delta = (decimal)mode.AcDelta;
                            // The second wave starts right after the first; each is acPoints long.
                            ak[1].WaveStartChannel = ak[0].WaveStartChannel + acPoints;
                            ak[1].WaveLengthChannel = ak[0].WaveLengthChannel = acPoints;
                            ak[1].EndViewMks = ak[0].EndViewMks = mode.AcTime * 1000;
                            foreach (var s in spf) s.Visible = false;
                        }
                        break;
                    }
                case DramenoShMode.NoiseWave:
                    {
                        onCurves.AddRange(noise);

                        if (noise.Length == 2)
                        {
                            noise[1].WaveStartChannel = noise[0].WaveStartChannel + halfPoints;
                            noise[1].EndViewMks = noise[0].EndViewMks = halfPoints;
                            noise[1].WaveLengthChannel = noise[0].WaveLengthChannel = halfPoints;
                        }
                        foreach (var s in spf) s.Visible = false;
                        break;
                    }
                case DramenoShMode.NoiseSpec:
                    {
                        onCurves.AddRange(sp);

                        if (sp.Length == 2)
                        {
                            sp[0].Delta = sp[1].Delta = (decimal)frStep;
                            // With NoisePoints 1024, halfPoints is 512. Each SP curve spans 1024
                            // channels, the second starting 1024 after the first; each SPF
                            // spectrum is 512 long with the same 1024 offset.
                            sp[1].WaveStartChannel = sp[0].WaveStartChannel + halfPoints * 2;
                            sp[1].EndViewMks = sp[0].EndViewMks = frStep * halfPoints;
                            sp[1].WaveLengthChannel = sp[0].WaveLengthChannel = halfPoints * 2;
                        }

                        foreach (var s in spf) s.Visible = true;

                        if (spf.Length == 2)
                        {
                            spf[1].SpectrLength = spf[0].SpectrLength = halfPoints;
                            spf[1].SpectrStart = spf[0].SpectrStart + halfPoints * 2;
                            spf[1].Delta = spf[0].Delta = (decimal)frStep;

                        }
                        break;
                    }

            }

            // Unselected curves are hidden before selected ones are shown, so a road shared by
            // both ends up visible.
            foreach (var curve in all.Where(c => !onCurves.Contains(c)))
            {
                Planshet.GetRoad(curve.Road).Visible = false;
                curve.VisibleOnAcousticWindow = false;
            }
            foreach (var curve in onCurves)
            {
                Planshet.GetRoad(curve.Road).Visible = true;
                curve.VisibleOnAcousticWindow = true;
            }
            // The eight roads starting at the first W curve's road are visible only in Ac mode.
            if (ak.Length == 2)
            {
                bool vis = mode.Mode == DramenoShMode.Ac;
                for (int i = 0; i < 8; i++) Planshet.GetRoad(ak[0].Road + i).Visible = vis;
            }
            Planshet.Roads.OrderRoads();

            SendReRenderMainPanel();


        }

        /// <summary>
        /// Collects acoustic curves whose names start with the prefix, in planshet order.
        /// </summary>
        Acoustic[] GetAcoustics(string pref)
        {
            List<Acoustic> aks = new List<Acoustic>();
            foreach (var ak in Planshet.Acoustics) if (ak.Name.StartsWith(pref)) aks.Add(ak);
            return aks.ToArray();
        }

        Acoustic[] GetAK()
        {
            return GetAcoustics("W");
        }

        Acoustic[] GetNoise()
        {
            return GetAcoustics("N");
        }

        Acoustic[] GetSP()
        {
            return GetAcoustics("SP");
        }

        /// <summary>
        /// Spectra come from a separate collection, matched by the SPF prefix.
        /// </summary>
        Spectr[] GetSPF()
        {
            List<Spectr> sps = new List<Spectr>();
            foreach (var ak in Planshet.Spectrs) if (ak.Name.StartsWith("SPF")) sps.Add(ak);
            return sps.ToArray();
        }

        /// <summary>
        /// Recording gates noise-point collection in ChannelsCalculated.
        /// </summary>
        public override void StartRecord()
        {
            Recording = true;
        }
        public override void StopRecord()
        {
            Recording = false;
            SetStationStatus("");
            
        }
        public override void StartRegistring()
        {
            if(DramenoMControl != null) DramenoMControl.StartRegistring();
        }
        public override void StopRegistring()
        {
            if (DramenoMControl != null) DramenoMControl.StopRegistring();
        }

        /// <summary>
        /// Static, replaced by each GetSidePanelControl call and null before the first, hence the
        /// checks before every use.
        /// </summary>
        static DramenoMControl DramenoMControl = null;




        public override Control GetSidePanelControl()
        {
            DramenoMControl = new DramenoMControl();




            return DramenoMControl;
        }

        /// <summary>
        /// Keyed by module address and replaced whenever a hard-flash frame arrives for it; static
        /// and not cleared on reconnection.
        /// </summary>
        static Dictionary<int, HardFlash> Tools = new Dictionary<int, HardFlash>();

        public override bool BeforeConnectToRegistrator(Planshet plt, PriborConfig cfg)
        {

            return base.BeforeConnectToRegistrator(plt, cfg);
        }

        /// <summary>
        /// Matches assembly entries whose Adress equals the tool's device type, not its module
        /// address.
        /// </summary>
        public override void BeforeGetSerialNumbers()
        {
            var asm = GetAsm(Planshet);
            if (asm == null) return;
            foreach(var tool in Tools.Values)
            {
                var ent = asm.Available.Where(a => a is PltAsmEntry).Select(a => a as PltAsmEntry).Where(p => p.Adress == tool.DeviceType).FirstOrDefault();
                if (ent != null) Planshet.PriborNumber.SetNumber(ent.GetName(), tool.DeviceNumber);
            }
            
        }

        /// <summary>
        /// For an assembly planshet, loads AssemblyFile plus .asmbl from the planshet's folder.
        /// Otherwise it takes the first .asmbl file there and finds the entry with the same
        /// planshet name. It then swaps in a clone of the current planshet and makes that entry the
        /// only selection. Returns null when no file or entry is found.
        /// </summary>
        Asm GetAsm(Planshet plt)
        {
            if (plt.IsAssembly)
            {
                string str = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asmbl");
                if (File.Exists(str))
                {
                    Asm ret = Asm.FromFile<Asm>(str);
                    return ret;
                }
            }
            else
            {
                var path = Directory.GetFiles(Path.GetDirectoryName(plt.FileName), "*.asmbl").FirstOrDefault();
                if(path != null && File.Exists(path))
                {
                    Asm asm = Asm.FromFile<Asm>(path);
                    var ent = asm.Available.Where(a => a is PltAsmEntry).Select(a => a as PltAsmEntry).Where(a => a.Planshet.Name == Planshet.Name).FirstOrDefault();
                    if(ent != null)
                    {
                        ent.Planshet = Planshet.GetClone();
                        asm.Selected.Clear();
                        asm.Selected.Add(ent);
                        return asm;
                    }
                }
            }
            
            return null;
        }

        int prevDepth = 0;

        List<RegData> DataToSend = new List<RegData>();

        /// <summary>
        /// Output lags input by one call: snapshots from this input wait in DataToSend and are
        /// returned next time, with depths spread linearly from prevDepth. prevDepth 1000, depth
        /// 1030 and three snapshots give l = 10, hence depths 1000, 1010, 1020. With nothing held,
        /// the input is returned with HasNewData cleared, so depth still reaches the host.
        /// </summary>
        public override List<RegData> ExtractRegData(RegData rd)
        {
            int depth = rd.DepthCM;
            List<RegData> ret = new List<RegData>();
            if (DataToSend.Count > 0)
            {

                decimal l = (decimal)(depth - prevDepth) / DataToSend.Count;
                for (int i = 0; i < DataToSend.Count; i++) DataToSend[i].DepthCM = prevDepth + (int)(l * i);


                ret.AddRange(DataToSend);
                // Moves only when snapshots are emitted, so the next spread starts here.
                prevDepth = rd.DepthCM;
            }


            DataToSend.Clear();
            if (rd.HasNewData)
            {

                List<ushort[]> prdata = ProcData(rd);
                foreach (var d in prdata)
                {
                    RegData ard = rd.Clone();
                    ard.DataB = d;
                    
                    DataToSend.Add(ard);
                }
            }

            if (ret.Count == 0)
            {
                rd.HasNewData = false;
                ret.Add(rd);
            }
            return ret;
        }




        string GetErrorsStat()
        {
            return $"Принято кадров: {ReceivedFrames}\r\nВосстановлено байт: {RecoveredBytes}\r\nОшибок CRC: {CrcErrorCnt}";
        }

        /// <summary>
        /// Any exception is shown on the side panel, and snapshots built so far are still returned.
        /// A block without errors clears the panel error.
        /// </summary>
        List<ushort[]> ProcData(RegData rd)
        {
            ushort[] bts = rd.DataB;


            List<ushort[]> ret = new List<ushort[]>();
            try
            {


                // Byte count from word 28: 300 gives 600 - 4 = 596. Blocks of 32 bytes or fewer
                // are ignored.
                int datalength = bts[28] * 2;

                datalength -= 4;
                if (datalength > 32)
                {
                    byte[] block = convert_to_bytes_block(bts, datalength);
                    var frames = GetDrameno255Frames(block);
                    if(frames.Length > 0)
                    {
                        ReceivedFrames += frames.Length;
                        RecoveredBytes += frames.Sum(f => f.RecoverBytesCount);
                        LostFrames += frames.Count(f => f.CantDecodeRS);
                    }

                    // Stays 0 when the block has no info; frames per second are then not
                    // recomputed, but the previous value is still reported.
                    double time = 0;
                    
                    if(frames.Length > 0 && frames[0].Info != null && DramenoMControl != null)
                    {
                        time = (rd.Time - PrevRdTime).TotalSeconds;
                        DramenoMControl.SetInfo(frames[0].Info, GetErrorsStat(), CrcErrorCnt);
                        PrevInfoTimeMs = frames[0].Info.Time;
                        ReceivedCmdCount = frames[0].Info.CmdCount;
                        PrevRdTime = rd.Time;
                    }


                    var hdFrames = ProcFrames(frames);

                    // Per-block counts restart here and are incremented per tool-data frame below.
                    foreach (var t in Tools.Values) t.FrameCountPerBlock = 0;

                    CrcErrorCnt += hdFrames.Count(f => f.CrcOK == false);
                    foreach (var hdframe in hdFrames.Where(f => f.CrcOK))
                    {

                        // Puts the panel in loading mode and rearms the mode prompt; the next
                        // tool-data frame clears loading mode.
                        if((hdframe.IsHardFlash || hdframe.IsFakeFrame) && DramenoMControl != null)
                        {
                            DramenoMControl.SetLoadingMode(true);
                            FirstShmFrame = true;
                        }
                        if (hdframe.IsHardFlash)
                        {
                            HardFlash hour = new HardFlash(hdframe.Data)
                            {
                                
                                Adress = hdframe.Header.module_address
                            };

                            // Attaches this device type's commands and stores its calibration
                            // before the tool replaces any earlier entry at the same address.
                            hour.Commands = Commands.Where(cmd => cmd.ToolType == hour.DeviceType).ToArray();
                            SetConst(hour);



                            if (Tools.ContainsKey(hdframe.Header.module_address)) Tools[hdframe.Header.module_address] = hour;
                            else
                            {
                                Tools.Add(hdframe.Header.module_address, hour);

                            }

                            if(DramenoMControl != null)
                            {
                                DramenoMControl.SetTools(Tools.Values.ToArray());
                                
                            }
                        }
                        if (hdframe.IsToolData && Tools.ContainsKey(hdframe.Header.module_address))
                        {
                            if (DramenoMControl != null) DramenoMControl.SetLoadingMode(false);
                            HardFlash tool = Tools[hdframe.Header.module_address];

                            // SendDramenoCommands waits on this code and state.
                            tool.LastComandCode = hdframe.Header.last_command_code;
                            tool.LastComandState = hdframe.Header.last_command_state;
                            tool.FrameCountPerBlock++;
                            tool.FrameCounter++;

                         

                            if (ToolDataAdr.ContainsKey(tool.DeviceType))
                            {

                                

                                ushort[] words = hdframe.GetWords();
                                int adr = ToolDataAdr[tool.DeviceType];




                                // Part 0 allocates total_data_size / 2 + 1 words and starts
                                // collection. Each part appends all its words but the last, and
                                // the final part copies the whole buffer into ResultDataB. Parts
                                // before part 0 advance the index without being stored, and words
                                // past the buffer are dropped.
                                if(hdframe.Header.IsPartial)
                                {


                                    if (hdframe.Header.current_part_no == 0)
                                    {
                                        tool.PartialBuffer = new UInt16[hdframe.Header.total_data_size / 2 + 1];
                                        tool.PartialBufferIndex = 0;
                                        tool.PartialBufferStarted = true;

                                        FirstPartialFrame(tool.DeviceType);



                                    }



                                    for (int i = 0; i < words.Length - 1; i++)
                                    {
                                        int index = i + tool.PartialBufferIndex;
                                        if (tool.PartialBufferStarted && index < tool.PartialBuffer.Length) tool.PartialBuffer[index] = words[i];
                                    }
                                    
                                    tool.PartialBufferIndex += (words.Length - 1);
                                    if (tool.PartialBufferStarted && hdframe.Header.current_part_no == hdframe.Header.total_parts - 1)
                                    {
                                        
                                        
                                        for (int i = 0; i < tool.PartialBuffer.Length; i++) ResultDataB[i + adr] = tool.PartialBuffer[i];
                                        tool.PartialBufferIndex = 0;
                                        tool.PartialBufferStarted = false;

                                    }
                                }
                                else
                                {
                                    // Unsplit data is copied straight to the tool's offset, all
                                    // words but the last.
                                    for (int i = 0; i < words.Length - 1; i++) ResultDataB[i + adr] = words[i];
                                }
                                


                            }

                            // Each device type 0 frame overlays the raw input on the image start
                            // and emits a copy, so two such frames in a block give two snapshots.
                            if (tool.DeviceType == 0)
                            {
                                for (int i = 0; i < bts.Length; i++) if (i < ResultDataB.Length) ResultDataB[i] = bts[i];

                                UInt16[] arr = new UInt16[40000];
                                ResultDataB.CopyTo(arr, 0);

                                ret.Add(arr);
                            }


                        }

                    }



                    

                    foreach (var s in Tools.Values)
                    {
                        // Frames this block divided by seconds since the previous info: 5 frames
                        // over 0.5 s gives 10.
                        if (time != 0) s.FramesPerSecond = s.FrameCountPerBlock / time;
                        if(DramenoMControl != null)  DramenoMControl.SetFps(s.Adress, s.FramesPerSecond);
                    }

                }

                if (DramenoMControl != null) DramenoMControl.SetError(null);
            }
            catch (Exception ex)
            {
                if (DramenoMControl != null) DramenoMControl.SetError(ex.Message);
                
            }
            return ret;
        }



        /// <summary>
        /// Counts a trailing remainder as a frame only if it exceeds 32 bytes. 596 bytes give two
        /// full frames plus 86, so three frames, the last only 86 bytes long. Only the first is
        /// flagged true.
        /// </summary>
        Drameno255Frame[] GetDrameno255Frames(byte[] block)
        {
            int cnt = block.Length / 255;
            if (block.Length % 255 > 32) cnt++;




            List<Drameno255Frame> ret = new List<Drameno255Frame>();

            MemoryStream ms = new MemoryStream(block);
            BinaryReader br = new BinaryReader(ms);
            for (int i = 0; i < cnt; i++)
            {
                byte[] data = br.ReadBytes(255);


                ret.Add(new Drameno255Frame(data, i == 0));


            }
            return ret.ToArray();
        }



        /// <summary>
        /// Takes nbytes / 2 words from input word 34 onward, writing each as low byte then high
        /// byte; positions past the input end stay zero.
        /// </summary>
        byte[] convert_to_bytes_block(UInt16[] data, int nbytes)
        {
            byte[] ret = new byte[nbytes];
            int nsamples = (nbytes / 2);
            for (int i = 0; i < nbytes / 2; i++)
            {
                int d1 = 34 + i;
                int d2 = 34 + i;
                if(d1 < data.Length)
                    ret[i << 1] = (byte)((data[d1]) & 0xFF);
                if(d2 < data.Length)
                    ret[(i << 1) + 1] = (byte)((data[d2] >> 8) & 0xFF);
            }
            return ret;
        }



        /// <summary>
        /// Continuation data at a frame's start goes to the pending LastHDFrame, which is emitted
        /// once complete. Header data is then parsed into successive HD frames, AddData returning
        /// the next index, until fewer than two bytes remain. An incomplete last frame stays
        /// pending for the next frame or block.
        /// </summary>
        DramenoHDFrame[] ProcFrames(Drameno255Frame[] frames)
        {
            List<DramenoHDFrame> hdframes = new List<DramenoHDFrame>();

            if (frames.Length > 0)
            {
                for (int i = 0; i < frames.Length; i++)
                {
                    var frame = frames[i];



                    if (frame.PrevDataSize > 0)
                    {
                        if (LastHDFrame != null && !LastHDFrame.Complited)
                        {
                            LastHDFrame.AddData(frame.GetPrevData());
                        }
                    }
                    if (LastHDFrame != null && LastHDFrame.Complited)
                    {
                        hdframes.Add(LastHDFrame);
                        LastHDFrame = null;
                    }

                    if (frame.HasHeader)
                    {
                        //Добавляем новый HDFrame
                        byte[] bts = frame.GetDataFromHeader();
                        int index = 0;
                        while(index < bts.Length - 1)
                        {
                            LastHDFrame = new DramenoHDFrame();
                            
                            index = LastHDFrame.AddData(bts, index);
                            
                            if (LastHDFrame.Complited)
                            {
                                hdframes.Add(LastHDFrame);
                                LastHDFrame = null;
                            }
                        }
                        
                    }


                }
            }
            return hdframes.ToArray();

        }






    }
}
