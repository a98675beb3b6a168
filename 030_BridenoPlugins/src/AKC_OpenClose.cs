using System;
using System.Collections.Generic;
using Brideno;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class AKC_OpenClose:BasePlugin
    {
        /// <summary>
        /// Экземпляры плагина по адресу прибора
        /// </summary>
        public static Dictionary<int, AKC_OpenClose> OpenCloseControls = new Dictionary<int, AKC_OpenClose>();

        int Adr;
        string mnm;
        string toolName1;
        AKC_OpenCloseControl ctrl;

        /// <summary>
        /// создает на панели контрол с текущей информацией о регистраторе
        /// </summary>
        /// <returns></returns>
        public override object GetSidePanelControl()
        {
            // Each call makes a new control and replaces ctrl, so data and commands go only to the
            // most recently created one.
            this.ctrl = new AKC_OpenCloseControl();
            this.ctrl.Tag = "ЛА" + this.toolName1;
            this.ctrl.ToolName = toolName1;
            this.ctrl.Adress = this.Adr;
            this.ctrl.Mnem = this.mnm;
            return ctrl;
        }

        /// <summary>
        /// отображает текущие значения всех каналов
        /// </summary>
        /// <param name="data"></param>
        /// <param name="raw"></param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // ctrl is null until GetSidePanelControl has run, so data arriving before the panel
            // exists is dropped.
            if (this.ctrl != null)
                this.ctrl.SetData(data);
        }

        /// <summary>
        /// читает из параметров имя прибора, мнемонику и адрес
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="plt"></param>
        /// <param name="cfg"></param>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Tool name is stored upper-case and mnemonic lower-case; absent keys leave them null.
            if (base.ArgParams.ContainsKey("toolname"))
                this.toolName1 = ((string)base.ArgParams["toolname"]).ToUpper();

            if (this.ArgParams.ContainsKey("mnm"))
                this.mnm = (string)(((string)this.ArgParams["mnm"]).ToLower());

            if (this.ArgParams.ContainsKey("address"))
            {
                // A missing or unparsable address leaves Adr at 0, so such an instance is
                // registered under address 0.
                int.TryParse(this.ArgParams["address"], out Adr);
                // The first instance activated for an address keeps the registry slot; later ones
                // with the same address are not registered and can't be reached through
                // OpenCloseControls.
                if (!OpenCloseControls.ContainsKey(Adr))
                    OpenCloseControls[Adr] = this;
            }

        }

        /// <summary>
        /// функция открытия
        /// </summary>
        public void Open()
        {
            // Open, Close and Cancel do nothing until GetSidePanelControl has created the control.
            if (this.ctrl != null)
                this.ctrl.Open();
        }
        /// <summary>
        /// функция закрытия
        /// </summary>
        public void Close()
        {
            if (this.ctrl != null)
                this.ctrl.Close();
        }
        /// <summary>
        /// функция отмена
        /// </summary>
        public void Cancel()
        {
            if (this.ctrl != null)
                this.ctrl.Cancel();
        }
    }
}
