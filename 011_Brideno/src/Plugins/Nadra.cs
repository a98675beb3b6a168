/*
 * Defines a plugin for the Brideno host and two Windows Forms user controls. Nadra overrides the
 * BasePlugin hooks for configuration, registrator connection and channel calculation, and each
 * returns without acting. Its side panel request yields null. NadraVoltageControl holds a voltage
 * checkbox, numeric fields, labels and a Windows Forms timer, with handlers for data, clicks and
 * ticks. NpfCombiParamsControl exposes a request size, an address and a numerics list that derived
 * controls can override.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Monitors;
using System.Security;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Brideno.Plugins
{
    public class Nadra : BasePlugin
    {
        /// <summary>
        /// Static, so one slot is shared by every Nadra instance; nothing here assigns it, so it
        /// stays null.
        /// </summary>
        static NadraVoltageControl VoltageCtrl = null;
        /// <summary>
        /// NoInlining keeps each such method as its own JIT-compiled frame, so it shows up
        /// separately in stack traces and profiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AfterSetAsm(Brideno.Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void registratorSlotModeChanged()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // Null comes back in every state, so callers must handle the case of no panel.
            return null;
        }

        // Анализ результатов измерений
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Nadra()
        {
        }
    }
    public class NadraVoltageControl : UserControl
    {
        int _cmd_addr;
        System.ComponentModel.IContainer components;
        CheckBox applyVoltageCheckbox;
        NumericUpDown setVoltageNumeric;
        Label setVoltageNumericLabel;
        Label currentMovingAvgVoltageLabel;
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so a tick handler can update these
        /// controls without Invoke.
        /// </summary>
        System.Windows.Forms.Timer applyVoltageTimer;
        Label label1;
        NumericUpDown numRes;
        Label label2;
        Label label3;
        NumericUpDown numTimeout;
        Label label4;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NadraVoltageControl()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnData(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyVoltage_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void Timer_Tick(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitializeComponent()
        {
        }
    }
    public class NpfCombiParamsControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Init()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NpfCombiParamsControl(){}

        /// <summary>
        /// The base getter returns 0, so only a derived override can report a nonzero request size;
        /// Adress below behaves the same way.
        /// </summary>
        public virtual int ReqSizeBytes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        public virtual byte Adress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        protected List<NumericUpDown> Numerics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Null here means any caller that iterates Numerics needs a null check unless a
                // derived class supplies a list.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendCmd()
        {
        }
    }
}
