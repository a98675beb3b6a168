/*
 * Builds a side-panel control on request and passes each received RegData to the most recently
 * built control once one exists.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class ColumnMarker : BasePlugin
    {
        private ColumnMarkerControl _control;

        public override object GetSidePanelControl()
        {
            _control = new ColumnMarkerControl();
            return _control;
        }

        public override void RegDataReceived(RegData raw)
        {
            // RegData that arrives before GetSidePanelControl has been called is dropped, not
            // buffered.
            if (_control != null)
                _control.SetData(raw);
        }
    }
}
