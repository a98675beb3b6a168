/*
 * Unpacks each raw register packet into a fixed 500-slot channel layout, writes it to a text log
 * while recording, and derives two photon sums from calculated arrays. RegDataReceived copies the
 * first 128 raw values and serializes 70 of them to bytes. It then splits those bytes into four
 * 35-byte blocks: two detector halves, two filtered halves and their flag bytes. The results are
 * stored at fixed slots and replace raw.DataB. StartRecord must run before packets are logged,
 * because it opens the writer and sets the path. StopRecord closes the writer and passes that path
 * to an external tool.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;

using Brideno;

namespace Brideno.Plugins
{
    public class AINK60 : AINK4350
    {
        /// <summary>
        /// Open only between StartRecord and StopRecord; packets are logged only while it is set
        /// and Recording is true.
        /// </summary>
        private StreamWriter streamWriter;
        private string recordPath;
        private int Recog_count;
        /// <summary>
        /// Matches the 64-element arrays passed to BuildString, which reads exactly this many
        /// entries from each.
        /// </summary>
        private int dataLength = 64;

        #region Overrides

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            // Slots 0-127 hold raw values, 200-263 detector data, 300-363 filtered data and
            // 400-402 the counter and two flags.
            ushort[] chanels = new ushort[500];
            for (int i = 0; i < 128; i++)
            {
                // Reads raw.DataB as a char array and widens each of its first 128 entries to
                // ushort, so DataB needs at least 128 entries.
                chanels[i] = ((char[])(object)raw.DataB)[i];
            }

            MemoryStream inputStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(inputStream);
            BinaryReader reader = new BinaryReader(inputStream);
            int t;
            // Seventy ushorts give 140 little-endian bytes, exactly the four 35-byte blocks read
            // below.
            for (t = 0; t < 70; t++)
            {
                writer.Write(chanels[t]);
            }

            // The writer left the position at the end, so it is rewound for the reader to start at
            // byte 0.
            inputStream.Position = 0L;
            ushort[] detectedData = new ushort[64];
            ushort[] kalmanData = new ushort[64];
            byte isDetZound = 0;
            byte isZound = 0;
            ushort zNumber = 0;

            byte[] detector1Data;
            int j;
            for (j = 0; j < 4; j++)
            {
                // Block j starts at byte 35*j; for example, block 1 starts at byte 35, the high
                // byte of chanels[17]. Bytes 1-32 are samples, widened to 0-255, and byte 33 is
                // the block flag.
                detector1Data = reader.ReadBytes(35);
                byte blockFlag = detector1Data[33];
                switch (j)
                {
                    case 0:
                        {
                            for (t = 0; t < 32; t++)
                            {
                                detectedData[t] = detector1Data[t + 1];
                            }

                            // The flag from block 0 becomes the low byte of zNumber, and the flag from
                            // block 2 (shifted by 8) becomes the high byte. For example, flags
                            // 0x05 and 0x02 give 0x0205 = 517.
                            zNumber |= blockFlag;
                            break;
                        }
                    case 1:
                        {
                            for (t = 0; t < 32; t++)
                            {
                                detectedData[t + 32] = detector1Data[t + 1];
                            }

                            // The flag of block 1 is stored unchanged as the detection flag.
                            isDetZound = blockFlag;
                            break;
                        }
                    case 2:
                        {
                            for (t = 0; t < 32; t++)
                            {
                                kalmanData[t] = detector1Data[t + 1];
                            }

                            zNumber |= (ushort)(blockFlag << 8);
                            break;
                        }
                    case 3:
                        {
                            for (t = 0; t < 32; t++)
                            {
                                kalmanData[t + 32] = detector1Data[t + 1];
                            }

                            // The flag of block 3 is stored unchanged as the second flag.
                            isZound = blockFlag;
                            break;
                        }
                }
            }

            for (t = 0; t < 64; t++)
            {
                chanels[t + 200] = detectedData[t];
                chanels[t + 300] = kalmanData[t];
            }

            chanels[400] = zNumber;
            chanels[401] = isDetZound;
            chanels[402] = isZound;

            if (Recording && streamWriter != null)
            {
                Recog_count++;
                streamWriter.WriteLine(BuildString(detectedData, kalmanData, zNumber, isDetZound, isZound, Recog_count++, raw.DepthCM, raw.Time));
                streamWriter.WriteLine();
            }

            // Later handlers of this packet see the 500-slot layout instead of the original data.
            raw.DataB = chanels;
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            // If either array is missing, neither output channel is set for this packet.
            if (!data.FloatArray.ContainsKey("AI_Photon"))
            {
                return;
            }

            if (!data.FloatArray.ContainsKey("AI_Gamma"))
            {
                return;
            }

            float[] photon = data.FloatArray["AI_Photon"];
            float[] photonCheck = data.FloatArray["AI_Photon"];
            // Indices up to 31 are summed below, so shorter arrays are skipped.
            if (photon.Length <= 32 || photonCheck.Length <= 32)
            {
                return;
            }

            // Bins 5-31 are summed (27 values); the next line sums bins 11-31 (21 values).
            float fullSum = photon.Where((float z, int index) => index >= 5 && index <= 31).Sum();
            float upperSum = photon.Where((float z, int index) => index >= 11 && index <= 31).Sum();
            Utils.Set(data.Chanels, "PhotonNumber", (double)fullSum);
            Utils.Set(data.Chanels, "ResultGamma", (double)upperSum);
        }
        protected override string FilePrefix
        {
            get
            {
                // Used as the first part of each record file name.
                return "0";
            }
        }
        public override void StartRecord()
        {
            base.StartRecord();
            string recordDir;
            // Each device writes into its own folder under the recorded-data path, and the folder
            // is created if it is missing.
            recordDir = RegPaths.RecordedDataPath + PriborConfig.Name + "\\";
            Directory.CreateDirectory(recordDir);
            recordPath = recordDir + FilePrefix + "_" + StringExtentions.GetDateString(true) + ".pm2list";
            // A file with the same name is overwritten. Code page 1251 writes the Cyrillic labels
            // as single bytes.
            streamWriter = new StreamWriter(recordPath, false, Encoding.GetEncoding(1251));
            streamWriter.WriteLine(GetHeader());

            // Numbering restarts for each new recording.
            Recog_count = 0;
        }
        public override void StopRecord()
        {
            base.StopRecord();
            if (streamWriter != null)
            {
                streamWriter.Close();
            }

            // Runs even if no writer was open; LaunchOffline returns when the path is null.
            LaunchOffline(recordPath);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the file header: device name, detector number, well, comment and the current
        /// date, followed by a blank line.
        /// </summary>
        private string GetHeader()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ПРИБОР = " + Planshet.Name);
            sb.AppendLine("Детектор = " + Planshet.PriborNumber.Default);
            sb.AppendLine($"Скважина = {WellInfo.CurrentWellInfo.Well}");
            sb.AppendLine($"Комментарий = {WellInfo.CurrentWellInfo.Description}");
            sb.AppendLine($"Дата = {DateTime.Now.ToShortDateString()}");
            sb.AppendLine();
            return sb.ToString();
        }
        /// <summary>
        /// Builds one multi-line text block with the packet's metadata and two rows of bracketed
        /// values. It ends without a newline, so the caller adds the separating line.
        /// </summary>
        private string BuildString(ushort[] detectedData, ushort[] kalmanData, ushort zNumber, ushort isDetZound, ushort isZound, int i, int depth, DateTime time)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Recog_count = " + i);
            stringBuilder.AppendLine("  Глубина = " + depth);
            stringBuilder.AppendLine("  Время = " + time.ToLongTimeString());
            stringBuilder.AppendLine("Detect_count = " + zNumber);
            stringBuilder.AppendLine(" Обнаружение = " + isDetZound);
            stringBuilder.AppendLine("ЗОНДИРОВАНИЕ = " + isZound);
            stringBuilder.Append("Signal =");
            for (int j = 0; j < dataLength; j++)
            {
                stringBuilder.AppendFormat("[{0}] ", detectedData[j]);
            }

            stringBuilder.AppendLine();
            stringBuilder.Append("Filtered Photon = ");
            for (int j = 0; j < dataLength; j++)
            {
                stringBuilder.AppendFormat("[{0}] ", kalmanData[j]);
            }

            return stringBuilder.ToString();
        }
        private void LaunchOffline(string sourceFile)
        {
            if (sourceFile == null)
            {
                return;
            }

            // The loop body runs at most once and only if the record file exists.
            while (File.Exists(sourceFile))
            {
                Process process = new Process();
                process.StartInfo.FileName = RegPaths.App + "PowerSNM_AI.exe";
                ProcessStartInfo startInfo = process.StartInfo;
                // The same quoted path is passed to both switches, so paths with spaces stay
                // intact.
                startInfo.Arguments = $"-sf \"{sourceFile}\" -sfn \"{sourceFile}\"";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.Start();
                // Blocks StopRecord until the external tool exits.
                process.WaitForExit();
                break;
            }
        }
        #endregion
    }
}
