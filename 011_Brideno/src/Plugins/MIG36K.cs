/*
 * Plugin built on BasePlugin that overrides the registration-data, record start and stop,
 * stop-button and interval-writing callbacks with empty bodies, so each of these calls returns
 * with no effect here.
 */
using System.Data.SqlTypes;
using GarteDex;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class MIG36K : BasePlugin
    {
        private ushort devTimeReg;
        private ushort devTimeFixed;
        private int lastArchiveId;
        private RecSession currentSession;
        private bool isRecording = false;
        /// <summary>
        /// Starts as an empty string rather than null, so reading it before any assignment gives a
        /// non-null value.
        /// </summary>
        private string firstWriteFileName = "";

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
        }

        public override void StopRecordPressed()
        {
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }
    }
}
