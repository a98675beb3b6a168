/*
 * A plugin that drives an open/close mechanism through one shared parameter object and pushes its
 * state to the registrator. Activate builds the parameters from the arguments, and
 * GetSidePanelControl binds a side-panel control to them. User actions change the parameters and
 * resend them. ChannelsCalculated watches the position and motor channels and clears the pending
 * operation once it completes. Activate must run first, because the other members read the static
 * parameter object it creates.
 */
using System;


using System.Windows.Forms;
using Brideno.WinForms;
using Brideno;
using Application = System.Windows.Forms.Application;
using GarteDex;
using RalnoRia;
using LorneLioDlt;
using ValsaRel;
using BeldeDor;
using System.Security.Cryptography;



namespace Brideno.Plugins
{
    public class PEVT30 : Brideno.BasePlugin
    {
        /// <summary>
        /// Static, so it is shared by every instance; ChannelsCalculated does nothing until
        /// GetSidePanelControl sets it.
        /// </summary>
        private static MeltelinOpenCloseControl openCloseControl;

        /// <summary>
        /// Static; each Activate call replaces it for all instances.
        /// </summary>
        private static MeltelinAsmItemParam itemParam;

        /// <summary>
        /// Defaults to 20 from the constructor and can be overridden by an Activate argument.
        /// </summary>
        private int byteCount;

        private int requestTime;

        /// <summary>
        /// Updates the parameters for the chosen action and then always resends them, so the
        /// registrator sees the new flags; an unhandled action only resends.
        /// </summary>
        private void OnOpenCloseAction(object sender, MeltelinOpenCloseEventArgs e)
        {
            switch (e.Action) {
                case MeltelinOpenCloseAction.Open:
                    itemParam.Open();
                    break;
                case MeltelinOpenCloseAction.Close:
                    itemParam.Close();
                    break;
                case MeltelinOpenCloseAction.Cancel:
                    itemParam.StopMotor();
                    break;
            }
            SendParameters();
        }

        private void SendParameters()
        {
            // The command text is "PVSET" followed by the parameter string, with this plugin as
            // the sender.
            Brideno.Registrator.SendRegComand((new Brideno.RegCommand((("PV" + "SET")) + itemParam.GetPrmString())), ((object)(this)));
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {

            base.Activate(argument, plt, cfg);

            if (((base.ArgParams.ContainsKey("start")))) {
                // If the "start" value is not numeric, TryParse leaves requestTime at 0 rather
                // than at the default 500.
                int.TryParse(base.ArgParams["start"], out this.requestTime);
            }

            if (((base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(135210))))) {
                int.TryParse(base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(135210)], out this.byteCount);
            }

            Brideno.Plugins.PEVT30.itemParam = new Brideno.Plugins.MeltelinAsmItemParam();

            PEVT30.itemParam.Name = ("ÀAPM\f");
            PEVT30.itemParam.OpenClose = true;
            PEVT30.itemParam.OpenCloseLevChanel = ("ear");
            PEVT30.itemParam.OpenCloseMotorChanel = ("emw");
            PEVT30.itemParam.OpenCloseKZChanel = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(135312);
            PEVT30.itemParam.ErrChanel = ("APM Error");
            // These are copied after parsing, so later changes to the fields are not reflected
            // here.
            PEVT30.itemParam.ByteCount = this.byteCount;
            PEVT30.itemParam.RequestCode = 51456;
            PEVT30.itemParam.Time = this.requestTime;
        }

        public PEVT30()
        {
            this.byteCount = 20;
            this.requestTime = 500;
        }

        public override object GetSidePanelControl()
        {

            PEVT30.openCloseControl = new MeltelinOpenCloseControl(itemParam);


            PEVT30.openCloseControl.OpenCloseAction += OnOpenCloseAction;
            return PEVT30.openCloseControl;
        }

        public override void RegistratorConnected()
        {
            // Sends before resetting, so the string sent still carries the pre-reset flags.
            SendParameters();
            PEVT30.itemParam.ResetOpenClose();
        }

        public override void ChannelsCalculated(Brideno.RegistredData data, Brideno.RegData raw)
        {
            if (PEVT30.openCloseControl == null) {
                return;
            }

            if ((itemParam == null))
            {
                return;
            }

            PEVT30.openCloseControl.SetData(data);

            Brideno.Plugins.MeltelinAsmItemParam param = itemParam;

            if (((param.OpenCloseLevChanel != null) && (param.OpenCloseMotorChanel != null))) {

                // The frame must contain both channels; otherwise nothing changes for this frame.
                if (!data.Chanels.ContainsKey(param.OpenCloseLevChanel) || !data.Chanels.ContainsKey(param.OpenCloseMotorChanel)) {
                    return;
                }

                // Values are cast to int and then to the state enums, so a fractional reading is
                // truncated first.
                int levValue = (int)data.Chanels[param.OpenCloseLevChanel];
                int motorValue = (int)data.Chanels[param.OpenCloseMotorChanel];
                Brideno.Plugins.MeltelinLevState state = (Brideno.Plugins.MeltelinLevState)levValue;
                Brideno.Plugins.MeltelinMotorSate motorState = (Brideno.Plugins.MeltelinMotorSate)motorValue;
                {
                    // If Closing is set and the position reads Close, the flags are reset, resent,
                    // and the method returns, so at most one reset happens per frame.
                    if (((param.Closing && state == MeltelinLevState.Close))) {

                        param.ResetOpenClose();
                        SendParameters();
                        return;
                    }

                    if (((param.Opening && state == MeltelinLevState.Open))) {

                        param.ResetOpenClose();
                        SendParameters();
                        return;
                    }
                }
                // A stop request completes when the motor reads OFF, even if no open or close
                // finished.
                if ((param.StopngMotor && (motorState == MeltelinMotorSate.OFF))) {
                    param.ResetOpenClose();
                    SendParameters();
                    return;
                }
            }
        }
    }
}
