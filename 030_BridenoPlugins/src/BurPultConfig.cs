
/*
 * Holds two adjustable decimal limits, both starting at 1000, and derives a whole-number depth
 * value from the depth limit.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using System.Drawing.Imaging;

using System.Net.Sockets;

using System.Windows.Forms;
using Brideno.WinForms;
using Brideno;
namespace Brideno.Plugins {
    public class BurPultConfig {
        public decimal TenseLimit {
            get {
                return _TenseLimit;
                }
            set {
                _TenseLimit = value;
                }
            }
        decimal _TenseLimit;
        public decimal DepthLimit {
            get {
                return _DepthLimit;
                }
            set {
                _DepthLimit = value;
                }
            }
        decimal _DepthLimit;
        /// <summary>
        /// Scales by 100 and the cast truncates toward zero, so 1.237 gives 123; results beyond int
        /// range throw OverflowException.
        /// </summary>
        public int DepthLimitCM {
            get {
                return (int)(DepthLimit * 100);
                }
            }

        /// <summary>
        /// With the defaults, DepthLimitCM reads 100000.
        /// </summary>
        public BurPultConfig() {
            _TenseLimit = 1000;
            _DepthLimit = 1000;
            }
        }

}
