/*
 * Shows a small dialog that sends depth-simulator settings (speed, direction, magnetic marks, mark
 * offset, sensor type and pulse counts) over an RS-485 line. The Set button calls SetParams, which
 * builds one combined binary packet in GetOneCmd from the current control values. If a V6
 * registrator is connected, the packet goes out as a TCP "rs485_send" message. Otherwise it is
 * written to CommonA485Exchange on a worker thread, which waits for an echo from the device. On
 * Load most control values are restored, and on FormClosing they are saved, under keys built from
 * the form caption and the control name.
 */
using Brideno;
using Brideno.Registrators;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    /// <summary>
    /// Управление генератором Ясона 
    /// </summary>
    public partial class TalrezoDepthImit : Form
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TalrezoDepthImit()
        {
            InitializeComponent();                                                 
        }

        /// <summary>
        /// Значение флага инициализации
        /// </summary>
        bool Inited = false;
      

        /// <summary>
        /// Установка обозначения направления 
        /// </summary>
        private void SetArrow()
        {
            // Both radio buttons are wired to the handler that calls this, so the label's glyph
            // follows the selected direction.
            string arrow = Up ? "\uf0e9" : "\uf0ea";
            Wing_label.Text = arrow;
        }

        public bool Up
        {
            get
            {
                return Up_radioButton.Checked;
            }
        }
        /// <summary>
        /// These read the controls' decimal values and cast them to int. The designer ranges keep
        /// them in bounds: Speed 0..10000, Nabeg -999..999, ImmImpCount 0..10,000,000 and
        /// ImpPerMCount 1..10000.
        /// </summary>
        public int Speed => (int)Speed_numericUpDown.Value;
        public bool MM => MM_checkBox.Checked;
        public int Nabeg => (int)Nabeg_numericUpDown.Value;
        public int ImmImpCount => (int)ImmImpCount_numericUpDown.Value;
        public int ImpPerMCount => (int)ImpPerMCount_numericUpDown.Value;
        private byte[] SpeedCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_Speed, Speed);
        private byte[] DirCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_Dir, Up ? (byte)1 : (byte)0);
        private byte[] MMCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_MM, MM ? (byte)1 : (byte)0);
        private byte[] NabegCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_Nabeg, Nabeg);
        private byte[] SensorCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_SensorType, SensorType_comboBox.SelectedIndex);
        /// <summary>
        /// This uses the 32-bit variant because the count can exceed 16 bits; the other values go
        /// through GetWriteValCmd.
        /// </summary>
        private byte[] ImmImpCountCmd => Talrezo.GetWriteValCmd32((byte)PacketCodesEgis.WritVal_ImmImpCount, ImmImpCount);
        private byte[] ImpPerMCountCmd => Talrezo.GetWriteValCmd((byte)PacketCodesEgis.WritVal_ImpPerMCount, ImpPerMCount);
        /// <summary>
        /// Builds a three-byte header (4, length 16, set-all code) followed by 16 data bytes. Five
        /// UInt16 fields take 10 bytes, ImmImpCount as an Int32 takes 4 and ImpPerMCount takes 2.
        /// Bytes past the 19th stay zero before CRC.Add_CRC8 is applied.
        /// </summary>
        private byte[] GetOneCmd()
        {
            var data = new byte[35];
            var str = new System.IO.MemoryStream(data);
            var bw = new System.IO.BinaryWriter(str);
            bw.Write((byte)4);    //ИДиВПБ 4
            bw.Write((byte)16);    //Длина  16
            bw.Write((byte)PacketCodesEgis.WritVal_SetOne);    //КОД Установить за один пакет
            bw.Write((UInt16)Speed);
            bw.Write((UInt16)(Up ? 1 : 0));
            bw.Write((UInt16)(MM ? 1 : 0));
            bw.Write((UInt16)SensorType_comboBox.SelectedIndex);
            // A negative offset wraps in the cast; for example -5 is written as 65531.
            bw.Write((UInt16)Nabeg);
            bw.Write(ImmImpCount);
            bw.Write((UInt16)ImpPerMCount);
            return CRC.Add_CRC8(data);
        }
        private async Task SetParams()
        {
            var cmds = new List<byte[]>();


            cmds.Add(SpeedCmd);
            cmds.Add(DirCmd);
            cmds.Add(MMCmd);
            cmds.Add(NabegCmd);
            cmds.Add(SensorCmd);
            cmds.Add(ImmImpCountCmd);
            cmds.Add(ImpPerMCountCmd);
            cmds.Clear();
            // After this point the list holds only the combined packet, so a single command is
            // sent.
            cmds.Add(GetOneCmd());


            // When a V6 registrator is connected, the command goes through it and no echo is
            // awaited. The direct RS-485 path below is used only when no V6 registrator is
            // connected.
            if (V6 != null)
            {
                Send485CmdsToV6(cmds);
                return;
            }

            if (!CommonA485Exchange.Connected)
            {
                await CommonA485Exchange.ConnectAsync();
            }
            if (CommonA485Exchange.Connected)
            {
                try
                {
                    // The blocking write, sleeps and reads run on the thread pool so the UI stays
                    // responsive. A TimeoutException from SendCmdsTH surfaces here after all three
                    // tries fail.
                    await Task.Run(() => SendCmdsTH(cmds));
                }
                catch (TimeoutException)
                {
                    MessageBox.Show("Не удалось установить режим, Ясон не ответил", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("Не удалось установить режим, нет связи с Ясоном", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Each command becomes its own "rs485_send" message carrying every byte of the command
        /// except the last one.
        /// </summary>
        private void Send485CmdsToV6(List<byte[]> cmds)
        {
            if (V6 == null) return;

            foreach (var cmd in cmds)
            {
                Brideno.V6TcpMessage message = new Brideno.V6TcpMessage("rs485_send");
                message.ByteData = new byte[cmd.Length - 1];
                for (int i = 0; i < message.ByteData.Length; i++)
                {
                    message.ByteData[i] = cmd[i];
                }
                V6.SendMessageToV6(message, true);
            }
        }
        /// <summary>
        /// Returns null either when no registrator is connected or when the current one is not a
        /// V6Registrator.
        /// </summary>
        private V6Registrator V6
        {
            get
            {
                if (!Registrator.CurrentConnected) return null;
                return Registrator.Current as V6Registrator;
            }
        }

        /// <summary>
        /// This takes object and casts it, so it returns silently if the argument is not a
        /// List&lt;byte[]&gt;.
        /// </summary>
        private static void SendCmdsTH(object prm)
        {
            var cmds = prm as List<byte[]>;
            if (cmds == null) return;
            if (CommonA485Exchange.Connected)
            {
                // The lock serializes this exchange with other users of the shared bus; the
                // initial 50 ms pause comes before the first write.
                lock (CommonA485Exchange.Mutex)
                {

                    System.Threading.Thread.Sleep(50);

                    foreach (var cmd in cmds)
                    {
                        bool ans_ok = false;

                        // Each command gets up to three tries. A timeout just starts the next try,
                        // and after three misses the exchange stops and the failure is passed to
                        // the caller.
                        for (int i = 0; i < 3; i++)
                        {
                            try
                            {
                                CommonA485Exchange.Write(cmd);
                                System.Threading.Thread.Sleep(50);

                                var ans = CommonA485Exchange.ReadBytes(4);
                                // The answer must repeat the command's first three bytes, and its
                                // fourth byte must equal the CRC8 of those three.
                                ans_ok = cmd[0] == ans[0] && cmd[1] == ans[1] && cmd[2] == ans[2] && Brideno.CRC.Calc_CRC8(ans, 3) == ans[3];          //Проверка эха
                                System.Threading.Thread.Sleep(50);
                                if (ans_ok)
                                    break;
                            }
                            catch (TimeoutException)
                            {

                            }
                        }
                        // The first command that fails all tries aborts the rest of the list.
                        if (!ans_ok)
                            throw new TimeoutException();
                    }
                }
            }
        }
        private async void Set_button_Click(object sender, EventArgs e)
        {
            await SetParams();
        }
        private void Up_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetArrow();
        }

        private void MM_checkBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void Speed_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private void Nabeg_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Escape closes the form, and the key is still passed on to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void TalrezoDepthImit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The sensor type and both pulse counts are not saved, so they are not restored on the
            // next open.
            UIUtils.SaveValue(Speed_numericUpDown, Text + Speed_numericUpDown.Name);
            UIUtils.SaveValue(Nabeg_numericUpDown, Text + Nabeg_numericUpDown.Name);
            UIUtils.SaveValue(MM_checkBox, Text + MM_checkBox.Name);
            UIUtils.SaveValue(Up_radioButton, Text + Up_radioButton.Name);
            UIUtils.SaveValue(Down_radioButton, Text + Down_radioButton.Name);
        }

        private void SensorType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ImmImpCount_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private void ImpPerMCount_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private async void TalrezoDepthImit_Load(object sender, EventArgs e)
        {
            UIUtils.LoadValue(Speed_numericUpDown, Text + Speed_numericUpDown.Name);
            UIUtils.LoadValue(Nabeg_numericUpDown, Text + Nabeg_numericUpDown.Name);
            UIUtils.LoadValue(MM_checkBox, Text + MM_checkBox.Name);
            UIUtils.LoadValue(Up_radioButton, Text + Up_radioButton.Name);
            UIUtils.LoadValue(Down_radioButton, Text + Down_radioButton.Name);
            // The sensor type is always reset to its first entry. SetArrow runs after the radio
            // buttons are restored so the glyph matches them.
            SensorType_comboBox.SelectedIndex = 0;
            SetArrow();

            // Connecting in advance happens only when no V6 registrator is present and the
            // configuration enables the common RS-485 exchange. SetParams still connects on demand
            // otherwise.
            if (V6 == null && Reg3Config.Instance.UseCommonA485 && !CommonA485Exchange.Connected)
            {
                await CommonA485Exchange.ConnectAsync();
            }

            Inited = true;
        }
    }
}
