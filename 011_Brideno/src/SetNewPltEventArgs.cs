/*
 * Event data that carries one Planshet. It is set in the constructor, and the Planshet property
 * can read or replace it afterwards. Both the constructor and the property use the single private
 * field.
 */
using Brideno.Registration;
using System;
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class SetNewPltEventArgs : EventArgs
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SetNewPltEventArgs(Planshet p)
        {
            // p is stored as given, with no null check.
            this.planshet = p;
        }

        public Planshet Planshet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.planshet;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.planshet = value;
            }
        }

        private Planshet planshet;
    }
}
