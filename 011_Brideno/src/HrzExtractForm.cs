/*
 * Finds recording headers in a raw flash image, read either from an HRZ file or from a physical
 * drive, and copies the recording after a chosen header into a new HRZ file. Opening a source
 * replaces flashReader and runs SearchHeaders at once. SearchHeaders scans 1024-byte sectors for a
 * header that passes both a CRC8 and a byte-sum check, then FindDataStart probes forward for the
 * first plausible frame. Accepting a hit calls ApplyHeader, which fills the offset, block size,
 * rate and duration controls and stores foundHeader. CopyButton_Click then reads from that offset,
 * rewrites the header times and checksum, and streams FileSize bytes to disk.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno.Registrators.Horiz;

namespace Brideno
{

    public class HrzExtractForm : Form
    {
        /// <summary>
        /// Current data source. It is closed before being replaced and when the form closes, and
        /// every scan and copy reads through it.
        /// </summary>
        private HrzFlashReader flashReader;
        /// <summary>
        /// Header accepted by TryReadDefaultHeader. ViewHeaderButton_Click shows it only when
        /// foundHeader is null.
        /// </summary>
        private HrzHeader defaultHeader;
        /// <summary>
        /// Set by ApplyHeader from the header's PribName and used as part of the suggested backup
        /// file name.
        /// </summary>
        private string deviceName;
        /// <summary>
        /// Header the user accepted in SearchHeaders. When set, CopyButton_Click writes it instead
        /// of parsing the bytes at the offset. Opening a new source clears it.
        /// </summary>
        private HrzHeader foundHeader;
        private IContainer components;

        private Button openFileButton;

        private Button copyButton;

        private NumericUpDown durationUpDown;

        private Label durationLabel;

        private NumericUpDown blockSizeUpDown;

        private Label blockSizeLabel;

        private NumericUpDown regFreqUpDown;

        private Label regFreqLabel;

        private Label sizeCaptionLabel;

        private Label sizeLabel;

        private ComboBox offsetComboBox;

        private Label offsetLabel;

        private Panel settingsPanel;

        private Button openDiskButton;

        private Label statusLabel;

        private Panel mainPanel;

        private Button viewHeaderButton;

        private Button searchButton;

        public HrzExtractForm()
        {
            InitializeComponent();
        }

        #region "Form Code"


        /// <summary>
        /// The previous reader is closed before the dialog opens, so cancelling the dialog still
        /// leaves the old source closed. Each successful open resets the found header and starts an
        /// automatic search.
        /// </summary>
        private void OpenFileButton_Click(object sender, EventArgs e)
        {
            statusLabel.Text = "...";
            copyButton.Enabled = false;

            if (flashReader != null) flashReader.Close();

            OpenFileDialog fileDialog = default;
            fileDialog = new OpenFileDialog();
            fileDialog.Filter = "HRZ Files|*.HRZ";
            if (fileDialog.ShowDialog() != DialogResult.OK) return;

            copyButton.Enabled = false;
            viewHeaderButton.Enabled = false;
            foundHeader = null;

            flashReader = new FileFlashReader(fileDialog.FileName);
            searchButton.Enabled = true;
            statusLabel.Text = flashReader.ToString();
            SearchHeaders();
        }


        /// <summary>
        /// Same sequence as opening a file, but the source is the drive chosen by
        /// MtPhysDataReader.OpenDrive. A false result from OpenDrive aborts with the old reader
        /// already closed.
        /// </summary>
        private void OpenDiskButton_Click(object sender, EventArgs e)
        {
            statusLabel.Text = "...";
            copyButton.Enabled = false;

            if (flashReader != null) flashReader.Close();

            MtPhysDataReader reader = default;
            reader = new MtPhysDataReader();
            if (!reader.OpenDrive()) { return; }

            copyButton.Enabled = false;
            viewHeaderButton.Enabled = false;
            foundHeader = null;

            flashReader = new PhysHrzFlashReader(reader);
            searchButton.Enabled = true;
            statusLabel.Text = flashReader.ToString();
            SearchHeaders();
        }


        /// <summary>
        /// Accepts a header only if its start time lies between the years 2000 and 2200 and the
        /// given time falls in a tolerance window: from 10 s before the start to 20 s after the
        /// stop. Example: with start 10:00:00 and stop 12:00:00, the time 09:59:55 passes and
        /// 12:00:25 fails.
        /// </summary>
        private bool IsHeaderTimeValid(HrzHeader header, DateTime time)
        {
            if (header.RTC_time_to_start < new DateTime(2000, 1, 1)) return false;

            if (header.RTC_time_to_start > new DateTime(2200, 1, 1)) return false;

            if (time.AddSeconds(10d) >= header.RTC_time_to_start)
                return time <= header.RTC_time_to_stop.AddSeconds(20d);
            return false;
        }


        /// <summary>
        /// Decodes the packed FAT date and time words stored at byte 54 of the sector. The date
        /// holds the day in bits 0–4, the month in bits 5–8 and the year since 1980 in bits 9–15.
        /// The time holds seconds/2, minutes and hours. Example: time word 0x6C2F gives hour 13,
        /// minute 33, second 30. Out-of-range fields such as month 0 make the DateTime constructor
        /// throw.
        /// </summary>
        private DateTime ReadFatDateTime(byte[] data)
        {
            var reader = new BinaryReader(new MemoryStream(data));
            reader.BaseStream.Position = 54L;

            var time = reader.ReadUInt16();
            var date = reader.ReadUInt16();

            int day = date & 0x1f;
            int month = (date >> 5) & 0xf;
            int year = ((date >> 9) + 1980);

            int second = (time & 0x1f) * 2;
            int minute = (time >> 5) & 0x3f;
            int hour = time >> 0xb;

            return new DateTime(year, month, day, hour, minute, second);
        }


        /// <summary>
        /// Tries a header at a fixed address. It first checks the header against its own stop time,
        /// then falls back to the FAT timestamp in the sector at dateAdr. Block sizes under 32 are
        /// rejected. On success it fills the controls, locks the settings panel and stores
        /// defaultHeader. Any exception yields false.
        /// </summary>
        private bool TryReadDefaultHeader(HrzFlashReader reader)
        {
            bool started = Progress.Show("", false);
            mainPanel.Enabled = false;
            try
            {
                long adr = 9075712L;
                long dateAdr = 9067520L;
                HrzHeader hrzHeader = new HrzHeader(reader.Read(adr, 1024));
                DateTime dateTime = hrzHeader.RTC_time_stopped;
                bool isOk = IsHeaderTimeValid(hrzHeader, dateTime);
                if (!isOk)
                {
                    byte[] dateSector = reader.Read(dateAdr, 512);
                    dateTime = ReadFatDateTime(dateSector);
                    isOk = IsHeaderTimeValid(hrzHeader, dateTime);
                    if (!isOk)
                    {
                        return false;
                    }
                }

                if (hrzHeader.BlockSize < 32)
                {
                    return false;
                }

                UIUtils.SetValue(this.blockSizeUpDown, hrzHeader.BlockSize);
                TimeSpan p = dateTime - hrzHeader.RTC_time_to_start;
                // Duration is entered in minutes, so the elapsed seconds are divided by 60.
                // Example: 7200 s gives 120.
                UIUtils.SetValue(this.durationUpDown, (decimal)p.TotalSeconds / 60m);
                UIUtils.SetValue(this.regFreqUpDown, hrzHeader.RegFreq);
                offsetComboBox.Text = adr.ToString("X");
                settingsPanel.Enabled = false;
                defaultHeader = hrzHeader;
                viewHeaderButton.Enabled = true;
                return true;
            }
            catch
            {
            }
            finally
            {
                if (started)
                {
                    Progress.Close();
                }

                mainPanel.Enabled = true;
            }

            return false;
        }


        private void CopyButton_Click(object sender, EventArgs e)
        {
            FileStream fileStream = default;
            HrzHeader hrzHeader = default;
            bool useProgress = default;
            uint blockCount;
            byte[] array;
            MemoryStream input = default;
            uint fileSize;
            long position;

            // The suggested name joins the backup folder, a date string and the device name. The
            // user can change it in the dialog.
            string fileName = Path.Combine(RegPaths.BackUpPath,
                string.Concat("", StringExtentions.GetDateString(true), "", deviceName, ""));

            SaveFileDialog saveFileDialog;
            saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = RegFilters.HRZ;
            saveFileDialog.FileName = Path.GetFileName(fileName);
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(fileName);
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;
            }
            else
            {
                return;
            }

            mainPanel.Enabled = false;
            useProgress = Progress.Show("", false);
            try
            {
                if (flashReader != null)
                {
                    // The offset box holds a hex address without a prefix, as ApplyHeader writes
                    // it. Text that does not parse throws and lands in the catch below.
                    position = long.Parse(offsetComboBox.Text, NumberStyles.AllowHexSpecifier);
                    fileSize = FileSize;
                    fileStream = File.Open(fileName, FileMode.Create);
                    try
                    {
                        // The first 1024 bytes are the header slot. The adjusted header is
                        // serialized into this same buffer through the MemoryStream, and then the
                        // buffer is written as the file's first sector.
                        byte[] data = flashReader.Read(position, 1024);
                        position += 1024L;
                        if (foundHeader == null)
                        {
                            hrzHeader = new HrzHeader(data);
                        }
                        else
                        {
                            hrzHeader = foundHeader;
                        }

                        hrzHeader.PribName = hrzHeader.PribName.Replace("\0", "");
                        // The started and stopped times are rebuilt from the start time plus the
                        // duration control. The checksum is recomputed only after that, so it
                        // covers the new times.
                        hrzHeader.RTC_time_started = hrzHeader.RTC_time_to_start;
                        hrzHeader.RTC_time_stopped =
                            hrzHeader.RTC_time_started.AddSeconds((double)durationUpDown.Value * 60.0);
                        hrzHeader.CalcCRC_CS();
                        input = new MemoryStream(data);
                        hrzHeader.Write(new BinaryWriter(input));
                        fileStream.Write(data, 0, data.Length);

                        uint blockSize = 4096u;
                        // The header sector is counted as one block. Example: FileSize 7,372,800 /
                        // 4096 = 1800, minus 1 gives 1799 data blocks after the 1024-byte header.
                        blockCount = fileSize / blockSize - 1u;
                        array = new byte[(int)blockSize];
                        for (int i = 0; i < blockCount; i++)
                        {
                            array = flashReader.Read(position, (int)blockSize);
                            position += blockSize;
                            fileStream.Write(array, 0, (int)blockSize);
                            Progress.SetValue(i, blockCount);
                            if (Progress.Canceling)
                            {
                                // Cancelling is turned into an exception so that the outer catch
                                // reports it and the finally re-enables the panel.
                                throw new Exception("");
                            }
                        }

                        if (useProgress)
                        {
                            Progress.Close();
                        }

                        MessageBox.Show("" + fileName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    finally
                    {
                        if (fileStream != null)
                        {
                            fileStream.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (useProgress)
                {
                    Progress.Close();
                }

                MessageBox.Show(ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (useProgress)
                {
                    Progress.Close();
                }

                mainPanel.Enabled = true;
            }
        }

        public uint FileSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Sample count = 1000 / rate × minutes × 60, truncated, times the block size.
                // Example with the defaults: 1000/125 = 8, 8 × 240 × 60 = 115,200 blocks, × 64 =
                // 7,372,800 bytes.
                return (uint)(1000m / regFreqUpDown.Value * durationUpDown.Value * 60m) * (uint)blockSizeUpDown.Value;
            }
        }


        private void Settings_ValueChanged(object sender, EventArgs e)
        {
            UpdateSizeEstimate();
        }


        private void UpdateSizeEstimate()
        {
            // Converts bytes to megabytes with two decimals. Example: 7,372,800 bytes shows as
            // 7.03.
            decimal d = FileSize / 1024m / 1024m;
            sizeLabel.Text = d.ToString("N2") + "";
        }


        private void HrzExtractForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (flashReader != null)
            {
                flashReader.Close();
            }
        }


        private void ViewHeaderButton_Click(object sender, EventArgs e)
        {
            if (foundHeader != null)
            {
                HrzHeaderViewer viewer = new HrzHeaderViewer(foundHeader);
                viewer.ShowDialog();
                return;
            }

            if (defaultHeader != null)
            {
                new HrzHeaderViewer(defaultHeader).ShowDialog();
            }
        }


        /// <summary>
        /// Sums bytes 0–1022 with byte wraparound and returns the two's complement. With the
        /// matching byte 1023, the whole 1024-byte sector sums to 0 mod 256. Example: a sum of 0x30
        /// gives 0xD0.
        /// </summary>
        private byte CalcChecksum(byte[] data)
        {
            byte sum = 0;
            for (var i = 0; i < 1023; i++)
            {
                sum += data[i];
            }

            return (byte)(256 - sum);
        }

        private string DescribeHeader(HrzHeader header)
        {
            return string.Format("", header.PribName, header.PribSN1, header.Field,
                header.Hole, header.RTC_time_to_start.ToLongDateString(),
                header.RTC_time_to_start.ToLongTimeString(), header.RTC_time_to_stop.ToLongDateString(),
                header.RTC_time_to_stop.ToLongTimeString());
        }


        /// <summary>
        /// The offset is moved back 1024 bytes from the data start, so a copy reads one header slot
        /// and then the data. Setting the up/down values raises ValueChanged, which refreshes the
        /// size estimate.
        /// </summary>
        private void ApplyHeader(HrzHeader header, long offset)
        {
            string offsetText;
            TimeSpan p2;
            deviceName = header.PribName;
            offset -= 1024L;
            offsetText = offset.ToString("X");
            offsetComboBox.Text = offsetText;
            blockSizeUpDown.Value = header.BlockSize;
            regFreqUpDown.Value = header.RegFreq;
            p2 = header.RTC_time_to_stop - header.RTC_time_to_start;
            durationUpDown.Value = (decimal)p2.TotalMinutes;
            foundHeader = header;
            viewHeaderButton.Enabled = true;
            copyButton.Enabled = true;
        }


        /// <summary>
        /// Probes candidate positions in steps of the block size, capped at 512 bytes. It returns
        /// the first position whose frame time is valid and less than three days after the header
        /// start. Reaching within 1024 bytes of the end throws, and the caller treats that as a
        /// rejected header.
        /// </summary>
        private long FindDataStart(HrzHeader first, long secondSector)
        {
            Progress.SetCaption("");
            int searchStep = first.BlockSize;
            if (searchStep > 512)
            {
                searchStep = 512;
            }

            while (true)
            {
                if (secondSector + 1024L >= flashReader.Size)
                {
                    throw new Exception("");
                }

                Progress.SetValue(secondSector, flashReader.Size);
                HrzFrameTime hrzFrameTime = new HrzFrameTime(flashReader.Read(secondSector, first.BlockSize));
                if (hrzFrameTime.Valid && hrzFrameTime.Time - first.RTC_time_to_start < TimeSpan.FromDays(3.0))
                {
                    return secondSector;
                }

                secondSector += searchStep;
            }
        }


        /// <summary>
        /// Progress is closed before each confirmation box and reopened if the user declines, so
        /// the scan continues after the rejected sector. Cancelling, or accepting a header, ends
        /// the scan.
        /// </summary>
        private void SearchHeaders()
        {
            bool useProgress = Progress.Show("", false);
            try
            {
                foundHeader = null;
                if (flashReader == null)
                {
                    return;
                }

                long sector = 0L;
                // The scan covers at most the first 16,777,215 bytes and stops one sector before
                // the limit, so that each read takes a full 1024 bytes.
                long end = Math.Min(16777215L, flashReader.Size) - 1024L;
                for (; sector < end; sector += 1024L)
                {
                    if (Progress.Canceling)
                    {
                        return;
                    }

                    Progress.SetValue(sector, flashReader.Size);
                    byte[] array = flashReader.Read(sector, 1024);
                    // The CRC8 covers bytes 0–1021 and must equal byte 1022. The sum check covers
                    // bytes 0–1022 and must match byte 1023. Both must hold before the bytes are
                    // parsed.
                    byte crc = HorizRegistrator.Calc_CRC8(array, 1022);
                    byte checksum = CalcChecksum(array);
                    if (crc != array[1022])
                    {
                        continue;
                    }

                    if (checksum != array[1023])
                    {
                        continue;
                    }

                    try
                    {
                        HrzHeader hrzHeader = new HrzHeader(array);
                        // A header is checked against its own start time, so only the year range
                        // and start ≤ stop + 20 s are actually tested.
                        if (!IsHeaderTimeValid(hrzHeader, hrzHeader.RTC_time_to_start))
                        {
                            continue;
                        }

                        long dataStart = FindDataStart(hrzHeader, sector + 1024L);
                        if (useProgress)
                        {
                            Progress.Close();
                        }

                        string z = string.Concat("", sector.ToString("X"), "", DescribeHeader(hrzHeader), "");
                        if (MessageBox.Show(z, this.Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            ApplyHeader(hrzHeader, dataStart);
                            return;
                        }

                        useProgress = Progress.Show("", false);
                    }
                    catch
                    {
                    }
                }

                if (useProgress)
                {
                    Progress.Close();
                }

                MessageBox.Show("", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
            }
            finally
            {
                if (useProgress)
                {
                    Progress.Close();
                }
            }
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            SearchHeaders();
        }
        #endregion

        /// <summary>
        /// Releases the designer components, then the form itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout. The three numeric controls and the offset box start disabled, and all
        /// three numeric controls share Settings_ValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources;
            resources = new ComponentResourceManager(typeof(HrzExtractForm));
            openFileButton = new System.Windows.Forms.Button();
            copyButton = new System.Windows.Forms.Button();
            durationUpDown = new System.Windows.Forms.NumericUpDown();
            durationLabel = new System.Windows.Forms.Label();
            blockSizeUpDown = new System.Windows.Forms.NumericUpDown();
            blockSizeLabel = new System.Windows.Forms.Label();
            regFreqUpDown = new System.Windows.Forms.NumericUpDown();
            regFreqLabel = new System.Windows.Forms.Label();
            sizeCaptionLabel = new System.Windows.Forms.Label();
            sizeLabel = new System.Windows.Forms.Label();
            offsetComboBox = new System.Windows.Forms.ComboBox();
            offsetLabel = new System.Windows.Forms.Label();
            settingsPanel = new System.Windows.Forms.Panel();
            searchButton = new System.Windows.Forms.Button();
            openDiskButton = new System.Windows.Forms.Button();
            statusLabel = new System.Windows.Forms.Label();
            mainPanel = new System.Windows.Forms.Panel();
            viewHeaderButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)durationUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)blockSizeUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)regFreqUpDown).BeginInit();
            settingsPanel.SuspendLayout();
            mainPanel.SuspendLayout();
            SuspendLayout();
            // 
            // openFileButton
            // 
            openFileButton.Location = new System.Drawing.Point(3, 3);
            openFileButton.Name = "openFileButton";
            openFileButton.Size = new System.Drawing.Size(169, 23);
            openFileButton.TabIndex = 0;
            openFileButton.Text = "Відкрити HRZ-файл";
            openFileButton.UseVisualStyleBackColor = true;
            openFileButton.Click += new System.EventHandler(OpenFileButton_Click);
            // 
            // copyButton
            // 
            copyButton.Enabled = false;
            copyButton.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            copyButton.Location = new System.Drawing.Point(3, 423);
            copyButton.Name = "copyButton";
            copyButton.Size = new System.Drawing.Size(75, 23);
            copyButton.TabIndex = 1;
            copyButton.Text = "Скопіювати HRZ-файл";
            copyButton.UseVisualStyleBackColor = true;
            copyButton.Click += new System.EventHandler(CopyButton_Click);
            // 
            // durationUpDown
            // 
            durationUpDown.Enabled = false;
            durationUpDown.Location = new System.Drawing.Point(6, 26);
            durationUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            durationUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            durationUpDown.Name = "durationUpDown";
            durationUpDown.Size = new System.Drawing.Size(72, 20);
            durationUpDown.TabIndex = 2;
            durationUpDown.Value = new decimal(new int[] { 240, 0, 0, 0 });
            durationUpDown.ValueChanged += new EventHandler(Settings_ValueChanged);
            // 
            // durationLabel
            // 
            durationLabel.AutoSize = true;
            durationLabel.Location = new System.Drawing.Point(3, 10);
            durationLabel.Name = "durationLabel";
            durationLabel.Size = new System.Drawing.Size(176, 13);
            durationLabel.TabIndex = 3;
            durationLabel.Text = "Обирати дистанцію на ділянці:";
            // 
            // blockSizeUpDown
            // 
            blockSizeUpDown.Enabled = false;
            blockSizeUpDown.Location = new System.Drawing.Point(6, 70);
            blockSizeUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            blockSizeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            blockSizeUpDown.Name = "blockSizeUpDown";
            blockSizeUpDown.Size = new System.Drawing.Size(72, 20);
            blockSizeUpDown.TabIndex = 2;
            blockSizeUpDown.Value = new decimal(new int[] { 64, 0, 0, 0 });
            blockSizeUpDown.ValueChanged += new EventHandler(Settings_ValueChanged);
            // 
            // blockSizeLabel
            // 
            blockSizeLabel.AutoSize = true;
            blockSizeLabel.Location = new System.Drawing.Point(3, 54);
            blockSizeLabel.Name = "blockSizeLabel";
            blockSizeLabel.Size = new System.Drawing.Size(108, 13);
            blockSizeLabel.TabIndex = 3;
            blockSizeLabel.Text = "На довжину, грн:";
            // 
            // regFreqUpDown
            // 
            regFreqUpDown.Enabled = false;
            regFreqUpDown.Location = new System.Drawing.Point(6, 117);
            regFreqUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            regFreqUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            regFreqUpDown.Name = "regFreqUpDown";
            regFreqUpDown.Size = new System.Drawing.Size(72, 20);
            regFreqUpDown.TabIndex = 2;
            regFreqUpDown.Value = new decimal(new int[] { 125, 0, 0, 0 });
            regFreqUpDown.ValueChanged += new EventHandler(Settings_ValueChanged);
            // 
            // regFreqLabel
            // 
            regFreqLabel.AutoSize = true;
            regFreqLabel.Location = new System.Drawing.Point(3, 101);
            regFreqLabel.Name = "regFreqLabel";
            regFreqLabel.Size = new System.Drawing.Size(104, 13);
            regFreqLabel.TabIndex = 3;
            regFreqLabel.Text = "Імпульсів на метр";
            // 
            // sizeCaptionLabel
            // 
            sizeCaptionLabel.AutoSize = true;
            sizeCaptionLabel.Location = new System.Drawing.Point(3, 382);
            sizeCaptionLabel.Name = "sizeCaptionLabel";
            sizeCaptionLabel.Size = new System.Drawing.Size(101, 13);
            sizeCaptionLabel.TabIndex = 4;
            sizeCaptionLabel.Text = "Оцінка об\'єму:";
            // 
            // sizeLabel
            // 
            sizeLabel.AutoSize = true;
            sizeLabel.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            sizeLabel.Location = new System.Drawing.Point(4, 396);
            sizeLabel.Name = "sizeLabel";
            sizeLabel.Size = new System.Drawing.Size(15, 13);
            sizeLabel.TabIndex = 5;
            sizeLabel.Text = "...";
            // 
            // offsetComboBox
            // 
            offsetComboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            offsetComboBox.Enabled = false;
            offsetComboBox.FormattingEnabled = true;
            offsetComboBox.Items.AddRange(new object[] { "", "", "", "", "" });
            offsetComboBox.Location = new System.Drawing.Point(6, 168);
            offsetComboBox.Name = "offsetComboBox";
            offsetComboBox.Size = new System.Drawing.Size(146, 21);
            offsetComboBox.TabIndex = 6;
            // 
            // offsetLabel
            // 
            offsetLabel.AutoSize = true;
            offsetLabel.Location = new System.Drawing.Point(6, 152);
            offsetLabel.Name = "offsetLabel";
            offsetLabel.Size = new System.Drawing.Size(61, 13);
            offsetLabel.TabIndex = 7;
            offsetLabel.Text = "Промінь 1:";
            // 
            // settingsPanel
            // 
            settingsPanel.Controls.Add(searchButton);
            settingsPanel.Controls.Add(durationLabel);
            settingsPanel.Controls.Add(durationUpDown);
            settingsPanel.Controls.Add(offsetLabel);
            settingsPanel.Controls.Add(blockSizeUpDown);
            settingsPanel.Controls.Add(offsetComboBox);
            settingsPanel.Controls.Add(regFreqUpDown);
            settingsPanel.Controls.Add(blockSizeLabel);
            settingsPanel.Controls.Add(regFreqLabel);
            settingsPanel.Location = new System.Drawing.Point(7, 117);
            settingsPanel.Name = "settingsPanel";
            settingsPanel.Size = new System.Drawing.Size(178, 243);
            settingsPanel.TabIndex = 9;
            // 
            // searchButton
            // 
            searchButton.Enabled = false;
            searchButton.Location = new System.Drawing.Point(6, 195);
            searchButton.Name = "searchButton";
            searchButton.Size = new System.Drawing.Size(126, 23);
            searchButton.TabIndex = 8;
            searchButton.Text = "Виправити (система спробує)";
            searchButton.UseVisualStyleBackColor = true;
            searchButton.Click += new System.EventHandler(SearchButton_Click);
            // 
            // openDiskButton
            // 
            openDiskButton.Location = new System.Drawing.Point(3, 32);
            openDiskButton.Name = "openDiskButton";
            openDiskButton.Size = new System.Drawing.Size(169, 23);
            openDiskButton.TabIndex = 10;
            openDiskButton.Text = "Відкрити фізичний диск";
            openDiskButton.UseVisualStyleBackColor = true;
            openDiskButton.Click += new System.EventHandler(OpenDiskButton_Click);
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Font = new System.Drawing.Font("", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            statusLabel.Location = new System.Drawing.Point(4, 62);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(15, 13);
            statusLabel.TabIndex = 11;
            statusLabel.Text = "...";
            // 
            // mainPanel
            // 
            mainPanel.Controls.Add(viewHeaderButton);
            mainPanel.Controls.Add(openFileButton);
            mainPanel.Controls.Add(statusLabel);
            mainPanel.Controls.Add(copyButton);
            mainPanel.Controls.Add(openDiskButton);
            mainPanel.Controls.Add(sizeCaptionLabel);
            mainPanel.Controls.Add(settingsPanel);
            mainPanel.Controls.Add(sizeLabel);
            mainPanel.Location = new System.Drawing.Point(12, 12);
            mainPanel.Name = "mainPanel";
            mainPanel.Size = new System.Drawing.Size(188, 449);
            mainPanel.TabIndex = 12;
            // 
            // viewHeaderButton
            // 
            viewHeaderButton.Enabled = false;
            viewHeaderButton.Location = new System.Drawing.Point(3, 88);
            viewHeaderButton.Name = "viewHeaderButton";
            viewHeaderButton.Size = new System.Drawing.Size(169, 23);
            viewHeaderButton.TabIndex = 12;
            viewHeaderButton.Text = "Переглянути структуру";
            viewHeaderButton.UseVisualStyleBackColor = true;
            viewHeaderButton.Click += new System.EventHandler(ViewHeaderButton_Click);
            // 
            // HrzExtractForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(206, 473);
            Controls.Add(mainPanel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HrzExtractForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Знімач даних";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(HrzExtractForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)durationUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)blockSizeUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)regFreqUpDown).EndInit();
            settingsPanel.ResumeLayout(false);
            settingsPanel.PerformLayout();
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Random-access byte source used by the form. Size bounds both the header scan and the
    /// data-start probe.
    /// </summary>
    public abstract class HrzFlashReader
    {
        /// <summary>
        /// Gets bytes from specified position
        /// </summary>
        public abstract byte[] Read(long adr, int size);
        public abstract void Close();
        public abstract long Size { get; }

        protected HrzFlashReader()
        {
        }
    }
}
