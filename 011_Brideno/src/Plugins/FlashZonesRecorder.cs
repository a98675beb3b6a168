/*
 * Hands the collected zone depths to the recording session when an interval is written, but only
 * between StartRecord and StopRecord.
 */
using System.Collections.Generic;
using Brideno.Registration;
using Brideno.Common;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class FlashZonesRecorder: BasePlugin
    {
        private bool _needRec = false;
        public const string ZonesTagName = "MT_ZONES";
        private List<DepthMT> _depths = new List<DepthMT>();


        public override void StartRecord()
        {
            _needRec = true;
        }

        public override void StopRecord()
        {
            _needRec = false;
        }


        private void ColorCheck(RegistredData data) 
        {
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            // When no recording is running, nothing is stored and the list stays as it is.
            if (!_needRec)
                return;
            
            // Any interval other than TurnOn discards the collected depths, so only depths
            // gathered since then reach the file.
            if (info.IntervalType != Brideno.Registration.IntervalType.TurnOn)
            {
                _depths.Clear();
                return;
            }


            session["Zones"] = _depths;
            session.StoreResultFile();
            // The key is reset before the shared list is cleared, because clearing first would
            // leave an emptied list in the session.
            session["Zones"] = null;
            _depths.Clear();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

    }
}
