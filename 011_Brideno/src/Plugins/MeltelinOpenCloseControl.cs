/*
 * User control whose two step-test buttons raise OpenCloseAction, tagging each event with Open or
 * Close and the Name of the parameter object passed to the constructor.
 */
using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public partial class MeltelinOpenCloseControl : UserControl
    {
        private MeltelinAsmItemParam prm;

        public MeltelinOpenCloseControl(MeltelinAsmItemParam prm)
        {
            InitializeComponent();
            this.prm = prm;
        }

        public event EventHandler<MeltelinOpenCloseEventArgs> OpenCloseAction;

        private void btnOpenControl_Click(object sender, EventArgs e)
        {
            // With no subscriber, the ?. skips the whole call, so prm.Name is read only when a
            // handler is attached, and a null prm then throws.
            OpenCloseAction?.Invoke(this, new MeltelinOpenCloseEventArgs { Action = MeltelinOpenCloseAction.Open, Name = prm.Name });
        }

        private void btnCloseControl_Click(object sender, EventArgs e)
        {
            OpenCloseAction?.Invoke(this, new MeltelinOpenCloseEventArgs { Action = MeltelinOpenCloseAction.Close, Name = prm.Name });
        }
        #region public methods
        public void SetData(RegistredData data)
        {
        }
        #endregion
    }
}
