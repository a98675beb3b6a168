using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// The MAK-MP wave set dialog that AKC_MAK_MP_Control opens: the wave count and four wave
    /// selectors, in the form of the MAK-100CK wave selector.
    /// </summary>
    public class AKC_MAK_MP_WaveSelector_Form : Form
    {
        private readonly ComboBox wavesCfgComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly AKC_MAK_MP_WAVE_SELECTOR_Control[] selectors = new AKC_MAK_MP_WAVE_SELECTOR_Control[4];

        public AKC_MAK_MP_WaveSelector_Form()
        {
            Text = "Waves";
            AutoSize = true;
            var table = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
            for (int i = 0; i < selectors.Length; i++)
            {
                selectors[i] = new AKC_MAK_MP_WAVE_SELECTOR_Control();
                table.Controls.Add(selectors[i]);
            }
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            wavesCfgComboBox.Items.AddRange(new object[] { "One", "Two", "Four" });
            wavesCfgComboBox.SelectedIndex = 0;
            Controls.Add(table);
            Controls.Add(wavesCfgComboBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void SetWavesCfg(AKC_MAK_MP_WavesCfg cfg)
        {
            for (int i = 0; i < selectors.Length; i++)
                selectors[i].SetDescriptor(cfg.AKC_MAK_MP_WaveDescriptors[i]);
            if (cfg.WavesCfgType == AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Two) wavesCfgComboBox.SelectedIndex = 1;
            else if (cfg.WavesCfgType == AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Four) wavesCfgComboBox.SelectedIndex = 2;
        }

        public AKC_MAK_MP_WavesCfg GetWavesCfg()
        {
            var cfg = new AKC_MAK_MP_WavesCfg();
            for (int i = 0; i < selectors.Length; i++)
                cfg.AKC_MAK_MP_WaveDescriptors[i] = selectors[i].GetDescriptor();
            cfg.WavesCfgType = wavesCfgComboBox.SelectedIndex == 1 ? AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Two
                : wavesCfgComboBox.SelectedIndex == 2 ? AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.Four
                : AKC_MAK_MP_WavesCfg.AKC_MAK_MP_WavesCfgType.One;
            return cfg;
        }
    }
}
