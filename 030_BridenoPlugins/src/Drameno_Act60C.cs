/*
 * Lets the user choose an acoustic delta and length for an ACT-60C device, writes them to the
 * device and mirrors them onto the two acoustic views of the current sheet. A menu click or a
 * registrator connection opens the selection dialog, and the chosen values are kept in static
 * fields and applied to the views. SyncDeviceParams compares them with the values decoded from
 * word ParamsChNum of the latest received frame and writes any difference through WriteParam.
 * WriteParam depends on RegDataReceived refilling paramsData while it pumps messages. The class
 * also reads and fills calibration data and sorts frames by the low byte of word 37.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Drameno_Act60C : DramenoFlashBase
    {
        private string menuCaption;

        /// <summary>
        /// Static, so they are shared by every instance; selectedDelta is the divisor in
        /// SelectedWaveLength and must be nonzero.
        /// </summary>
        private static int selectedDelta, selectedLen;

        /// <summary>
        /// Latest frame flagged with new data; RegDataReceived sets it and WriteParam clears it
        /// before each send.
        /// </summary>
        private RegData paramsData;

        /// <summary>
        /// Re-entry guard: WriteParam calls Application.DoEvents, which can dispatch another menu
        /// click or LoadClb while a write is in progress.
        /// </summary>
        private bool isApplying;

        public Drameno_Act60C()
        {
            menuCaption = "Acoustic parameters...";
        }

        public override PluginMenu[] GetPluginMenus()
        {
            var array = new PluginMenu[1];
            var menu = new PluginMenu
                   {
                       Category = PluginMenuCategory.Settings
                   };
            menu.Caption = menuCaption;
            array[0] = menu;
            return array;
        }

        public override void PluginMenuClick(PluginMenu m)
        {
            base.PluginMenuClick(m);
            if (m.Caption == menuCaption)
            {
                SelectAcousticParams();
                SyncDeviceParams();
            }
        }

        /// <summary>
        /// Example: length 4 and delta 2 give 4000 / 2 = 2000.
        /// </summary>
        private static int SelectedWaveLength()
        {
            return (selectedLen * 1000) / selectedDelta;
        }

        /// <summary>
        /// Takes the dialog's delta and length and applies them to the views straight away; the
        /// device itself is only written by SyncDeviceParams.
        /// </summary>
        private bool SelectAcousticParams()
        {
            var drameno_Act60CSelecAcParamsForm = new Drameno_Act60CSelecAcParamsForm();
            var confirmed = drameno_Act60CSelecAcParamsForm.ShowDialog() == DialogResult.OK;
            selectedDelta = drameno_Act60CSelecAcParamsForm.SelectedDelta;
            selectedLen = drameno_Act60CSelecAcParamsForm.SelectedLen;

            ApplyAcoustics(selectedDelta, SelectedWaveLength());
            return confirmed;
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            SelectAcousticParams();
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            if (raw.HasNewData)
            {
                paramsData = raw;
            }
        }

        /// <summary>
        /// Sends "SET" plus the command as four hex digits and a carriage return, so 768 + 4
        /// becomes "SET0304". It then polls every 100 ms and succeeds once the masked word of
        /// channel equals expected. It resends once after 2 s and gives up after 4 s.
        /// </summary>
        private bool WriteParam(int command, int channel, int expected, int mask)
        {
            // Clearing it means only a frame that arrives after this send can confirm the write.
            paramsData = null;
            var regCommand = new RegCommand(string.Concat("SET", command.ToString("X4"), "\r"));
            Registrator.SendRegComand(regCommand, this);
            var now = DateTime.Now;
            var timeoutSeconds = 4.0;
            var resent = false;
            while (true)
            {
                var timeSpan = DateTime.Now - now;
                var totalSeconds = timeSpan.TotalSeconds;
                if (totalSeconds > timeoutSeconds)
                {
                    return false;
                }

                if (!resent && totalSeconds > timeoutSeconds / 2.0)
                {
                    resent = true;
                    Registrator.SendRegComand(regCommand, this);
                }

                Thread.Sleep(100);
                // Pumping messages lets RegDataReceived run and replace paramsData during the
                // loop.
                Application.DoEvents();

                if (paramsData != null && (paramsData.DataB[channel] & mask) == expected)
                {
                    return true;
                }

                Progress.SetValue((decimal)totalSeconds, (decimal)timeoutSeconds);
            }
        }

        /// <summary>
        /// Index of the word that packs the length in its high byte and the delta in its low byte.
        /// </summary>
        protected virtual int ParamsChNum
        {
            get
            {
                return 45;
            }
        }

        private int DeviceLen()
        {
            if (paramsData != null)
            {
                // Example: word 0x0402 gives length 4 and delta 2. With no data or a length
                // outside 1..8, the default 4 is used.
                var length = paramsData.DataB[ParamsChNum] >> 8;
                if (length >= 1 && length <= 8)
                {
                    return length;
                }
            }

            return 4;
        }

        private int DeviceWaveLength()
        {
            return (DeviceLen() * 1000) / DeviceDelta();
        }

        private int DeviceDelta()
        {
            if (paramsData != null)
            {
                // Only 2 or 4 is accepted; anything else falls back to 2.
                var delta = paramsData.DataB[ParamsChNum] & 255;
                if (delta == 2 || delta == 4)
                {
                    return delta;
                }
            }

            return 2;
        }

        private void SyncDeviceParams()
        {
            // Nothing is sent when the device already reports the selected values.
            if (DeviceDelta() == selectedDelta && DeviceLen() == selectedLen)
            {
                return;
            }

            var isOk = false;
            if (isApplying)
            {
                return;
            }

            isApplying = true;
            var progressShown = Progress.Show("Setting acoustic parameters...", false);
            try
            {
                // Length goes first as command 0x300 + length and is checked in the high byte.
                // Delta follows only if that succeeded, as 0x400 + delta, and is checked in the
                // low byte.
                isOk = WriteParam(768 + selectedLen, ParamsChNum, selectedLen << 8, 0xFF00);
                if (isOk)
                {
                    isOk = WriteParam(1024 + selectedDelta, ParamsChNum, selectedDelta, 0x00FF);
                }
            }
            finally
            {
                isApplying = false;
                if (progressShown)
                {
                    Progress.Close();
                }
            }

            if (isOk)
            {
                return;
            }

            MessageBox.Show(string.Concat("Failed to set acoustic parameters. ",
                                          string.Format("Device delta: {0}, length: {1}", DeviceDelta(), DeviceLen())),
                            base.Planshet.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // After a failed write, the views are set back to what the device reports, for example
            // the defaults 2 and 2000 when no frame has arrived.
            ApplyAcoustics(DeviceDelta(), DeviceWaveLength());
        }

        private void ApplyAcoustics(int delta, int waveLength)
        {
            // Acts only when the sheet has exactly two acoustics. It clears the data, closes the
            // active acoustic window and gives both the same wave length and delta. The second
            // block starts right after the first: a start of 10 with wave length 2000 gives 2010.
            if (base.Planshet.Acoustics.Count == 2)
            {
                SendClearAllData();
                if (GlobalUI.ActiveAcousticWindow != null)
                {
                    GlobalUI.ActiveAcousticWindow.RealClose();
                }

                var acoustic = base.Planshet.Acoustics[0];
                var acoustic2 = base.Planshet.Acoustics[1];
                var waveStartChannel = acoustic.WaveStartChannel;
                acoustic.WaveLengthChannel = acoustic2.WaveLengthChannel = waveLength;
                acoustic.Delta = acoustic2.Delta = (decimal)delta;
                acoustic2.WaveStartChannel = waveStartChannel + waveLength;
                SendReRenderMainPanel();
            }
        }

        protected override void LoadClb()
        {
            base.LoadClb();
            SyncDeviceParams();
        }

        protected override void SetNumToDataB(RegData raw)
        {
            // Num is split across two words: the high 16 bits go in word 0 and the low 16 bits in
            // word 1.
            raw.DataB[0] = (ushort)(Num >> 16);
            raw.DataB[1] = (ushort)(Num & 0xFFFF);
        }

        protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
        {
            Num = br.ReadInt32();
            br.ReadSByte();
            br.ReadSByte();
            br.ReadSByte();
            var array = br.ReadBytes(32);
            Encoding.Unicode.GetString(array);
            // Jumps to byte offset 138, where two floats are stored as coefficients K0 and K1
            // under "Acoustic".
            br.BaseStream.Position = 138L;
            var first = br.ReadSingle();
            var second = br.ReadSingle();
            var name = "Acoustic";
            string[] valueNames = new string[2]
                                  {
                                      "K0", "K1"
                                  };

            double[] values = new double[2]
            {
                first,
                second
            };
            SetCnt(col, name, valueNames, values);
        }

        protected override void FillClb(ushort[] d)
        {
            // Copies words 52 to 179 of d into ClbData as little-endian 16-bit values. Indexes
            // past the end of d are skipped, and the bytes they would fill stay unchanged. ClbData
            // must hold 256 bytes for a full copy.
            using (var writer = new BinaryWriter(new MemoryStream(ClbData)))
            {
                var wordIndex = 0;
                while (wordIndex < 128)
                {
                    if (d.Length > wordIndex + 52)
                    {
                        writer.Write(d[wordIndex + 52]);
                    }

                    wordIndex++;
                }
            }
        }

        public override string DevName
        {
            get { return "ACT-60C"; }
        }

        protected override bool ISData(RegData rd)
        {
            // The low byte of word 37 is 0 for measurement frames and 1 for calibration frames.
            return (rd.DataB[37] & 0xFF) == 0;
        }

        protected override bool IsClb(RegData rd)
        {
            return (rd.DataB[37] & 0xFF) == 1;
        }
    }
}
