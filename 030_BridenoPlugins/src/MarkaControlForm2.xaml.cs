/*
 * A panel that sends control commands through Marka.SentCmdVer2 and binds to itself, so the XAML
 * can edit the values in Gains. Each button sends a fixed pair of command numbers. The gain
 * buttons also send one data word built from a gain.
 */
using Brideno.Registration;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    /// <summary>
    /// Логика взаимодействия для MarkaControlForm2.xaml
    /// </summary>
    public partial class MarkaControlForm2 : UserControl
    {
        public MarkaGains Gains { get; }

        public MarkaControlForm2(MarkaGains gains)
        {
            InitializeComponent();
            this.Gains = gains;
            this.DataContext = this;
        }

        /// <summary>
        /// Scales a gain of 0..1200 to a 12-bit code of 0..4095 and truncates it. For example, 600
        /// gives 2047.5, which becomes 2047. A negative gain makes the decimal-to-ushort cast throw
        /// OverflowException.
        /// </summary>
        private ushort GainToCode(decimal gain) => (ushort)(gain * 4095 / 1200);

        /// <summary>
        /// The on/off buttons send an empty payload.
        /// </summary>
        private void U_GEN_ON_Button_Click(object sender, RoutedEventArgs e)
        {
            // Вкл Контроля V = 32 (20 hex)
            Marka.SentCmdVer2(0x3D00, 0x20, new ushort[] { });
        }

        private void U_GEN_OFF_Button_Click(object sender, RoutedEventArgs e)
        {
            // Выкл Контроля V = 34 (22 hex)
            Marka.SentCmdVer2(0x3E00, 0x22, new ushort[] { });
        }

        private void GEN_ON_Button_Click(object sender, RoutedEventArgs e)
        {
            // Вкл Контроля VL = 36 (24 hex)
            Marka.SentCmdVer2(0x1500, 0x24, new ushort[] { });
        }

        private void GEN_OFF_Button_Click(object sender, RoutedEventArgs e)
        {
            // Выкл Контроля VL = 38 (26 hex)
            Marka.SentCmdVer2(0x1600, 0x26, new ushort[] { });
        }

        /// <summary>
        /// The low 12 bits carry the code, and the top nibble (0x8000, 0x1000, 0x2000, 0x3000)
        /// differs per button. The &amp; 0xFFF mask keeps an oversized code out of that nibble. For
        /// example, 2047 gives 0x87FF.
        /// </summary>
        private void GKS_Button_Click(object sender, RoutedEventArgs e)
        {
            //GKS=48 (30 hex)
            Marka.SentCmdVer2(0xA00, 0x30, new ushort[] { (ushort)((GainToCode(Gains.GKSGain) & 0xFFF) | 0x8000) });
        }

        private void YAP_Button_Click(object sender, RoutedEventArgs e)
        {
            //YAP=52 (34 hex)
            Marka.SentCmdVer2(0xA00, 0x34, new ushort[] { (ushort)((GainToCode(Gains.INGKSGain) & 0xFFF) | 0x1000) });
        }

        private void INGKS1_Button_Click(object sender, RoutedEventArgs e)
        {
            // IN.GKS1 = 56 (38 hex)
            Marka.SentCmdVer2(0x1200, 0x38, new ushort[] { (ushort)((GainToCode(Gains.INGKS2Gain1) & 0xFFF) | 0x2000) });
        }

        private void INGKS2_Button_Click(object sender, RoutedEventArgs e)
        {
            // IN.GKS2 =60 (3C hex)
            Marka.SentCmdVer2(0x1200, 0x3C, new ushort[] { (ushort)((GainToCode(Gains.INGKS2Gain2) & 0xFFF) | 0x3000) });
        }
    }
}
