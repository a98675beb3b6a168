/*
 * Holds a set of settings as get/set properties over private fields, with no checks on values, and
 * gives its base class fresh default instances through CreateNew.
 */
using System.Drawing;

namespace Brideno.Plugins
{
    public class XCOConfig : XmlSerrializedObject
    {
        private bool poweron_;
        private int gain_;
        private int delay_;
        private int dac1;
        private int dac2Field;
        private Point[] win_;
        private int testCh_;
        private Point testTime_;
        private Point reSetTime;

        /// <summary>
        /// Gain starts at 128 and Wins at four Points, each (0,0); every other field keeps its zero
        /// or false default.
        /// </summary>
        public XCOConfig()
        {
            Gain = 128;
            Wins = new Point[4];
        }

        public bool Activation
        {
            get => poweron_;
            set => poweron_ = value;
        }

        public int Gain
        {
            get => gain_;
            set => gain_ = value;
        }

        public int Delay
        {
            get => delay_;
            set => delay_ = value;
        }

        public int DAC1
        {
            get => dac1;
            set => dac1 = value;
        }

        public int DAC2
        {
            get => dac2Field;
            set => dac2Field = value;
        }

        /// <summary>
        /// The setter keeps the caller's array reference, so later edits to that array show here;
        /// null or any length is accepted.
        /// </summary>
        public Point[] Wins
        {
            get => win_;
            set => win_ = value;
        }

        public int TestChNum
        {
            get => testCh_;
            set => testCh_ = value;
        }

        public Point TestTime
        {
            get => testTime_;
            set => testTime_ = value;
        }

        public Point RazdTime
        {
            get => reSetTime;
            set => reSetTime = value;
        }

        /// <summary>
        /// Returns constructor defaults (Gain 128, four empty windows), not a copy of this object's
        /// values.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new XCOConfig();
        }
    }
}
