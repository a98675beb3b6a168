/*
 * Runs tool actions on registration data: it fills horizontal-device receive settings of stored
 * planshets from an Excel sheet, copies an HRZ recording block by block with the tail of each
 * block zeroed, dumps a binary table as text, and rescales a recording's acoustic channels to a
 * new delta. Each method opens its own input and closes it in a finally block. Nothing is shared
 * between the methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Office;
using Brideno.Registration;

namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// Reads rows 1 to 39 of the first sheet. Each row names a device by type code and serial
        /// and gives its address, speed, time and zond count. For the first planshet whose
        /// horizontal device matches, the receive list is replaced by one entry built from the row.
        /// The planshet is then saved.
        /// </summary>
        private static void ImportPlanshetsFromExcel()
        {
            MSExcel excel = new MSExcel();
            // Loads every planshet file found under the planshet path before the workbook is
            // opened, so matching works on this in-memory array.
            Planshet[] planshets = ((IEnumerable<string>)GetFiles(RegPaths.PlanshPath + (string)GetString(19598), GetString(14164)))
                .Select(new Func<string, Planshet>(DelegateCache.Instance.ToPlanshet))
                .ToArray();
            planshets.Select(new Func<Planshet, int>(DelegateCache.Instance.GetOrder)).ToList().Sort();
            try
            {
                OpenExcelFile(excel, GetString(47522));
                SetActiveSheet(excel, 1);
                // Row 0 is never read; rows 1 through 39 are scanned whether or not they hold
                // data.
                for (int row = 1; row < 40; row++)
                {
                    string typeText = (string)TrimString(((ExcelProvider)excel)[0, row]);
                    string serial = (string)TrimString(((ExcelProvider)excel)[1, row]);
                    string addressText = (string)TrimString(GetExcelCell(excel, 2, row));
                    // Text of two characters or fewer is left unchanged; longer text is shortened
                    // by SubstringFrom before the hex parse below.
                    if (GetStringLength(addressText) > 2)
                    {
                        addressText = (string)SubstringFrom(addressText, 2);
                    }
                    string speedText = (string)TrimString(GetExcelCell(excel, 3, row));
                    string timeText = (string)TrimString(((ExcelProvider)excel)[4, row]);
                    string zondText = (string)TrimString(GetExcelCell(excel, 5, row));

                    int typeCode;
                    int address;
                    int speed;
                    int time;
                    int zondCount;
                    // A row with any blank or non-numeric field is skipped without a message. The
                    // address is parsed as hex and the other fields as decimal integers.
                    if (!int.TryParse(typeText, out typeCode)
                        || !int.TryParse(addressText, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address)
                        || !int.TryParse(speedText, out speed)
                        || !int.TryParse(timeText, out time)
                        || !int.TryParse(zondText, out zondCount))
                    {
                        continue;
                    }

                    foreach (Planshet planshet in planshets)
                    {
                        // Both the type code and the serial must match. Otherwise the next
                        // planshet is tried, and a row with no match changes nothing.
                        if (GetDeviceTypeCode(planshet.HorizDeviceSettings) != typeCode
                            || !StringEquals(GetDeviceSerial(planshet.HorizDeviceSettings), serial))
                        {
                            continue;
                        }
                        // Clearing first leaves exactly one receive entry per matched device, so
                        // importing the same sheet twice does not add duplicates.
                        ClearReceiveInfos(GetReceiveInfoCollection(GetHorizDeviceSettings(planshet)));
                        object receiveInfos = GetReceiveInfoCollection(planshet.HorizDeviceSettings);
                        Brideno.Registrators.Horiz.ReceiveInfo receiveInfo = new Brideno.Registrators.Horiz.ReceiveInfo();
                        // The casts are unchecked: a negative address or speed wraps to a large
                        // unsigned value, and time above 65535 or zond count above 255 keeps only
                        // the low bits (300 zonds becomes 44).
                        SetReceiveInfoAddress(receiveInfo, (uint)address);
                        SetReceiveInfoName(receiveInfo, serial);
                        SetReceiveInfoSpeed(receiveInfo, (uint)speed);
                        SetReceiveInfoTime(receiveInfo, (ushort)time);
                        receiveInfo.ZondCount = (byte)zondCount;
                        ((List<Brideno.Registrators.Horiz.ReceiveInfo>)receiveInfos).Add(receiveInfo);
                        UpdatePlanshet(planshet);
                        // Only the first matching planshet is updated for each row.
                        break;
                    }
                }
            }
            finally
            {
                ((ExcelProvider)excel).Close();
            }
        }

        /// <summary>
        /// Writes a copy of a chosen file next to it, named with a suffix added. The copy holds the
        /// parsed header followed by fixed-size blocks whose size comes from that header.
        /// </summary>
        private static void ConvertHrzFileWithHeader()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (ShowFileDialog(openFileDialog) != DialogResult.OK)
            {
                return;
            }
            FileStream input = new FileStream(openFileDialog.FileName, FileMode.Open);
            try
            {
                FileStream output = new FileStream((string)ConcatStrings(GetDialogFileName(openFileDialog), GetString(47546)), FileMode.Create);
                try
                {
                    HrzHeader header = new HrzHeader(input);
                    WriteHeader(header, new BinaryWriter(output));
                    int size = GetHeaderBlockSize(header);
                    byte[] block = new byte[size];
                    int count = 0;
                    // A block is read only while at least one full block size remains after the
                    // current position, so a trailing partial block is not copied.
                    while (GetStreamPosition(input) <= GetStreamLength(input) - size)
                    {
                        ReadStream(input, block, 0, size);
                        byte[] data = new byte[size];
                        CopyArrayTo(block, data, 0);
                        // The last 18 bytes of every copied block are set to zero; the block size
                        // must be at least 18 or the loop starts at a negative index.
                        for (int cnt = data.Length - 18; cnt < data.Length; cnt++)
                        {
                            data[cnt] = 0;
                        }
                        WriteStream(output, data, 0, size);
                        // The post-increment compares the old count, so the loop stops after block
                        // 230401 has been written.
                        if (count++ >= 230400)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (output != null)
                    {
                        CloseStream(output);
                    }
                }
            }
            finally
            {
                if (input != null)
                {
                    CloseStream(input);
                }
            }
        }

        /// <summary>
        /// Skips 400 bytes, then reads records of a four-byte record number, 10 skipped bytes and
        /// 256 values read with ReadInt162. Each record becomes one text line, saved beside the
        /// source with a suffix.
        /// </summary>
        private static void ExportBinaryTableToText()
        {
            OpenFileDialog val = new OpenFileDialog();
            if (ShowFileDialog(val) != DialogResult.OK)
            {
                return;
            }
            StringBuilder builder = new StringBuilder();
            FileStream file = new FileStream((string)GetDialogFileName(val), FileMode.Open);
            try
            {
                BinaryReader binaryReader = new BinaryReader(file);
                SeekStream(file, 400L, SeekOrigin.Begin);
                // Reading stops once 2048 bytes or fewer remain, so the file's last 2048 bytes are
                // never converted.
                while (GetStreamPosition(file) < GetStreamLength(file) - 2048L)
                {
                    int recordNumber = binaryReader.ReadInt32();
                    SeekStream(file, 10L, SeekOrigin.Current);
                    int[] array = new int[256];
                    AppendString(builder, recordNumber.ToString());
                    for (int valueIndex = 0; valueIndex < 256; valueIndex++)
                    {
                        array[valueIndex] = ReadInt162(binaryReader);
                        // Every value, including the last on a line, is followed by the same
                        // separator resource string.
                        AppendText(builder, string.Concat(array[valueIndex].ToString(), Resources2.Strings.Get(3770)));
                    }
                    AppendNewLine(builder);
                }
            }
            finally
            {
                if (file != null)
                {
                    CloseStream(file);
                }
            }
            File.WriteAllText((string)ConcatStrings(GetDialogFileName(val), Resources2.Strings.Get(132)), builder.ToString());
        }

        /// <summary>
        /// Rescales a recording to a new delta. Each acoustic's channel geometry is adjusted first,
        /// then every stored step's channel arrays are resampled, and the result is saved under the
        /// original name plus a suffix.
        /// </summary>
        private static void ApplyDeltaToRecording(decimal dDelta)
        {
            OpenFileDialog openForm = new OpenFileDialog();
            if (openForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            bool progressShown = Brideno.Progress.Show((string)GetString(47564), false);
            try
            {
                RecordInterval recordInterval = new RecordInterval(openForm.FileName, false, true);
                RecSession recSession = (RecSession)GetIntervalSession(recordInterval);
                IntervalInfo intervalInfo = recordInterval.IntervalInfo;
                // This first ratio is used only when the planshet has no acoustics; otherwise d
                // ends as the ratio of the last acoustic and that value resamples every channel
                // below.
                decimal d = GetDeltaRatio(5m, dDelta);
                foreach (Acoustic acoustic in ((Planshet)GetIntervalPlanshet(intervalInfo)).Acoustics)
                {
                    // The ratio is computed from the acoustic's delta before it is overwritten two
                    // lines down; reversing the order would give a ratio of the new delta with
                    // itself.
                    d = GetDeltaRatio(GetAcousticDelta(acoustic), dDelta);
                    SetWaveLengthChannel(acoustic, (int)MultiplyDecimal(IntToDecimal(GetWaveLengthChannel(acoustic)), d));
                    acoustic.Delta = dDelta;
                    SetWaveStartChannel(acoustic, DecimalToInt(MultiplyDecimal(IntToDecimal(acoustic.WaveStartChannel), d)));
                    // The end of the view is recomputed from the start plus the new delta times
                    // the already scaled wave length. For example, start 0, delta 0.5 and length
                    // 400 give 200.
                    SetEndViewMks(acoustic, DecimalToInt(IntToDecimal(GetStartViewMks(acoustic)) + MultiplyDecimal(GetAcousticDelta(acoustic), IntToDecimal(GetWaveLengthChannel(acoustic)))));
                }

                SetProgressCaption(GetString(47614));
                // Steps advance by the session step from the minimum index up to, but not
                // including, the maximum. The progress bar shows the offset from the minimum
                // against the full range.
                for (long index = GetMinIndex(recSession); index < GetMaxIndex(recSession); index += recSession.Step)
                {
                    Brideno.Progress.SetValue(LongToDecimal(index - recSession.MinIndex), LongToDecimal(GetMaxIndex(recSession) - GetMinIndex(recSession)));
                    OneStepRecord data = recSession.GetData(index);
                    if (data == null)
                    {
                        continue;
                    }
                    string[] keys = data.AcData.Keys.ToArray();
                    foreach (string key in keys)
                    {
                        ushort[] source = data.AcData[key];
                        // The new length is the old length times d. With 100 samples and d = 2
                        // there are 200 outputs. Output i takes source sample i*100/200, so each
                        // source sample appears about twice.
                        ushort[] resampled = new ushort[DecimalToInt(IntToDecimal(source.Length) * d)];
                        for (int i = 0; i < resampled.Length; i++)
                        {
                            int sourceIndex = DecimalToInt((decimal)i * (decimal)source.Length / IntToDecimal(resampled.Length));
                            if (sourceIndex >= 0 && sourceIndex < source.Length)
                            {
                                resampled[i] = source[sourceIndex];
                            }
                            data.AcData[key] = resampled;
                        }
                    }
                    AddRecord3(recSession, data);
                }
                SaveRecordInterval(recordInterval, ConcatStrings(GetDialogFileName(openForm), GetString(47636)));
            }
            finally
            {
                // Close only what was actually shown, since Show reports whether the progress
                // window opened.
                if (progressShown)
                {
                    CloseProgress();
                }
            }
        }
    }
}
