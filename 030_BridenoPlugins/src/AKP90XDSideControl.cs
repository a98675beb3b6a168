/*
 * A WPF side panel lets the user pick two gain codes, each with an auto flag, and a receive mode,
 * then sends the chosen value to the registrator as a command. SetDataState fills the selectors
 * from named channel values in RegistredData. It does this only when the error channel reads
 * exactly zero and all five setting channels are present. It raises PropertyChanged for each
 * property because the properties themselves do not notify, then latches so later data no longer
 * overwrites the selection. Each button handler packs a gain code (with its auto bit) or a mode
 * value into the high byte of the low word and passes it to SendCmd, which prefixes the last
 * module table command. The control is its own DataContext.
 */
using Brideno.Registration;
using Brideno.Registrators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    public partial class AKP90XDSideControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by a SetDataState call that gets through all its checks; once true, every later
        /// call returns immediately, so channel data seeds the selectors at most once per control.
        /// </summary>
        private bool DataStateApplied;
        /// <summary>
        /// A single static table serves every instance: Name is what the list shows through
        /// ToString and Code is what is sent. Index equals Code for each entry, but the name is not
        /// the code, for example code 3 shows "5".
        /// </summary>
        private static AKP90XDSideControl.GainItem[] _GainItems = new AKP90XDSideControl.GainItem[8]
        {
            new AKP90XDSideControl.GainItem()
            {
                Name = "0",
                Code = 0
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "1",
                Code = 1
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "2",
                Code = 2
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "5",
                Code = 3
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "10",
                Code = 4
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "20",
                Code = 5
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "50",
                Code = 6
            },
            new AKP90XDSideControl.GainItem()
            {
                Name = "100",
                Code = 7
            }
        };

        public AKP90XDSideControl.GainItem[] GainItems
        {
            get
            {
                // Returns the shared static array itself, not a copy, so an item selected in one
                // control is the same object seen by every other.
                return AKP90XDSideControl._GainItems;
            }
        }

        public void SetDataState(RegistredData data)
        {
            if (this.DataStateApplied)
                return;
            // Continues only when k_akp_err is present and exactly 0.0: a missing channel gives
            // null, which fails HasValue, and any nonzero value also returns without latching, so
            // the next data set is tried again.
            double? val = this.GetVal(data, "k_akp_err");
            double num = 0.0;
            if (!(val.GetValueOrDefault() == num & val.HasValue))
                return;
            double? monoGain = this.GetVal(data, "k_akp_gmak");
            double? monoAutoChannel = this.GetVal(data, "k_akp_gmak_aku");
            double? dipGain = this.GetVal(data, "k_akp_gdak");
            double? dipAutoChannel = this.GetVal(data, "k_akp_gdak_aku");
            double? receiveModeValue = this.GetVal(data, "k_akp_rmak");
            // If any of the five setting channels is missing, nothing is changed and
            // DataStateApplied stays false.
            if (!monoGain.HasValue || !dipGain.HasValue || (!receiveModeValue.HasValue || !monoAutoChannel.HasValue) || !dipAutoChannel.HasValue)
                return;
            val = monoAutoChannel;
            num = 0.0;
            // Any value above zero counts as auto, for example 1.0 gives true, while 0.0 or a
            // negative value gives false.
            this.MonoAuto = val.GetValueOrDefault() > num & val.HasValue;
            this.OnPropertyChanged("MonoAuto");
            // Truncates the channel value to int and matches it against Code, for example 3.9
            // becomes 3 and selects the item shown as "5". A value outside 0–7 matches no item and
            // leaves SelectedMonoGain null.
            this.SelectedMonoGain = this.GainItems.FirstOrDefault<AKP90XDSideControl.GainItem>((Func<AKP90XDSideControl.GainItem, bool>)(i =>
           {
               int code = i.Code;
               double? gain = monoGain;
               double valueOrDefault = gain.GetValueOrDefault();
               int gainCode = (int)valueOrDefault;
               return code == gainCode & gain.HasValue;
           }));
            this.OnPropertyChanged("SelectedMonoGain");
            val = dipAutoChannel;
            num = 0.0;
            this.DipAuto = val.GetValueOrDefault() > num & val.HasValue;
            this.OnPropertyChanged("DipAuto");
            this.SelectedDipGain = this.GainItems.FirstOrDefault<AKP90XDSideControl.GainItem>((Func<AKP90XDSideControl.GainItem, bool>)(i =>
           {
               int code = i.Code;
               double? gain = dipGain;
               double valueOrDefault = gain.GetValueOrDefault();
               int gainCode = (int)valueOrDefault;
               return code == gainCode & gain.HasValue;
           }));
            this.OnPropertyChanged("SelectedDipGain");
            // The loop does not break, so if several keys map to the same value the last one is
            // selected. If no key matches, the previous selection stays.
            foreach (KeyValuePair<string, int> receiveMode in this.ReceiveModes)
            {
                if (receiveMode.Value == (int)receiveModeValue.Value)
                {
                    this.SelectedReceiveMode = receiveMode.Key;
                    this.OnPropertyChanged("SelectedReceiveMode");
                }
            }
            this.DataStateApplied = true;
        }

        /// <summary>
        /// A missing channel comes back as an empty double? rather than 0, so callers can tell
        /// absence from a real zero.
        /// </summary>
        private double? GetVal(RegistredData data, string name)
        {
            if (data.Chanels.ContainsKey(name))
                return new double?(data.Chanels[name]);
            return new double?();
        }

        public string SelectedReceiveMode { get; set; }

        public GainItem SelectedMonoGain { get; set; }

        public GainItem SelectedDipGain { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copies the handler into a local before the null check, so an unsubscribe between the
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Dictionary<string, int> ReceiveModes { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// modes is stored by reference and must not be null, because Count is read directly. Both
        /// gains default to code 0, and the first key becomes the default mode. DataContext is set
        /// last, so the first binding pass sees these defaults.
        /// </summary>
        public AKP90XDSideControl(Dictionary<string, int> modes)
        {
            this.InitializeComponent();
            this.SelectedMonoGain = this.GainItems[0];
            this.SelectedDipGain = this.GainItems[0];
            this.ReceiveModes = modes;
            if (this.ReceiveModes.Count > 0)
                this.SelectedReceiveMode = this.ReceiveModes.Keys.FirstOrDefault<string>();
            this.DataContext = this;
        }

        public void SetTime(DateTime t)
        {
            // Formats with the current culture's short date and long time; ToolTime does not
            // notify on its own, so the change is raised here.
            this.ToolTime = t.ToShortDateString() + " " + t.ToLongTimeString();
            this.OnPropertyChanged("ToolTime");
        }

        /// <summary>
        /// Plain auto-properties with no notification: code that changes MonoAuto or DipAuto must
        /// raise PropertyChanged itself, as SetDataState does.
        /// </summary>
        public bool MonoAuto { get; set; }

        public bool DipAuto { get; set; }

        public string ToolTime { get; set; }

        private void SetMonoGainButton_Click(object sender, RoutedEventArgs e)
        {
            // Example: code 4 with auto on gives 4 | 128 = 132, and shifted left by 8 that is
            // 33792 (0x8400), which is sent after 18496.
            AKP90XDSideControl.SendCmd(18496, this.SelectedMonoGain.GetCodeParam(this.MonoAuto) << 8);
        }

        private void SetDipGainButton_Click(object sender, RoutedEventArgs e)
        {
            AKP90XDSideControl.SendCmd(18497, this.SelectedDipGain.GetCodeParam(this.DipAuto) << 8);
        }

        private void SetModeButton_Click(object sender, RoutedEventArgs e)
        {
            // Returns without sending when nothing is selected or the selected key is no longer in
            // ReceiveModes, so the indexer below cannot miss.
            if (this.SelectedReceiveMode == null || !this.ReceiveModes.ContainsKey(this.SelectedReceiveMode))
                return;
            AKP90XDSideControl.SendCmd(18501, this.ReceiveModes[this.SelectedReceiveMode] << 8);
        }

        public static void SendCmd(params int[] vals)
        {
            // Each value becomes "0x" plus eight upper-case hex digits, and values are joined by
            // spaces between the fixed markers. For example, SendCmd(18496, 33792) appends "0x1234
            // 0x5678 0x00004840 0x00008400 0xFFFF" to KaskadAsmUniversal.LastTableCmd, the table
            // string stored by MeltelinAKSAsm.SendAsmToVulcan.
            Registrator.SendRegComand(new RegCommand(KaskadAsmUniversal.LastTableCmd + " 0x1234 0x5678 " + string.Join(" ", vals.Select<int, string>((Func<int, string>)(v => "0x" + v.ToString("X8")))) + " 0xFFFF"), (object)null);
        }
        
        public class GainItem
        {
            public string Name { get; set; }

            public int Code { get; set; }

            public override string ToString()
            {
                return this.Name;
            }

            public int GetCodeParam(bool auto)
            {
                // Sets bit 7 (128) for auto; the codes in the table use only bits 0–2, so the flag
                // never overlaps a code.
                if (auto)
                    return this.Code | 128;
                return this.Code;
            }
        }
    }
}
