/*
 * Plugin that creates a side-panel control on request and passes incoming registrator data and
 * disconnect notices to it, dropping them while no control exists or after it is disposed.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class Voda_gaz : BasePlugin
    {
        /// <summary>
        /// Static, so it is shared by all instances; each GetSidePanelControl call replaces it, and
        /// only the newest control gets data.
        /// </summary>
        private static Voda_Gaz_Control1 mUC = null;
        internal static Voda_gaz inst = null;

        public override object GetSidePanelControl()
        {
            mUC = new Voda_Gaz_Control1();            
            return mUC;
        }

        public override void RegDataReceived(Brideno.RegData raw)
        {
            if (mUC == null) return;

            if (mUC.IsDisposed)
                return;

            mUC.SetData(raw);
        }
        public override void RegistratorDisconnected()
        {
            if (mUC == null)
                return;

            if (mUC.IsDisposed)
                return;

            mUC.Disconnect();
        }

    }
}
