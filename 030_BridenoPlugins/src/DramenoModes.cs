/*
 * Builds a side-panel control for choosing registrator modes, taking the number of modes and one
 * mode to hide from the plugin's activation arguments; DramenoAkt73Mode reuses this behavior
 * unchanged.
 */
using System;
using Brideno.Registration;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class DramenoSpeedMode : BasePlugin
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (base.ArgParams.ContainsKey("speed") && int.TryParse(base.ArgParams["speed"], out int nspeed))
            {
                // The speed argument is stored zero-based, so speed=3 hides mode index 2; an
                // absent or non-numeric value hides nothing.
                hiddenMode = nspeed - 1;
            }
        }

        System.Nullable<int> hiddenMode;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // ModeCount falls back to 0 when the modes argument is missing or not an integer.
            DramenoAkt73ModeControl dramenoAkt73ModeControl = new DramenoAkt73ModeControl
            {
                Plugin = this,
                ModeCount = base.ArgParams.TryGetValue("modes", out string n) && int.TryParse(n, out int count) ? count : 0
            };
            if (hiddenMode.HasValue)
                dramenoAkt73ModeControl.HideMode(hiddenMode.Value);

            return dramenoAkt73ModeControl;
        }
    }
    public class DramenoAkt73Mode : DramenoSpeedMode
    {
    }
}
