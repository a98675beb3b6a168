/*
 * Plugin for a downhole tool that shares one open/close side panel across all instances and
 * forwards the panel's actions to proc.open_cls_norm with argument 128. On first activation it
 * builds the panel from the open/close settings item. Each activation and each calculated data
 * frame refresh the panel state from ask_opencls(128). While the motor KZ indicator is on, every
 * frame toggles the lbKZ indicator.
 */
using System;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Plugins.Meltelin;
using System.Diagnostics;

namespace Brideno.Plugins
{
    // Глубинный прибор ПЭВТ-зм.30.
    public class PEVT30 : BasePlugin
    {
        /// <summary>
        /// Static, so every PEVT30 instance shows and updates the same control; the event handler
        /// attached below belongs to the instance whose Activate created it.
        /// </summary>
        static MeltelinOpenCloseControl openCloseControl = null;
        static MeltelinAsmItemParam openCloseAsmItem = null;

        int cbrA_freq = 0;
        int cbrB_freq = 0;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            if (openCloseControl == null)
            {
                openCloseControl = new MeltelinOpenCloseControl();

                // Only the first MeltelinOpenCloseParams item supplies the open/close settings;
                // changes to cfg on later activations are not picked up.
                openCloseAsmItem = cfg.GetItem<MeltelinOpenCloseParams>(0).OcAsmItem;

                if (openCloseAsmItem.Name == null) openCloseAsmItem.Name = "";

                openCloseControl.Parameter = "Вкл: " + openCloseAsmItem.OpenCloseMotorChanel + ", КЗ: " + openCloseAsmItem.OpenCloseKZChanel;

                openCloseControl.OpenCloseAction += openCloseControl_OpenCloseAction;
            }

            // Runs on every activation, not only the first, so the shared panel shows the state
            // read by whichever instance activated last.
            openCloseControl.State = proc.ask_opencls(128);
        }

        public override object GetSidePanelControl()
        {
            return openCloseControl;
        }


        public override void RegistratorConnected()
        {
            // Reads Cycle only while cbrB_freq is still zero; if Cycle itself is zero, the read
            // repeats on every connect.
            if (cbrB_freq == 0)
            {
                MeltelinParams asumParamB = Reg.GetItem<MeltelinParams>(0);
                MeltelinAsmItemParams asmParamsB = asumParamB.AsmItemParams;
                //Задаем параметры обмена
                cbrB_freq = asmParamsB.Cycle;
            }
        }


        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (openCloseControl != null)
            {
                // Frames without property support leave the panel unchanged.
                if ((data != null) && (data.SupportsProperties))
                {
                    openCloseControl.State = data.properties.ask_opencls(128);
                    // While the motor KZ indicator is on, lbKZ flips on each call, so consecutive
                    // frames alternate it on and off; when that indicator is off, lbKZ is not
                    // touched here.
                    if (openCloseControl.lbKZMotor.State == MeltelinOpenCloseEnum.KZOn) // Горит "Кран-КЗ-электро' 
                    {
                        if (openCloseControl.lbKZ.State==MeltelinOpenCloseEnum.KZOff)  // Если нет сигнала "Кран закрыт на КЗ" 
                         {
                            openCloseControl.lbKZ.State = MeltelinOpenCloseEnum.KZOn; // то Зажигаем "Кран закрыт на КЗ"
                            Debug.WriteLine("Зажгли КРАН");
                        }
                        else
                        {
                            openCloseControl.lbKZ.State = MeltelinOpenCloseEnum.KZOff; // то Потушим "Кран закрыт на КЗ"
                            Debug.WriteLine("Потушили КРАН");
                        }
                        
                    }
                    Debug.WriteLine("lbKZMotor=" + openCloseControl.lbKZMotor.State + " lbKZ=" + openCloseControl.lbKZ.State);
                }

            }
        }

        void openCloseControl_OpenCloseAction(object sender, MeltelinOpenCloseEventArgs e)
        {
            // None sends code 1, Close 2 and Open 0, the same codes MeltelinPILK76 sends with
            // argument 64.
            if (e.Action == MeltelinOpenCloseAction.None) proc.open_cls_norm(128, 1);
            if (e.Action == MeltelinOpenCloseAction.Close) proc.open_cls_norm(128, 2);
            if (e.Action == MeltelinOpenCloseAction.Open) proc.open_cls_norm(128, 0);
        }
    }
}
