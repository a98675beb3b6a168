using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public partial class MeltelinOpenCloseControl : UserControl
    {
        private MeltelinAsmItemParam prm;

        /// <summary>
        /// Keeps the given item parameters; the step buttons start disabled until enabled
        /// elsewhere.
        /// </summary>
        public MeltelinOpenCloseControl(MeltelinAsmItemParam prm)
        {
            InitializeComponent();
            this.prm = prm;
        }

        /// <summary>
        /// Raised for open or close steps.
        /// </summary>
        public event EventHandler<MeltelinOpenCloseEventArgs> OpenCloseAction;
        #region public methods
        public void SetData(RegistredData data)
        {
        }
        #endregion
    }
}
