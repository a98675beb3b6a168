/*
 * Switches a device between two operating variants, decodes four per-channel mode records from raw
 * registration data, and sends mode and transmit commands through AksAsm.Current. StartRegistring
 * asks the user to pick a variant and updates the side panel. It then sends a 0x83D6 command and,
 * about five seconds later, a 0x83D7 command, and finally calls SwitchVCMode to retune acoustic
 * gain conditions and road visibility. ChannelsCalculated fills Modes and TransModes and refreshes
 * the side panel control. That control exists only after GetSidePanelControl, so StartRegistring,
 * which uses ctrl without a null check, needs that call first.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_AKSH_3VAR : BasePlugin
    {
        /// <summary>
        /// Set in Activate, so it points at the most recently activated instance.
        /// </summary>
        public static AKC_AKSH_3VAR Current;
        /// <summary>
        /// Static and shared by every instance; it stays null until GetSidePanelControl creates it.
        /// </summary>
        private static AKC_AKSH_3VAR_Control ctrl;
        /// <summary>
        /// Indexed by the gain channel value 0..3 and holds the transmitter channel value 0..15
        /// last read for that gain.
        /// </summary>
        public int[] TransModes = new int[4];
        private AKC_AKSH_Mode[] _modes = new AKC_AKSH_Mode[4];

        /// <summary>
        /// Builds a 15-word command: the header 0x83D7, 0, 12, then four 3-word groups of
        /// 0x100+gain, gain&lt;&lt;8 and 0. For gain 2 each group is 0x102, 0x200, 0. In the byte
        /// layout ChannelsCalculated decodes, this reads as Izl 1, Ku1 2, Ku2 2, Per 0.
        /// </summary>
        public int[] GetGainVchCmd(int gain)
        {
            return new int[] {0x83D7, 0, 12, 0x100 + gain, gain << 8, 0, 0x100 + gain, gain << 8, 0, 0x100 + gain, gain << 8, 0, 0x100 + gain, gain << 8, 0};
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            string chan_left;

            Brideno.Dialogs.OneItemSelectDlg dlg;
            string[] items;
            items = new string[] {HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14494), HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14510)};
            dlg = new Brideno.Dialogs.OneItemSelectDlg(items);
            dlg.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14532);

            dlg.ShowDialog();
            chan_left = dlg.SelectedItem.ToString();
            bool vch;
            // The variant flag is true only when the second offered item is chosen.
            vch = chan_left == HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14510);
            int[] vch_cmd = new int[] { 0x83D6, 0, 4, 0, 1, 8, 9};
            // This default matrix request is sent in the first variant; the second variant
            // replaces it with the gain-based command.
            int[] cmd_akc = new int[] { 0x83D7, 0, 12, 259, 768, 0, 0, 0, 0, 0, 0, 1792, 0, 0, 0x0D00 }; //запрашиваем обновление матрицы
            ctrl.SwitchVCMode(vch);
            int gain;
            if (vch)
            {
                gain = 3;
                // Gain falls back to 3 unless the first mode record has been decoded; the length
                // check keeps an empty array assigned through Modes from throwing.
                if (Modes.Length != 0 && Modes[0] != null)
                {
                    gain = Modes[0].Ku1;
                }
                UIUtils.SetValue(ctrl.Gain_numericUpDown, gain);
                cmd_akc = GetGainVchCmd(gain);
            }
            // Progress.Close is called in the finally block only when this returned true.
            bool load = Progress.Show("Нажмите Ок для обновления режима работы АК с компьютера" + chan_left, true);
            try
            {
                ctrl.Enabled = false;
                AksAsm.Current.SendCmd(vch_cmd);
                // Pauses 50 × 100 ms, about five seconds, between the two commands while still
                // pumping window messages so the UI keeps redrawing.
                for (int i = 0; i < 50; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }
                AksAsm.Current.SendCmd(cmd_akc);
            }
            finally
            {
                //разблокируем панель
                ctrl.Enabled = true;
                if (load)
                {
                    Progress.Close();
                }
            }

            // Runs after both commands are sent, so the plot layout changes only once the device
            // has been told the new variant.
            SwitchVCMode(vch);
        }


        /// <summary>
        /// In the second variant, two acoustics get the first pair of gain conditions and two roads
        /// are hidden; otherwise the alternate conditions apply and the roads are shown. The roads
        /// are then reordered and the main panel redrawn.
        /// </summary>
        public void SwitchVCMode(bool vch)
        {
            string condition;
            if (vch == true)
            {
                condition = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14664);
            }
            else
            {
                condition = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14626);
            }
            SetGainCondition(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14612), condition);
            SetGainCondition(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14738), vch ? HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14790) : HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14752));
            SetRoadVisible(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14864), vch == false);
            SetRoadVisible(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14878), vch == false);
            base.Planshet.Roads.OrderRoads();
            SendReRenderMainPanel();
        }

        /// <summary>
        /// Only the first acoustic with a matching name is changed; an unknown name is ignored.
        /// </summary>
        private void SetGainCondition(string gain_channel, string value)
        {
            Acoustic akustik;
            akustik = base.Planshet.Acoustics.FirstOrDefault(delegate (Acoustic a2)
            {
                return a2.Name == gain_channel;
            });
            if (akustik != null)
            {
                akustik.GainCondition = value;
            }
        }

        private void SetRoadVisible(string name, bool val)
        {
            Acoustic akustik;
            akustik = base.Planshet.Acoustics.FirstOrDefault(delegate (Acoustic a2)
            {
                return a2.Name == name;
            });
            if (akustik != null)
            {
                // Road is 1-based, so Road 3 with only 2 roads returns here instead of indexing
                // past the end.
                if (base.Planshet.Roads.Count <= akustik.Road - 1)
                {
                    return;
                }
                base.Planshet.Roads[akustik.Road - 1].Visible = val;
            }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
        }

        public override object GetSidePanelControl()
        {
            // Each call creates a new control and replaces the shared static one.
            ctrl = new AKC_AKSH_3VAR_Control();
            return ctrl;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (raw.HasNewData == false)
            {
                return;
            }
            if (AksAsm.AsmTable == null)
                return;
            // Four three-word records start at 0x11AA; record i starts at 0x11AA + 3i, so record 2
            // reads words 0x11B0 to 0x11B2.
            int address = 0x11AA;
            for (int i = 0; i < 4; i++)
            {
                int[] rawrowi;
                int shift = address + (i * 3);
                rawrowi = new int[3];
                for (int j = 0; j < 3; j = j + 1) {
                    rawrowi[j] = raw.DataB[shift + j];
                }

                // The first word's high byte is Izl and its low byte Ku1. The second word's high
                // byte is Ku2 and its low byte Per. The third word's high byte is Fr, and its low
                // byte is not used.
                int izl = rawrowi[0] >> 8;
                int ku1 = rawrowi[0] & 0xff;
                int ku2 = rawrowi[1] >> 8;
                int per = rawrowi[1] & 0xff;
                int fr = rawrowi[2] >> 8;
                // An out-of-range record leaves that slot with its previous value, which may be
                // null.
                if (izl > 1 || ku1 > 3 || ku2 > 3 || per > 4 || fr > 15)
                    continue;
                AKC_AKSH_Mode mode = new AKC_AKSH_Mode();
                mode.Izl = izl;
                mode.Ku1 = ku1;
                mode.Per = per;
                mode.Ku2 = ku2;
                mode.Fr = fr;
                Modes[i] = mode;

            }
            Int32? gain;
            Int32? trans1;
            // Both values are null when the channel is missing or outside 0..3 and 0..15
            // respectively.
            gain = GetChannelValue(data, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14892), 3); //усиление
            trans1 = GetChannelValue(data, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14922), 15);
            if (gain.HasValue && trans1.HasValue)
            {
                // The 0..3 limit on gain keeps this index inside the four-element array.
                TransModes[gain.Value] = trans1.Value;
            }
            // All returns true on an empty array, which is why the length is also checked below.
            bool allModes = Modes.All(delegate (AKC_AKSH_Mode m)
            {
                return m != null;
            });
            string text = "";
            if (allModes && Modes.Length == 4)
            {
                text = text + Modes[0].ToShortString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1020);
                text = text + Modes[1]?.ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1020);
                text = text + Modes[2]?.ToString() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(1020);
                text = text + Modes[3]?.ToString();
            }
            if (ctrl != null)
            {
                // Selecting modes is allowed only once all four records are decoded, while the
                // transmit button is enabled whenever new data arrives.
                ctrl.SelectModes_button.Enabled = allModes;
                ctrl.Modes_label.Text = text;
                ctrl.SetTransmitMode_button.Enabled = true;
            }
        }

        /// <summary>
        /// Appends each mode's ToCmd words after the 0x83D7, 0, 12 header, so modes needs four
        /// non-null entries. Modes is cleared even if no command was sent, and the panel then waits
        /// for a fresh decode.
        /// </summary>
        public void SetModes(AKC_AKSH_Mode[] modes)
        {
            List<int> cmd;
            cmd = new List<int>();
            cmd.AddRange(new int[] {0x83D7, 0, 12});
            for (int i2 = 0; i2 < 4; i2++)
            {
                cmd.AddRange((modes[i2]).ToCmd());
            }
            if (AksAsm.Current != null)
            {
                AksAsm.Current.SendCmd(cmd.ToArray());
            }
            for (int i = 0; i < Modes.Length; i++)
            {
                Modes[i] = null;
            }
        }

        /// <summary>
        /// With the four TransModes values this gives a 7-word command laid out like vch_cmd in
        /// StartRegistring.
        /// </summary>
        public void SetTransModes(int[] modes)
        {
            List<int> cmd;
            cmd = new List<int>();
            cmd.AddRange(new int[] {0x83D6, 0, 4});
            cmd.AddRange(modes);
            if (AksAsm.Current != null)
            {
                AksAsm.Current.SendCmd(cmd.ToArray());
            }
        }

        private Int32? GetChannelValue(RegistredData rdata, string chanel_name, int max)
        {
            if (rdata.Chanels.ContainsKey(chanel_name)) // Проверяем есть ли ключ "chanel_name" в Словаре.
            {
                int chanel_value; // Объявляем переменую в которую положим значение из Словаря.
                chanel_value = (int)rdata.Chanels[chanel_name]; // Получаем значение из Словаря.
                if (chanel_value >= 0 && chanel_value <= max) // Диапазон значений 0..max.
                {
                    return new Int32?(chanel_value); // Возвращаем это значение если все условия выполнены.
                }
            }
            return default(Int32?); // Если не выполняться условия из if, функция, которая используется в качестве метода, вернёт это значение.
        }

        /// <summary>
        /// Code elsewhere in this class indexes slots 0..3 directly, so a replacement array should
        /// have four elements.
        /// </summary>
        public AKC_AKSH_Mode[] Modes
        {
            get
            {
                return this._modes;
            }
            set
            {
                this._modes = value;
            }
        }

        public AKC_AKSH_3VAR()
        {
        }
    }
}
