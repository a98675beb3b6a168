/*
 * Each new register frame is decoded into work modes and a waves configuration from its B words,
 * and both are pushed to one side-panel control held in a static field. That control is created
 * lazily by GetSidePanelControl, so frames that arrive before the panel is requested are decoded
 * and then dropped. Either decoded value can be null when the frame is too short or fails
 * validation.
 */
using Brideno;
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public partial class AKC_NPF_MAK_100CK : BasePlugin
    {
        static AKC_MAK_100CK_Control AKC_MAK_100CK_Control;
        public const int DataPos = 4000;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // Frames without new data are ignored, so the control keeps the last state it was
            // given.
            if (raw.HasNewData)
            {
                var workModes = GetAKC_MAK_100CK_WorkModes(raw.DataB);
                var wavesCfg = GetAKC_MAK_100CK_WavesCfg(raw.DataB);
                // SetState may receive null for either argument, since both decoders can return
                // null.
                if (AKC_MAK_100CK_Control != null)
                {
                    AKC_MAK_100CK_Control.SetState(wavesCfg, workModes);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private AKC_MAK_100CK_WavesCfg GetAKC_MAK_100CK_WavesCfg(ushort[] data)
        {
            //Отдельный разбор конфигурации спектров
            AKC_MAK_100CK_WavesCfg akC_MAK_100CK_WavesCfg = new AKC_MAK_100CK_WavesCfg();
            // Frames of 5000 words or fewer skip parsing and return the default config: type Four
            // (enum value 0) and four descriptors built from (false, false, 0).
            if (data.Length > 5000)
            {
                int i = 4092;
                // Word 4092 selects the layout: 0x5A gives Four, 0x5B gives Two and 0x5C gives
                // One; any other value rejects the whole configuration.
                ushort firstData = data[i];
                switch (firstData)
                {
                    case 0x5A:
                        akC_MAK_100CK_WavesCfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.Four;
                        break;
                    case 0x5B:
                        akC_MAK_100CK_WavesCfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.Two;
                        break;
                    case 0x5C:
                        akC_MAK_100CK_WavesCfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.One;
                        break;
                    default:
                        return null;
                }
                i = i + 1;
                // Words 4093 to 4096 hold one descriptor each. The high byte must be a WorkMode
                // value (0 to 5) and the low byte at most 7. For example, 0x0203 gives k=2 and
                // k2=3 and is accepted.
                for (int j = 0; j < 4; j++)
                {
                    ushort secondData = data[i + j];
                    int k = secondData >> 8;
                    int k2 = secondData & 0xFF;
                    if(!Enum.GetValues(typeof(AKC_MAK_100CK_WorkMode.WorkMode)).Cast<int>().ToList().Contains(k))
                        return null;
                    if (k2 <= 7)
                    {
                        // The constructor takes bit 15 as Key, bit 14 as Id, and bits 13 down to 7
                        // as WaveNumber, with bit 13 as its lowest bit.
                        akC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WaveDescriptors[j] = new AKC_MAK_100CK_WaveDescriptor(secondData);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return akC_MAK_100CK_WavesCfg;
        }

        /// <summary>
        /// The work modes in frame B: one per 10-word block below DataPos (address, then gain),
        /// laid out as AKC_NPF_MAK_MP reads them; null when the frame is shorter.
        /// </summary>
        private AKC_MAK_100CK_WorkMode[] GetAKC_MAK_100CK_WorkModes(ushort[] data)
        {
            if (data == null || data.Length < DataPos)
                return null;
            // There is one mode per 10-word block, so DataPos 4000 gives 400 modes. The other
            // eight words of each block are not read.
            var modes = new AKC_MAK_100CK_WorkMode[DataPos / 10];
            for (int i = 0; i < DataPos; i += 10)
                modes[i / 10] = new AKC_MAK_100CK_WorkMode { Adress = data[i], KU = data[i + 1] };
            return modes;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // Later calls return the same instance through the static field.
            if (AKC_MAK_100CK_Control == null)
            {
                AKC_MAK_100CK_Control = new AKC_MAK_100CK_Control()
                {
                    Tag = "Brideno.Plugins.AKC_NPF_MAK_100CK_XAML",
                };
            }

            return AKC_MAK_100CK_Control;
        }
    }

}
