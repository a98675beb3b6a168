using System;
using System.Linq;

namespace Brideno.Plugins.GKS
{
    /// <summary>
    /// The amplifier (AUP) members that BaseGKS uses: the gain scheme sent to the tool (neutral for
    /// calibration, the configured gain for the main run), the gain table it is read with and the
    /// channel gains written into the run's header.
    /// </summary>
    public partial class GKSGainControl
    {
        public enum Scheme
        {
            Neutral,
            Main
        }

        public enum Channel
        {
            A,
            B,
            C,
            D
        }

        public enum GainValue
        {
            X1 = 1,
            X4 = 4
        }

        /// <summary>
        /// A gain table: its name, the sensitivity of the counts and the log base of the gamma scale.
        /// </summary>
        public class AUPTable
        {
            public string TableName = "";
            public decimal Sensivity = 1;
            public double GamLog = 1;
        }

        Scheme currentAUP = Scheme.Main;

        public GKSGainControl(IQDevice device)
            : this(null, null, false)
        {
        }

        public AUPTable ActiveAUPTable { get; set; } = new AUPTable();

        public decimal activeSensivity => ActiveAUPTable.Sensivity;

        public double gamLog => ActiveAUPTable.GamLog;

        /// <summary>
        /// The neutral scheme sends gain 1; the main one the gain set in the panel.
        /// </summary>
        public Scheme CurrentAUP
        {
            get => currentAUP;
            set
            {
                currentAUP = value;
                if (value == Scheme.Neutral)
                    gainNumericUpDown.Value = Math.Max(gainNumericUpDown.Minimum, 1);
                else if (CFG != null)
                    UIUtils.SetValue(gainNumericUpDown, CFG.GKSGain);
                SendGain();
            }
        }

        /// <summary>
        /// Gain of a channel: all channels share the panel's gain, X1 at gain 1 and X4 above it.
        /// </summary>
        public GainValue this[Channel channel] => gainNumericUpDown.Value <= 1 ? GainValue.X1 : GainValue.X4;

        /// <summary>
        /// The channels' gain codes, A to D.
        /// </summary>
        public string[] AUPChanGains => Enum.GetValues(typeof(Channel)).Cast<Channel>().Select(c => ((int)this[c]).ToString()).ToArray();

        /// <summary>
        /// Goes over the panel again: the gain of the current scheme is shown and sent.
        /// </summary>
        public void Circumnavigation()
        {
            CurrentAUP = currentAUP;
        }
    }
}
