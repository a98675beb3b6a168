/*
 * Plugin that decodes a raw ushort register block into a table of work modes and a wave
 * configuration, then hands both to one side-panel control. The control is kept in a static field,
 * so every instance shares it. RegDataReceived decodes only when the block has new data. Until
 * GetSidePanelControl has been called there is no control, and decoded results are dropped.
 */
using System.Windows.Forms;
using Brideno;
namespace Brideno.Plugins
{
    public class AKC_NPF_MAK_MP:BasePlugin
    {
        private static AKC_MAK_MP_Control _form = null;
        public const int DataPos = 4000;

      
        public override void RegDataReceived(RegData raw)
        {
            if (raw.HasNewData)
            {
                // Analyze reads up to index 3994, so the block must hold at least 3995 words.
                var modes=Analyze((ushort[])raw.DataB);
                var cfg=AnalyzeCfg((ushort[])raw.DataB);
                // The cfg passed on is null whenever AnalyzeCfg rejects the configuration words.
                if(_form!=null)
                    _form.SetState(cfg, modes);
            }
          
        }


        private AKC_MAK_MP_WavesCfg AnalyzeCfg(ushort[] a)
        {
            var r = new AKC_MAK_MP_WavesCfg();
            // A block of 5000 words or fewer gives an empty default cfg, not null.
            if (a.Length <= 5000) return r;
            var i = 4092;
            int v2 = a[i];
            // The word at 4092 picks the configuration type. Any value other than the three listed
            // makes the whole result null.
            switch (v2)
            {
                case 0x5a:
                    r.WavesCfgType = AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Four;
                    break;
                case 0x5b:
                    r.WavesCfgType = AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Two;
                    break;
                case 0x5c:
                    r.WavesCfgType = AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.One;
                    break;
                default:return null;
            }
            i++;
            // Words 4093..4096 each hold one descriptor: the high byte is an emitter of 0..5 and
            // the low byte a receiver of 0..7. For example, 0x0102 passes, while 0x0608 makes the
            // result null.
            for (var j = 0; j < 4; j++)
            {
                var v3 = a[i + j];
                var v4 = v3 >> 8;
                var v5 = v3&0xFF;
                if (v4 > 5)
                    return null;
                if (v5 > 7)
                    return null;
                r.AKC_MAK_MP_WaveDescriptors[j] = new AKC_MAK_MP_WaveDescriptor(v3);
            }
            return r;
        }

        AKC_MAK_MP_WorkMode[] Analyze(ushort[] a)
        {
            // Builds 400 modes, one per 10-word record. Only the first five words of each record
            // are read.
            var r = new AKC_MAK_MP_WorkMode[DataPos / 10];
            for (var i = 0; i < 4000; i += 10)
            {
                var modeIndex = i / 10;
                r[modeIndex] = new AKC_MAK_MP_WorkMode();

                r[modeIndex].Adress = a[i];
                r[modeIndex].KU = a[i + 1];
                r[modeIndex].KUx = a[i + 2];
                r[modeIndex].PeriodCount = a[i + 3];
                r[modeIndex].Freq = a[i + 4];
            }
            return r;
        }

        public override object GetSidePanelControl()
        {
            // Created once on first request and reused afterwards.
            if (_form == null)
            {
                AKC_MAK_MP_Control frm = new AKC_MAK_MP_Control();
                frm.Tag = "АКУ-МАК-МП";
                _form = frm;
            }
            return _form;
        }
    }
}
