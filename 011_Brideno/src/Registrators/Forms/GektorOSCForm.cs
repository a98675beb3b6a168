/*
 * An OSCForm variant that keeps a GektorGainControl field and supplies its own AcpConst value to
 * the base form's calculations; disposal frees the designer container before the base form.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Registrators.Forms
{
    public class GektorOSCForm : OSCForm
    {
        private IContainer components;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GektorOSCForm()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Only explicit disposal with an existing container releases components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override double AcpConst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Every instance reports an AcpConst of 0.
                return 0;
            }
        }

        GektorGainControl _gainControl;
    }
}
