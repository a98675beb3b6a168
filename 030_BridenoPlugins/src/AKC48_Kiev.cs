/*
 * The plugin keeps the control returned by GetAcControl in qt and drives it from device events. On
 * connect, after the base handling, it opens the connection and reads ROM. On disconnect it closes
 * the port.
 */
using Brideno;

using System.Windows.Forms;

namespace Brideno.Plugins
{
    // Это плагин для регистратора
    public class AKC48_Kiev : BasePlugin 
    {
        private AKC48_KievControl qt;

        public override object GetAcControl(object param)
        {
            return qt = new AKC48_KievControl();
        }

        public AKC48_Kiev()
        {
        }

        // Метод должен вызываться при каждом подключении прибора
        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // Until GetAcControl runs, qt is null and nothing happens here.
            if (qt != null && !qt.IsDisposed)
            {
                qt.Connect();
                qt.ReadRom();
            }
        }

        public override void RegistratorDisconnected()
        {
            if (qt != null)
            {
                qt.ClosePort();
            }
        }
    }
}
