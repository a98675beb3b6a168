/*
 * Event data carrying one Planshet that handlers are to apply.
 */
using System;

namespace Registration3
{
    public class RenderPlanshEventArgs : EventArgs
    {
        public Brideno.Registration.Planshet PlanshToApply = null;
        public RenderPlanshEventArgs(Brideno.Registration.Planshet plansh)
        {
            // Stores the argument as given, so a null argument leaves the field null.
            PlanshToApply = plansh;
        }
    }
}
