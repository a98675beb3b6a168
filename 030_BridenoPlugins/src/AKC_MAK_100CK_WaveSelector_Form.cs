/*
 * A dialog for editing four wave descriptors and a wave-count choice. The caller loads values with
 * SetWavesCfg, shows the form, and after OK sets DialogResult.OK reads a new config back with
 * GetWavesCfg. Selector controls one to four map to descriptor slots 0 to 3 in both directions.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
   public partial class AKC_MAK_100CK_WaveSelector_Form : Form
   {
      public AKC_MAK_100CK_WaveSelector_Form()
      {
         InitializeComponent();
         // Selecting index 2 and then 0 leaves the combo on "One", which GetWavesCfg maps to the
         // One type.
         wavesCfgComboBox.SelectedIndex = 2;
         wavesCfgComboBox.SelectedIndex = 0;
      }

      public void SetWavesCfg(AKC_MAK_100CK_WavesCfg cfg)
      {
         // Reads slots 0 through 3, so the descriptor array needs at least four entries.
         wave1Selector.SetDescriptor(cfg.AKC_MAK_100CK_WaveDescriptors[0]);
         wave2Selector.SetDescriptor(cfg.AKC_MAK_100CK_WaveDescriptors[1]);
         wave3Selector.SetDescriptor(cfg.AKC_MAK_100CK_WaveDescriptors[2]);
         wave4Selector.SetDescriptor(cfg.AKC_MAK_100CK_WaveDescriptors[3]);
      }

      public AKC_MAK_100CK_WavesCfg GetWavesCfg()
      {
         AKC_MAK_100CK_WavesCfg cfg = new AKC_MAK_100CK_WavesCfg();
         // The cast throws InvalidCastException if a selector returns any other descriptor type.
         cfg.AKC_MAK_100CK_WaveDescriptors[0] = (AKC_MAK_100CK_WaveDescriptor)wave1Selector.GetDescriptor();
         cfg.AKC_MAK_100CK_WaveDescriptors[1] = (AKC_MAK_100CK_WaveDescriptor)wave2Selector.GetDescriptor();
         cfg.AKC_MAK_100CK_WaveDescriptors[2] = (AKC_MAK_100CK_WaveDescriptor)wave3Selector.GetDescriptor();
         cfg.AKC_MAK_100CK_WaveDescriptors[3] = (AKC_MAK_100CK_WaveDescriptor)wave4Selector.GetDescriptor();
         // Combo indexes 0, 1 and 2 follow the item order One, Two, Four. Any other index leaves
         // the new config's default type.
         switch (wavesCfgComboBox.SelectedIndex)
         {
            case 0:
               cfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.One;
               break;
            case 1:
               cfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.Two;
               break;
            case 2:
               cfg.WavesCfgType = AKC_MAK_100CK_WavesCfg.AKC_MAK_100CK_WavesCfgType.Four;
               break;
         }
         return cfg;
      }

      private void okButton_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
         Close();
      }

      private void cancelButton_Click(object sender, EventArgs e)
      {
         // Closes without setting DialogResult, unlike OK.
         Close();
      }

      private void wavesCfgComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
