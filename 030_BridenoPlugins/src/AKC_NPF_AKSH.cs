/*
 * Variant of the AKM plugin with a default address of 0x1F, different wave channel names and its
 * own side panel type.
 */
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Plugins;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class AKC_NPF_AKSH : AKC_NPF_AKM
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKC_NPF_AKSH()
            : base()
        {
            // Set in the constructor, so an "ak" argument parsed later in Activate still overrides
            // it.
            Adress = 0x1F;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string GetWaveName(int num, bool ku2)
        {
            //*Вейвлет в точке фильтрации
            string res = string.Format("ACU_WC{0}", num);
            // The suffix uses Cyrillic letters, so these names do not match the base class's Latin
            // "_KU2".
            if (ku2) res += "_КУ2"; //с выравниванием по КУ2
            else res += "<unreadable>";
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            AKC_AKSH_Control panel = new AKC_AKSH_Control();
            panel.Adress = Adress;
            return panel;
        }
    }
}
