using System.Windows.Forms;

namespace ZendaRo.KSP_GK
{
    /// <summary>
    /// Отладочное окно калибровки (PorogCali держит его экземпляр).
    /// </summary>
    public class DebugForm : Form
    {
        public DebugForm()
        {
            Text = "Отладка";
        }
    }
}
