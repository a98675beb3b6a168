/*
 * Turns raw registration frames from a chain of instrument modules into per-module data records
 * and side-panel status. RegDataReceived stamps each new frame with a rolling counter and pushes
 * module commands to the side panel. ExtractRegData sends the frame through ProcData, which runs
 * Decompress, RemoveRS and getValidadposes, then routes valid packets to modules by address and
 * flash packets to modules by name. Records from one frame are returned on the next call, once the
 * next depth is known. The module list, side panel, frame counter and _needRS are static, so every
 * plugin instance shares them.
 */
using Brideno;
using Brideno.Plugins.Drameno76;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    
    public class Drameno76Asm : BasePlugin
    {
        /// <summary>
        /// Set by Activate to the instance activated most recently.
        /// </summary>
        public static Drameno76Asm Active { get; set; }

        /// <summary>
        /// Shared across instances and rebuilt on every connect; ProcData, ChannelsCalculated and
        /// RegDataReceived act only on entries whose HasFlash is set.
        /// </summary>
        private static List<Drameno76Module> modules;
        private static Drameno_M76_Side_Control MySidePanel;
        /// <summary>
        /// A byte counter written into word 31 of each new frame; after 255 it wraps to 0.
        /// </summary>
        private static byte _globcounter;
        /// <summary>
        /// Count of leading bytes RemoveRS drops from each packet; Decompress resets it from the
        /// header of every frame.
        /// </summary>
        static int _needRS;

        /// <summary>
        /// Counts main-header and packet CRC failures for display; RegistratorConnected resets it
        /// to zero.
        /// </summary>
        private int _badRsSegmentScount;
        private int _lastDepth;
        /// <summary>
        /// Records built from the previous frame, held until the next frame supplies the depth used
        /// to spread them.
        /// </summary>
        private List<RegData> _saved_IK_Data = new List<RegData>();
        /// <summary>
        /// Reused scratch buffer; ProcData copies incoming words into it, so a frame longer than
        /// 50000 words cannot be copied.
        /// </summary>
        private ushort[] Temp_dataB = new ushort[50000];
        protected RegistredData LastegistredData;
        private bool wasDataReceived = true;
        /// <summary>
        /// Decoded segments keyed by segment index; Decompress clears it once the last segment of a
        /// set arrives.
        /// </summary>
        private Dictionary<int, byte[]> _allSegments = new Dictionary<int, byte[]>();
        private int recoverBytesCount;
        /// <summary>
        /// Cleared by Activate unless the "Режим" argument is one of the two listed values; while
        /// set, Decompress decodes each chunk.
        /// </summary>
        private bool _useSaven = true;
        /// <summary>
        /// Chunk size for splitting and stripping; Activate can override it with the
        /// ArgKatalogDrameno argument.
        /// </summary>
        int lenPacketRS = 255;
        private byte RawDramenoCounter;

        public int RecoverBytesCount
        {
            get => recoverBytesCount;
            private set => recoverBytesCount = value;
        }

        public void PreparePlanshetForAc(int delta, int len)
        {
            // The layout assumes exactly two acoustic windows; any other count leaves everything
            // unchanged.
            if (Planshet.Acoustics.Count != 2) return;
            SendClearAllData();
            if (GlobalUI.ActiveAcousticWindow != null)
                GlobalUI.ActiveAcousticWindow.RealClose();
            Acoustic first = Planshet.Acoustics[0];
            Acoustic second = Planshet.Acoustics[1];
            int startChannel = first.WaveStartChannel;
            second.WaveLengthChannel = len;
            first.WaveLengthChannel = len;
            second.Delta = delta;
            first.Delta = delta;
            // The second window starts right after the first, e.g. start 100 and len 500 put the
            // second window at 600.
            second.WaveStartChannel = startChannel + len;
            first.EndViewMks = first.WaveLengthMks;
            second.EndViewMks = second.WaveLengthMks;
            SendReRenderMainPanel();
        }

        /// <summary>
        /// Задать значение команды работы модуля в момент регистрации
        /// </summary>
        protected virtual void SetCommandscValues()
        {
            SetCommandValue("Агис_АК", "Режим", "Режим");
        }

        protected void SetCommandValue(string devName, string cmdName, string chName)
        {
            // Each missing piece (panel, last data, module or channel) makes the method return
            // quietly without sending any command.
            if (MySidePanel == null) return;
            if (LastegistredData == null) return;
            if (!modules.Any(i => i.DevName == devName)) return;
            var module = modules.FirstOrDefault(i => i.DevName == devName);
            if (!LastegistredData.Chanels.ContainsKey(chName)) return;
            if (module == null) return;
            // The channel value is cast to int, so any fractional part is dropped before it
            // reaches the panel.
            MySidePanel.SetCommandValue(module.CurrentAdress, cmdName, (int)LastegistredData.Chanels[chName]);
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            // Current channel values are sent to the panel before it is switched into registering
            // mode.
            SetCommandscValues();
            if (MySidePanel != null)
                MySidePanel.SetRegistring(true);
            
        }

        public override void StopRegistring()
        {
            base.StopRegistring();
            if (MySidePanel != null)
                MySidePanel.SetRegistring(false);
        }

        private static void BuildDevicesByRealPort()
        {
            modules.Clear();
            // Only the first module starts at address 0; the others start at -1, so ProcData can
            // match packets only for addresses set elsewhere.
            modules.Add(new DramenoM_TLM { DevName = "Module1", Reg3Name = "Module1Reg3", CurrentAdress = 0, KbPlace = 20000 });
            modules.Add(new Drameno76Module { DevName = "Module2", Reg3Name = "Module2Reg3", CurrentAdress = -1, KbPlace = 20100 });
            modules.Add(new Drameno76Module { DevName = "Module3", Reg3Name = "Module3Reg3", CurrentAdress = -1, KbPlace = 20200 });
            modules.Add(new Drameno76Module { DevName = "Module4", Reg3Name = "Module4Reg3", CurrentAdress = -1, KbPlace = 20300 });
            modules.Add(new DramenoM_CM110 { DevName = "Module5", Reg3Name = "Module5Reg3", CurrentAdress = -1, KbPlace = 21000 });
            modules.Add(new DramenoM_CM64 { DevName = "Module6", Reg3Name = "Module6Reg3", CurrentAdress = -1, KbPlace = 21000 });
            modules.Add(new DramenoM_CM110 { DevName = "Module7", Reg3Name = "Module7Reg3", CurrentAdress = -1, KbPlace = 21000 });
            modules.Add(new DramenoM_AKC { DevName = "Module8", Reg3Name = "Module8Reg3", CurrentAdress = -1, KbPlace = 30000 });
            modules.Add(new Agis_AK { DevName = "Агис_АК", Reg3Name = "Module9Reg3", CurrentAdress = -1, KbPlace = 30000 });
        }

        /// <summary>
        /// Sets _needRS to the 32-byte default before any frame has been decoded and builds the
        /// initial module list.
        /// </summary>
        static Drameno76Asm()
        {
            modules = new List<Drameno76Module>();
            _globcounter = 0;
            _needRS = 32;
            BuildDevicesByRealPort();
        }

        public override object GetSidePanelControl()
        {
            // A new panel is created on every call and replaces the static reference, so status
            // updates go to the newest panel only.
            MySidePanel = new Drameno_M76_Side_Control();
            MySidePanel.Tag = Planshet.Name;
            return MySidePanel;
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // Rebuilding replaces the module objects, which drops any flash or packet state they
            // held from an earlier connection.
            BuildDevicesByRealPort();
            // Re-arms the one-time command push in ChannelsCalculated for the first new data after
            // this connect.
            wasDataReceived = true;
            _badRsSegmentScount = 0;
            RecoverBytesCount = 0;
        }

        public override void BeforeGetSerialNumbers()
        {
            base.BeforeGetSerialNumbers();
            // Serial numbers are registered under each module's Reg3Name, and only for modules
            // whose HasFlash is set.
            foreach (var m in modules.Where(i => i.HasFlash))
            {
                Planshet.PriborNumber.SetNumber(m.Reg3Name, m.SN);
             }
            
        }
        

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("Режим"))
                _useSaven = (ArgParams["Режим"].Trim() == "стр180") || (ArgParams["Режим"].Trim() == "стр90");
            if (ArgParams.ContainsKey("ArgKatalogDrameno"))
            {
                int parsedLength;
                // A value that doesn't parse leaves lenPacketRS at its current value, 255 by
                // default.
                if (int.TryParse(ArgParams["ArgKatalogDrameno"].Trim(), out parsedLength))
                    lenPacketRS = parsedLength;
            }
            Active = this;
        }

        #region  зачем нужно не ясно
        public byte[] RemoveRS(byte[] segmentData)
        {
            var reader = new BinaryReader(new MemoryStream(segmentData));
            var memStream = new MemoryStream();
            var writer = new BinaryWriter(memStream);
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                // For each chunk, the first _needRS bytes are discarded and the rest kept; with
                // 255 and 32, 223 of each 255 bytes remain, and a short last chunk keeps whatever
                // is left.
                reader.ReadBytes(_needRS);
                writer.Write(reader.ReadBytes(lenPacketRS - _needRS));
            }
            return memStream.ToArray();
        }

        public override List<RegData> ExtractRegData(RegData rd)
        {
            // Records saved from the previous frame get depths spread evenly from the last depth
            // up to this one.
            int _dept = rd.DepthCM;
            List<RegData> lrd = new List<RegData>();
            if (_saved_IK_Data.Count > 0)
            {
                // Example: last depth 1000, current 1300 and three saved records give a step of
                // 100 and depths 1000, 1100 and 1200.
                decimal itemDeltaDeep = (decimal)(_dept - _lastDepth) / (decimal)_saved_IK_Data.Count;
                for (int i = 0; i < _saved_IK_Data.Count; i++)
                {
                    _saved_IK_Data[i].DepthCM = _lastDepth + (int)(itemDeltaDeep * i);
                }
                lrd.AddRange(_saved_IK_Data);
            }
            _lastDepth = rd.DepthCM;
          

            // The current frame's own records are built now but returned only on the next call,
            // one frame behind.
            _saved_IK_Data.Clear();
            if (rd.HasNewData)
            {
                var newData = ProcData(rd);
                foreach (var newDatum in newData)
                {
                    var newRawData = rd.Clone();
                    newRawData.DataB = newDatum;
                    _saved_IK_Data.Add(newRawData);
                }
                
            }

            // When nothing was pending, the frame itself is returned with HasNewData cleared, so
            // the caller always gets at least one record.
            if (lrd.Count == 0)
            {
                rd.HasNewData = false;
                lrd.Add(rd);
            }
            return lrd;
        }

        public List<ushort[]> ProcData(RegData raw)
        {
            List<ushort[]> ret = new List<ushort[]>();

            //распаковка сегментов в байтовый массив
            if (raw.HasNewData)
            {
                // Decompress returns null until the last segment of a set arrives, so most frames
                // produce no records here.
                var data = Decompress(raw.DataB);
                if (data != null)
                {
                    data = RemoveRS(data);

                    var list = getValidadposes(data);

                    if (list != null)
                    {
                        // Only VALID packets go to modules; a packet reaches a module whose
                        // CurrentAdress equals its header address, and each completed module
                        // record is copied out of the shared buffer.
                        foreach (var mod in list.Where(i => i.Header.Stat == MP_Header_STAT.VALID))
                        {
                            foreach (var module in modules.Where(i => i.HasFlash))
                            {
                                if (mod.Header.Address == module.CurrentAdress)
                                 {
                                     if (module.AddModPacket(mod))
                                     {
                                         module.SetDataB(Temp_dataB);
                                         var dataCopy = new ushort[Temp_dataB.Length];
                                         Temp_dataB.CopyTo(dataCopy, 0);
                                         ret.Add(dataCopy);
                                     }
                                }
                            }
                        }

                        var hardFlashData = new List<HardFlash>();
                        // FLASH packets carry module descriptions; a packet that fails to parse is
                        // skipped, and a parsed one is applied to the module whose DevName
                        // matches.
                        var PLDpackets = list.Where(i => i.Header.Stat == MP_Header_STAT.FLASH);
                        foreach (var pack in PLDpackets)
                        {
                            try
                            {
                                var hp = new HardFlash(pack.Data);
                                hp.Adress = pack.Header.Address;
                                hardFlashData.Add(hp);
                            }
                            catch
                            { }
                        }
                        if (hardFlashData.Count > 0)
                        {
                            foreach (var flash in hardFlashData)
                            {
                                foreach (var module in modules)
                                {
                                    if (module.DevName == flash.DevNameStr)
                                        module.SetFlash(flash);
                                }
                            }
                        }
                    }
                }
            }
            //записываем сырые данные
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                Temp_dataB[i] = raw.DataB[i];
            }
            //получаем информацию из записи
            foreach (var module in modules)
            {
                module.SetDataB(Temp_dataB);
            }
            // Word 0 is overwritten with the counter from the last decoded main header, and raw
            // now refers to the shared buffer that the next call rewrites.
            Temp_dataB[0] = RawDramenoCounter;
            raw.DataB = Temp_dataB;
            return ret;
        }

        #endregion
        public override void RegDataReceived(RegData raw)
        {
            if (raw.HasNewData)
                raw.DataB[31] = _globcounter++;
            

            if (MySidePanel != null)
            {
                List<Drameno76Command> commands = new List<Drameno76Command>();
                StringBuilder addressesAdded = new StringBuilder();
                foreach (var module in modules.Where(i => i.HasFlash))
                {
                    commands.AddRange(module.GetCommands());
                    addressesAdded.AppendLine(module.DevName + "=" + module.SN);
                }
                // The panel receives the CRC-failure count, the recovered-byte count, a
                // "name=serial" line per module and the combined commands.
                MySidePanel.SetData(_badRsSegmentScount, RecoverBytesCount, addressesAdded.ToString(), commands);

            }

        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            // Only frames with new data update the values SetCommandValue uses later.
            if (raw.HasNewData)
                LastegistredData = data;
            foreach (var module in modules.Where(i => i.HasFlash))
            {
                module.SetChannels(data.Chanels);
            }
            if (!raw.HasNewData) return;
            // Commands are pushed once per connection, on the first new-data frame after
            // RegistratorConnected.
            if (!wasDataReceived) return;
            wasDataReceived = false;
            SetCommandscValues();
        }

        List<ModPacket> getValidadposes(byte[] data)
        {
            try
            {
                var stream = new MemoryStream(data);
                var reader = new BinaryReader(stream);
                var ret = new List<ModPacket>();
                // Packets are read only while more than 19 bytes remain, so a shorter tail is
                // ignored.
                int lenRead = 19;
                while (stream.Position + lenRead < stream.Length)
                {
                    var packet = new ModPacket(reader);
                    // A packet with a bad CRC is counted but still returned; ProcData filters by
                    // header status.
                    if (!packet.CRC_OK)
                    {
                        _badRsSegmentScount++;
                    }
                    ret.Add(packet);
                }
                return ret;                
            }
            catch
            {
            }
            return null;
        }

        List<int> indexOfSubarray(byte[] buf,byte[] trg)
        {
            List<int> ret = new List<int>();
            // Each start position is tested by comparing every byte of trg, with no early exit,
            // and every matching offset is collected.
            for (int i = 0; i < buf.Length - 4; i++)
            {
                bool found = true;
                for (int j = 0; j < trg.Length; j++)
                {
                    if (buf[i + j] != trg[j])
                    {
                        found = false;
                    }
                }
                if (found)
                {
                    ret.Add(i);
                }
            }
            return ret;
        }

        private bool compareArrayCheck(byte[] array1, byte[] array2)
        {
            bool ret = false;
            if (array1 == null) return ret;
            if (array2 == null) return ret;
            // Returns true only when the arrays have equal length and differ somewhere; each
            // differing byte adds one to RecoverBytesCount.
            if (array1.Length != array2.Length) return ret;
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    RecoverBytesCount++;
                    ret = true;
                }
            }
            return ret;
        }

        byte[] Decompress(ushort[] DataB)
        {
            try
            {
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                var writer = new BinaryWriter(memStream);
                BinaryReader reader = new BinaryReader(memStream);

                // Words 0 to 31 are skipped and the rest are written two bytes each, in the
                // writer's byte order, to form the frame bytes.
                for (int i = 32; i < DataB.Length; i++)
                {
                    writer.Write(DataB[i]);
                }

                memStream.Position = 0;
                // The first 14 bytes are skipped before the main header is read.
                reader.ReadBytes(8);
                reader.ReadBytes(6);
                MainHeader cadre = new MainHeader(reader);
                if (!cadre.CRC_OK)
                    _badRsSegmentScount++;
                RawDramenoCounter = cadre.Counter;
                // A header RsDeepness of 0 means 32 bytes are stripped per chunk; any other value
                // means 6.
                _needRS = cadre.RsDeepness == 0 ? 32 : 6;

                List<byte> frame = new List<byte>();
                List<byte[]> parts = new List<byte[]>();

                while (memStream.Position < memStream.Length)
                {
                    // The payload ends at cadre.Length plus 8 bytes; for example, length 600 with
                    // the stream at 20 leaves 588 bytes, read as chunks of 255, 255 and 78.
                    int _len = (int)(cadre.Length + 8 - memStream.Position);
                    if (_len <= 0)
                        break;
                    int n = lenPacketRS;
                    if (_len < n)
                        n = _len;
                    parts.Add(reader.ReadBytes(n));
                }

                foreach (var part in parts)
                {
                    if (_useSaven)
                    {
                        // Each chunk is zero-padded to 255 bytes before decoding, and only the
                        // first part.Length decoded bytes are kept.
                        byte[] rsBlock = new byte[255];
                        for (int u = 0; u < part.Length; u++)
                            rsBlock[u] = part[u];
                        byte[] decoded = ReedSolomon.Decode(rsBlock);
                        // The decoded block is used only when it differs from the input; otherwise
                        // the chunk is kept as received.
                        if (decoded != null && compareArrayCheck(rsBlock, decoded))
                            frame.AddRange(decoded.Take(part.Length).ToArray());
                        else
                            frame.AddRange(part);
                    }
                    else
                        frame.AddRange(part);
                }

                byte[] segment = frame.ToArray();
                // A repeated segment index overwrites the earlier one, so the newest copy wins.
                if (!_allSegments.ContainsKey(cadre.SegmentCurr))
                    _allSegments.Add(cadre.SegmentCurr, segment);
                else
                    _allSegments[cadre.SegmentCurr] = segment;

                // Segments are collected until the one with the last index arrives; only then is
                // the full payload assembled.
                if (cadre.SegmentCurr != cadre.SegmentsNum - 1)
                    return null;

                // перебираем все элементы на массиве
                List<byte> bytes = new List<byte>();
                for (int w = 0; w < cadre.SegmentsNum; w++)
                {
                    // Missing segment indexes are skipped, so the assembled payload can be shorter
                    // than a full set.
                    if (_allSegments.ContainsKey(w))
                        bytes.AddRange(_allSegments[w]);
                }
                _allSegments.Clear();

                return bytes.ToArray();

            }
            catch
            {
            }
            return null;
        }

    }
}
