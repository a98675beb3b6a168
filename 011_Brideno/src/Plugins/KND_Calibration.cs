/*
 * Defines a calibration plugin, derived from BasePlugin, that holds a KND_CalibrationControl field
 * and overrides the side-panel, control and channel callbacks. Both control getters return null
 * and ChannelsCalculated has an empty body. The static helpers return null, true or nothing
 * regardless of their arguments.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class KND_Calibration : BasePlugin
    {
        private KND_CalibrationControl calibrationControl;

        /// <summary>
        /// Returns null on every call, whatever state the plugin is in.
        /// </summary>
        public override object GetSidePanelControl() {
            return null;
        }

        public override object GetControl(object param) {
            return null;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw) {
        }

        public KND_Calibration() {
        }

        internal static object CreateArray(int length) {
            return null;
        }

        internal static void SetParent(object control, object parent) {
        }

        internal static bool IsAvailable() {
            return true;
        }

        internal static bool IsEnabled() {
            return true;
        }

        /// <summary>
        /// Reports true in every case, since the body takes no input and reads no state.
        /// </summary>
        internal static bool IsNotRegistering() {
            return true;
        }

        internal static object CreateSingleArray() {
            return null;
        }

        internal static object GetCurrent(object enumerator) {
            return null;
        }

        internal static void SetControlValue(
          object control,
          object channel,
          object value
        ) {
        }

        internal static void Initialize() {
        }
    }
}
