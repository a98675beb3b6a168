/*
 * Shows the plugin's own form on start and routes its ParamSet events back to OLD_OnParamSet,
 * which passes only FwFilter values on as commands.
 */
using Brideno;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class MAK9D : BasePlugin
    {
        #region statics
        static MAK9D single;
        #endregion

        #region Overrides
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OLD_OnStart(PluginParams prm)
        {
            base.OLD_OnStart(prm);
            OLD_MainForm = new MAK9DForm();

            // The handler is attached before Show so that FwFilter changes reach OLD_OnParamSet
            // from the moment the form is displayed.
            OLD_MainForm.ParamSet += OLD_OnParamSet;

            OLD_MainForm.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OLD_OnParamSet(object sender, SpecPrmSetEventArgs e)
        {
            // Events of any other parameter type are ignored.
            if (e.ParamType == SpecParamType.FwFilter)
            {
                ushort value = (ushort)e.VariantValue;

                OLD_Send_Command(0, 0, value);
            }
        }
        #endregion

        #region Constructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MAK9D()
        {
        }
        #endregion
    }
}
