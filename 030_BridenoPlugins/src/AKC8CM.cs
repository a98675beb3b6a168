/*
 * Plugin that decodes each incoming register frame for display and further handling.
 * RegDataReceived passes the frame to the base handler, fills the side-panel status control from
 * fixed word positions, and then replaces the frame's data with a new array. That array holds
 * eight channels, each unpacked from 96 words into 6-bit samples. EditPrm edits the depth step and
 * time mode, saves them to the shared parameter file and pushes them to the device.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
    public class AKC8CM : VAK32
    {        
        /// <summary>
        /// Holds the panel that receives status updates until GetSidePanelControl replaces it.
        /// </summary>
        private AKC8CM_Status_Control m_StatusCtrl = new AKC8CM_Status_Control();

        public override object GetSidePanelControl()
        {
            // A new control replaces this instance's one on each call, so RegDataReceived updates
            // only the panel this instance returned last.
            m_StatusCtrl = new AKC8CM_Status_Control();
            return m_StatusCtrl;
        }

        /// <summary>
        /// Needs at least 51 words. Words 33–39 form a 14-byte ASCII string with trailing NULs
        /// removed. Words 43–50 are shown as numbers, with the last one decoded by GetSdErrStatus.
        /// </summary>
        private Dictionary<string, string> GetItems(ushort[] RealData)
        {
            Dictionary<string, string> e = new Dictionary<string, string>();

            MemoryStream bs = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(bs);
            for (int i = 0; i < 7; i++)
                wr.Write(Brideno.LIS.Swap(RealData[33 + i]));
            string s = Encoding.ASCII.GetString(bs.ToArray()).TrimEnd('\0');
            e.Add("№ АКС", s);
            e.Add("ОЗУ", string.Format("{0}%", RealData[43]));
            e.Add("ОС1", $"{RealData[44]}%");
            e.Add("ОС2", string.Format("{0}%", RealData[45]));
            e.Add("ОС3", string.Format("{0}%", RealData[46]));                   
            e.Add("ВС1", string.Format("{0}", RealData[47]));
            e.Add("ВС2", string.Format("{0}%", RealData[48]));
            e.Add("ВС3", string.Format("{0}%", RealData[49]));
            e.Add("SD", GetSdErrStatus(RealData[50]));
            return e;
        }

        public override void RegDataReceived(RegData raw)
        {
            // The base handler and the status panel both read the frame before its DataB is
            // replaced below.
            base.RegDataReceived(raw);
            ushort[] RealData = raw.DataB;
            if (m_StatusCtrl != null)
                m_StatusCtrl.SetValues(GetItems(RealData));
            var am = MakeNewDataB(raw, 6000);
            // Each channel starts at one of these word offsets. Consecutive offsets in each group
            // of four are 119 apart, and the last block ends at 959+96 = 1055 words.
            int[] offs = new int[]
            {
                90, 209, 328, 447, 602, 721, 840, 959,
            };
            for (int n = 0; n < offs.Length; n++)
            {
                int offset = offs[n];
                var a = GetChannelArr(raw.DataB, offset);
                for (int i = 0; i < a.Length; i++)
                    am[3000 + i + n*300] = a[i];
            }
            // This must stay after the loop, because GetChannelArr reads the original raw.DataB.
            raw.DataB = am;
            return;
        }

        private ushort[] GetChannelArr(ushort[] arr, int start)
        {
            ushort[] rev = new ushort[96];
            for (int i = 0; i < rev.Length; i++)
                rev[i] = arr[i + start];
            return RevertArr(rev);
        }

        /// <summary>
        /// Reads all bits most-significant first and packs every six into one value. For example,
        /// word 0x8400 starts with bits 100001, which gives 33. Bits left over after the last full
        /// group are dropped. 96 words give 1536 bits and exactly 256 values.
        /// </summary>
        private ushort[] RevertArr(ushort[] arr)
        {
            List<ushort> revert = new List<ushort>();
            List<int> temp = new List<int>(), list = new List<int>();
            for (int i = 0; i < arr.Length; i++)
            {
                int e = arr[i];
                for (int k = 0; k < 16; k++)
                    temp.Add((e >> (15 - k)) & 1);
            }

            for (int j = 0; j < temp.Count; j++)
            {
                list.Add(temp[j]);
                if (list.Count != 6)
                    continue;
                int packed = 0;

                for (int l = 0; l < 6; l++)
                    packed |= list[l] << (5 - l);
                
                revert.Add((ushort)packed);
                list.Clear();
            }
            return revert.ToArray();
        }
        protected override byte HeadCode
        {
            get { return 0; }
        }

        protected override string PrmName
        {
            get { return "VAK32_Parameters.xml"; }
        }

        protected override bool HasPrmMenu
        {
            get { return true; }
        }

        protected override void EditPrm()
        {
            AKC8CMParams prm1 = new AKC8CMParams();
            prm1.DepthStep = VAK32Prm.DepthStep;
            prm1.ModeByTime = VAK32Prm.ModeByTime;
            // The form edits a clone, so the values are copied back only on OK.
            ConfigForm frm = new ConfigForm(prm1.CloneXml(), false, PropertySort.NoSort);
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            prm1 = frm.SelectedObject as AKC8CMParams;
            VAK32Prm.DepthStep = prm1.DepthStep;
            VAK32Prm.ModeByTime = prm1.ModeByTime;
            // The values are saved before they are sent, so the file matches what the device
            // receives.
            VAK32Prm.SaveAsXml(PrmFile);
            VulcanRegistrator rg = Registrator.Current as VulcanRegistrator;
            if (rg != null)
                rg.SendDepthStep = VAK32Prm.DepthStep;
            // Runs after SendDepthStep is updated, so the command buffer carries the new step.
            SendCmdBuf();
        }
        public class AKC8CMParams
        {
            private int _depthStep;
            private bool _modeByTime;

            /// <summary>
            /// Limiter restricts the step to 1–100 cm, and the constructor defaults it to 1.
            /// </summary>
            [TypeConverter(typeof(LimitedInt32Converter))]
            [DisplayName("Шаг записи глубины, см")]
            [Limiter(Min = 1, Max = 100)]
            public int DepthStep
            {
                get { return _depthStep; }
                set { _depthStep = value; }
            }

            [TypeConverter(typeof(BooleanTypeConverter))]
            [DisplayName("Режим 'По времени'")]
            public bool ModeByTime
            {
                get
                {
                    return _modeByTime;
                }
                set
                {
                    _modeByTime = value;
                }
            }

            public AKC8CMParams()
            {                
                _depthStep=1;
            }
        }        
    }
}
