/*
 * Turns two accumulated 60-value channel profiles into fixed 256-byte blocks and writes them,
 * under a binary header, to one .DLT file per recorded interval. For each data frame,
 * ChannelsCalculated adds the two float arrays into Z1 and Z2, and RegDataReceived counts frames
 * in BlockCounter. On each step, SkDataReceived serializes those sums while recording, keys the
 * block by its index rounded to 10, computes UHF and VHF from the sums and resets them.
 * WritingInterval then writes the Marker header and the stored blocks from the highest index down,
 * and empties the store. StartRegistring supplies the header fields that Marker reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brideno;
using System.Windows.Forms;
using Brideno.Registration;
using System.IO;
using System.Text.Json;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class AINK4350 : BasePlugin
    {
        /// <summary>
        /// Replaced by the XML file's contents or the dialog's result in StartRegistring; Marker
        /// reads its numbers and strings.
        /// </summary>
        AINK4350Header Header = new AINK4350Header();

        string HeaderFilePath = RegPaths.UserDeviceSettingsPath + "AINK4350.xml";

        protected bool Recording;

        /// <summary>
        /// True right after StartRecord, so the first step's block is built but not stored: its
        /// sums began accumulating before recording started.
        /// </summary>
        bool ControlFormEmpty = true;

        /// <summary>
        /// Weighted centroids from the last step, republished on every frame by ChannelsCalculated.
        /// </summary>
        double UHF, VHF;

        protected const int Size = 60;

        /// <summary>
        /// Running sums between two steps; only indices 1 to 59 reach the file, and element 0 is
        /// not written.
        /// </summary>
        protected ushort[] Z1 = new ushort[Size], Z2 = new ushort[Size];
        protected ushort GenNum;

        protected ushort Sync;

        /// <summary>
        /// Frames with new data since the last step; written into the block multiplied by 4 and
        /// zeroed after each step.
        /// </summary>
        ushort BlockCounter;
        ushort AngleCounter;

        /// <summary>
        /// Lowest and highest block index in dlts; the header stores both and the block count
        /// derived from them.
        /// </summary>
        int KadrMinNum;
        int KadrMaxNum;

        /// <summary>
        /// Alternates 0 and 1 across frames; see RegDataReceived.
        /// </summary>
        int KadrCounter;

        /// <summary>
        /// Code page 866 is single-byte, so each character of a header string becomes exactly one
        /// byte.
        /// </summary>
        Encoding encoding = Encoding.GetEncoding(866);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            Recording = true;
            ControlFormEmpty = true;
        }

        #region WritingFile

        /// <summary>
        /// Serialized blocks keyed by step index rounded to 10; a later block with the same index
        /// replaces the earlier one.
        /// </summary>
        Dictionary<int, byte[]> dlts = new Dictionary<int, byte[]>();

        /// <summary>
        /// Overridable so a derived plugin can change the file-name prefix.
        /// </summary>
        protected virtual string FilePrefix 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return "А3К4350";
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            var dir = RegPaths.RecordedDataPath + this.PriborConfig.Name + @"\";
            Directory.CreateDirectory(dir);

            var fn = dir + FilePrefix + @"_" + Brideno.StringExtentions.GetDateString(true) + @".DLT";

            if (dlts.Count == 0)
                return;

            using (var fs = new System.IO.FileStream(fn, System.IO.FileMode.Create))
            {
                // Max and Min throw on an empty dictionary, so an interval with no stored blocks
                // writes no file. They must run before Marker, because the header reads both fields.
                KadrMaxNum = this.dlts.Max(_ => _.Key);
                KadrMinNum = this.dlts.Min(_ => _.Key);

                var marker = Marker;
                fs.Write(marker, 0, marker.Length);

                byte[] oneFile = null;

                // Steps by 10 to match the rounding in SkDataReceived, walking from the highest
                // index to the lowest.
                for (int i = KadrMaxNum; i >= KadrMinNum; i -= 10)
                {
                    // An index with no block keeps oneFile from the previous iteration, so a gap
                    // repeats the last written block. The first iteration always finds a block,
                    // because KadrMaxNum is a key.
                    if (dlts.ContainsKey(i))
                        oneFile = dlts[i];

                    if (oneFile == null)
                        continue;

                    fs.Write(oneFile, 0, oneFile.Length);
                }
            }

            // Only reached when a file was written; an empty store returns earlier and adds
            // nothing to OtherFormatFiles.
            dlts.Clear();
            info.OtherFormatFiles.Add(fn);
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            Recording = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param) {
            if(Registrator.CurrentConnected) {
                var reg = Registrator.Current as Registrator;
                return reg.RegistratorUIHelper.GetDeviceControlControl() as Control;
            }
            return null;
        }

        /// <summary>
        /// Index-weighted mean of the array, e.g. only chans[2]=3 and chans[4]=1 give (6+4)/4 =
        /// 2.5. An all-zero array gives 0/0, which is NaN.
        /// </summary>
        double CalcParam(ushort[] chans, int ind)
        {
            return chans.Select((v, i) => i * (double)v).Sum() / chans.Select(v => (double)v).Sum();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw) {
            if (!raw.HasNewData)
                return;

            if (data.Chanels.ContainsKey("Пачка"))
            {
                GenNum = (ushort)data.Chanels["Пачка"];
            }

            Sync = raw.DataB[0];

            foreach (var key in data.FloatArray.Keys)
            {
                var values = data.FloatArray[key];

                if (key == "А3К4350_1")
                {
                    // Each float is cast to ushort and added, so values must hold at least Size
                    // entries.
                    for (int i = 0; i < Size; i++)
                    {
                        Z1[i] += (ushort)values[i];
                    }
                }
                else if (key == "А3К4350_2")
                {
                    for (int i = 0; i < Size; i++)
                    {
                        Z2[i] += (ushort)values[i];
                    }
                }
            }

            data.Chanels.Set("UHF", UHF);

            data.Chanels.Set("VHF", VHF);
        }

        #region Config loading/saving

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            // Without a saved file, the header loaded earlier (or the default) is shown for
            // editing.
            if (File.Exists(HeaderFilePath))
            {
                Header = PluginConfig.FromFile(HeaderFilePath, typeof(AINK4350Header)) as AINK4350Header;
            }

            ConfigForm form = new ConfigForm(this.Header, false, PropertySort.NoSort);
            // Cancel keeps the current header and does not save it.
            if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            else
            {
                Header = form.SelectedObject as AINK4350Header;
                Header.Save(HeaderFilePath);
            }
        }

        #endregion

        #region Record Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            if (raw.Mark.MMPresent)
                AngleCounter++;

            if (!raw.HasNewData)
                return;

            // The counter is stamped before it is incremented, so successive frames get 0, 1, 0,
            // 1.
            raw.Counter = KadrCounter;
            KadrCounter++;

            if (KadrCounter > 1)
            {
                KadrCounter = 0;
            }

            BlockCounter++;
        }

        byte[] StringToBytes_866(string a)
        {
            return encoding.GetBytes(a);
        }

        /// <summary>
        /// Packs a two-digit number as BCD, e.g. 45 becomes "45" read as hex, 0x45. Input must be 0
        /// to 99: 123 would give 0x123, which does not fit a byte and makes Convert.ToByte throw.
        /// </summary>
        byte DecToBinary(int a)
        {
            var one = a / 10;
            var two = a % 10;

            return Convert.ToByte(one.ToString() + two.ToString(), 16);
        }

        /// <summary>
        /// Pads with spaces, then cuts to length, giving a fixed-width field of exactly length
        /// bytes; a null str throws on Length.
        /// </summary>
        byte[] GetPartialBytes(string str, int length) {
            while(str.Length < length)
                str = str + " ";
            return StringToBytes_866(str.Substring(0, length));
        }

        /// <summary>
        /// Rebuilt on each read, with the current time and the present KadrMinNum and KadrMaxNum,
        /// so it must be read after both are set.
        /// </summary>
        byte[] Marker
        {
            get {
                var dateTime = DateTime.Now;

                var ms = new System.IO.MemoryStream();
                var bw = new System.IO.BinaryWriter(ms);

                bw.Write((ushort)(0xAAAA));
                bw.Write((ushort)(0x5555));
                bw.Write(new byte[99]);
                bw.Write(KadrMinNum);
                bw.Write(KadrMaxNum);

                bw.Write(0);
                // Number of index slots from min to max, e.g. 100 and 150 give 6, matching the six
                // writes of the loop in WritingInterval.
                bw.Write(Math.Abs(KadrMaxNum - KadrMinNum) / 10 + 1);
                bw.Write(0);
                bw.Write(new byte[16]);

                bw.Write(DecToBinary(dateTime.Hour));
                bw.Write(DecToBinary(dateTime.Minute));
                bw.Write(DecToBinary(dateTime.Second));
                bw.Write(DecToBinary(dateTime.Day));
                bw.Write(DecToBinary(dateTime.Month));
                bw.Write(DecToBinary(dateTime.Year - 2000));
                bw.Write((byte)4);
                bw.Write(StringToBytes_866(" НК "));
                bw.Write(Header.Number);

                bw.Write(Header.PipeNumber);

                bw.Write(Header.PowerBlockNumber);
                bw.Write(GetPartialBytes(Header.WellNumber, 16));
                bw.Write(GetPartialBytes(Header.RowNumber, 8));
                bw.Write(GetPartialBytes(Header.BlockNumber, 8));
                bw.Write(GetPartialBytes(Header.RegionNumber, 8));
                bw.Write(GetPartialBytes(Header.ZalNumber, 8));
                bw.Write(GetPartialBytes(Header.OperName, 18));
                bw.Write((ushort)50);
                bw.Write(new byte[26]);

                return ms.ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
            int index;

            if (Recording)
            {
                // Steps that round to the same index overwrite each other's block in dlts.
                index = (int)RecSession.RoundToStep(data.DestIndex, 10);

                if (dlts.Count == 0)
                {
                    KadrMinNum = index;
                    KadrMaxNum = index;
                }
                else
                {
                    KadrMinNum = index < KadrMinNum ? index : KadrMinNum;
                    KadrMaxNum = index > KadrMaxNum ? index : KadrMaxNum;
                }

                var ms = new System.IO.MemoryStream();

                var bw = new System.IO.BinaryWriter(ms);

                // The block starts with the number of blocks already stored. With 59+59 samples
                // and 10 other ushorts, each block is 256 bytes.
                bw.Write((ushort)dlts.Count);

                for (int i = 1; i < Size; i++)
                {
                    bw.Write(Z1[i]);
                }

                bw.Write(Sync);
                bw.Write((ushort)0);
                bw.Write((ushort)0);
                bw.Write((ushort)(BlockCounter * 4));
                bw.Write((ushort)(data.MM.MMPresent ? 1 : 0));

                for (int i = 1; i < Size; i++)
                {
                    bw.Write(Z2[i]);
                }

                bw.Write((ushort)0);
                bw.Write(GenNum);
                bw.Write((ushort)0);
                bw.Write((ushort)0);

                byte[] oneFile = ms.ToArray();

                // The block built on the first step after StartRecord is dropped here.
                if (!ControlFormEmpty)
                {
                    if (!dlts.ContainsKey(index))
                        dlts.Add(index, oneFile);
                    else
                        dlts[index] = oneFile;
                }

                ControlFormEmpty = false;
            }

            // Computed on every step, recording or not, from the sums before they are reset.
            UHF = CalcParam(Z1, BlockCounter);
            VHF = CalcParam(Z2, BlockCounter);

            // Fresh arrays restart accumulation for the next step; ChannelsCalculated adds into
            // these.
            Z1 = new ushort[Size];
            Z2 = new ushort[Size];

            BlockCounter = 0;
        }

        #endregion

    }
}
