/*
 * Side-panel provider that registers two custom action names. PerformCustomAction dispatches on
 * the name: the assembly selector returns the chosen Asm or null, and the parameters window
 * returns the parameter object on confirmation. Unmatched names, and an unconfirmed parameters
 * dialog, go to the base implementation.
 */
using Brideno.Plugins.KaskadAsmUviversal;
using RalnoRia;
using System.Threading.Tasks;
using System.Windows;

namespace Plugins.UI
{
    public class KaskadAsmUviversal_UIProvider : Brideno.PlugunUIProvider
    {
        public KaskadAsmUviversal_UIProvider()
        {
            SidePanelInterface = typeof(Brideno.Plugins.KaskadAsmUviversal.IKaskadAsmUniversalControl);
            CustomUIActions.Add("OpenParamsWindowAction");
            CustomUIActions.Add("ShowAsmSelectionAction");
        }

        public override async Task<object> PerformCustomAction(string actionName, object prm)
        {
            if(actionName == "ShowAsmSelectionAction")
            {
                var asmForm = new Brideno.Dialogs.Registration.AssemblySelectorForm(prm as Brideno.Registration.Asm);
                // This is a WinForms dialog, and any result other than OK returns null.
                if (asmForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return asmForm.Asm;
                }
                return null;
            }
            if(actionName == "OpenParamsWindowAction")
            {
                var control = new KaskadParamsEditorСontrol(prm as Brideno.Plugins.KaskadAsmUniversalAsmItemParams);
                // ShowDialogGetOwner returns a nullable bool; both false and null fall through to
                // the base call.
                if (new BrineNor.DialogTemplateWindow(control)
                {
                    SizeToContent = SizeToContent.Manual,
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


        public override object CreateSidePanel(string name = "", object prm = null)
        {
            // The name becomes the Tag and prm is ignored.
            return new KaskadAsmUniversalControlWpf() { Tag = name };
        }

    }
}
