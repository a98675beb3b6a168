/*
 * A Windows Forms user control for showing and handling a gain setting, with a label and a gain
 * number, virtual hooks OnGainCmd and SetCurrentGain for derived controls to override, and a
 * protected SendGain for them to call. Disposal releases the designer container before the base
 * control.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Registrators.Forms
{
    public class GainControl : UserControl
	{
        private IContainer components;
        private int _acGainNum;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GainControl()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRegCmd(object sender, RegCmdEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal and only if it was created;
            // base.Dispose runs in every case afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public int AcGainNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reads as 0 whatever value was assigned, because the setter stores nothing and
                // _acGainNum is not read here.
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnGainCmd(RegCommand cmd)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendGain(decimal gain)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SetCurrentGain(decimal gain)
        {
        }

        private Label _gainLabel;
    }
}
