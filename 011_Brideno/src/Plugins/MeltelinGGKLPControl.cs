/*
 * User control built from the designer layout; its constructor stores the given tool name and sets
 * prm to null before calling GUSyncro, while SetData takes registered data.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class MeltelinGGKLPControl : UserControl
    {
        private string _operationToolName;
        private MeltelinAsmItemParam prm;

        public MeltelinGGKLPControl(string toolName)
        {
            InitializeComponent();
            prm = null;
            _operationToolName = toolName;
            GUSyncro();
        }
        #region public methods
        public void SetData(RegistredData data)
        {
        }
        #endregion
    }
}
