/*
 * A PluginForm dialog with a numeric up-down, a text box, labels and buttons whose click handlers
 * cover OK, reset and regime actions; Command exposes a read-only integer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class MAK9DForm : PluginForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MAK9DForm()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnResetINTL_Click(object a, EventArgs b)
        {
        }

        /// <summary>
        /// Always returns 0 as written, whatever has been clicked on the form.
        /// </summary>
        public int Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOk_Click(object a, EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRegime_Click(object a, EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, where disposing is true,
            // because during finalization other managed objects may already be gone; the null
            // check covers a form whose container was never assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs after the container cleanup, so the base form releases its own resources last.
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.NumericUpDown nudIntlLength;

        private System.Windows.Forms.Label lblResetINTL;

        private System.Windows.Forms.Button btnResetINTL;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.TextBox txtRegimeBPK;

        private System.Windows.Forms.Label lblRegimeBPK;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeValues()
        {
        }
    }
}
