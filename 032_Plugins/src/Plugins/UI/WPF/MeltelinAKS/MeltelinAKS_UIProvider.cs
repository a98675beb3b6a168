/*
 * Registers one custom action that opens the parameter editor in an 800×600 dialog. On
 * confirmation it returns the parameter object. Any other name, or a dialog closed with false or
 * null, is passed to the base implementation.
 */
using RalnoRia;
using Plugins.UI.WPF.MeltelinAKS;

namespace Plugins.UI.WPF.MeltelinAKS
{
    public class MeltelinAKS_UIProvider : Brideno.PlugunUIProvider
    {
        public MeltelinAKS_UIProvider()
        {
            this.CustomUIActions.Add("OpenSaprirAksParamsWindowAction");
        }

        public override async System.Threading.Tasks.Task<object> PerformCustomAction(string actionName, object prm)
        {
            if (actionName == "OpenSaprirAksParamsWindowAction")
            {
                var control = new MeltelinAksParamsEditorСontrol(prm as Brideno.Plugins.MeltelinAksAsmItemParams);
                if (new BrineNor.DialogTemplateWindow(control)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    Title = "Параметры обмена",
                    Width = 800,
                    Height = 600
                }.ShowDialogGetOwner() == true)
                {
                    // This is the same instance that was passed in as prm.
                    return control.Prms;
                }
            }
            return await base.PerformCustomAction(actionName, prm);
        }
    }
}
