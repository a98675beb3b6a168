/*
 * Builds a WinForms settings panel for one GitasKsprk_sh_90 plugin and links the two both ways:
 * the panel keeps the plugin in a field, and the plugin receives the panel through its
 * GitasControl property. The constructor sets up the child controls, loads values, and registers
 * itself on the plugin. It then runs UpdateGains with the apply-instantly box forced on, restores
 * that box to the caller's choice and marks the panel initialized. Dispose releases the components
 * container only when called from managed code.
 */
namespace Brideno.Plugins
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Settings panel bound to one GitasKsprk_sh_90 instance; the constructor registers itself on
    /// that instance through GitasControl.
    /// </summary>
    public class GitasKsprk_sh_90_Control : UserControl
    {
        /// <summary>
        /// Stays false until the constructor's final step, so any code that runs during
        /// construction sees the panel as not yet initialized.
        /// </summary>
        private bool initialized;
        private GitasKsprk_sh_90 plugin;
        private IContainer components;
        private CheckBox checkBoxApplyInstantly;
        private GroupBox groupBox2;
        private Label label12;
        private Label label11;
        private Label label13;
        private NumericUpDown numericUpDown232;
        private NumericUpDown numericUpDown233;
        private NumericUpDown numericUpDown230;
        private Label label10;
        private NumericUpDown numericUpDown10;
        private Label label25;
        private NumericUpDown numericUpDown05;
        private Label label26;
        private NumericUpDown numericUpDown28;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private Label label14;
        private NumericUpDown numericUpDown15;
        private FlowLayoutPanel flowLayoutPanel3;
        private Panel panel7;
        private Panel panel8;
        private NumericUpDown numericUpDown18;
        private Label label21;
        private Panel panel9;
        private Panel panel10;
        private FlowLayoutPanel flowLayoutPanel4;
        private GroupBox groupBox5;
        private NumericUpDown numericUpDown7;
        private Label label7;
        private Label label9;
        private NumericUpDown numericUpDown700;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GitasKsprk_sh_90_Control(GitasKsprk_sh_90 plugin, bool sz)
        {
            this.initialized = false;
            this.components = null;
            this.InitializeComponent();
            // Stored before LoadValues and UpdateGains run, so both can reach the plugin through
            // this field.
            this.plugin = plugin;
            this.LoadValues();
            // Registered only after LoadValues, so the plugin gets the panel once its values are
            // loaded.
            plugin.GitasControl = this;
            // Forced on for the first UpdateGains call whatever sz is; the next steps then set the
            // box to the caller's sz.
            this.checkBoxApplyInstantly.Checked = true;
            this.UpdateGains();
            this.checkBoxApplyInstantly.Checked = sz;
            this.initialized = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateGains()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadValues()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyValue(string a, int b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StabMZ(int stab)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StabSZ(int stab)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StabBZ(int stab)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Managed children are released only when disposing is true; components can be null
            // because the constructor clears it before InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base control always runs its own cleanup, even when there is nothing to release
            // here.
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown28_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown230_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown233_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown232_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown10_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void numericUpDown05_ValueChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void settings_ValueChanged(object sender, EventArgs e)
        {
        }
    }
}
