/*
 * Reads a name, mnemonic and address from the activation arguments, registers the plugin in a
 * shared table keyed by that address, and builds a side-panel control. It then passes calculated
 * channel data and registration start/stop state to that control. GetSidePanelControl must run
 * first: every later call checks the stored view for null and does nothing without it.
 */
using Brideno;
using Brideno.WinForms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_NPF_FULL_SHORT : BasePlugin
    {
        private AKC_NPF_FULL_SHORT_Control _view;

        private int _addr;
        private string _name;
        private string _mnem;

        /// <summary>
        /// Static, so shared by all instances; a later activation with the same address replaces
        /// the earlier entry.
        /// </summary>
        public static Dictionary<int, AKC_NPF_FULL_SHORT> FullShortControls = new Dictionary<int, AKC_NPF_FULL_SHORT>();

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if(ArgParams.ContainsKey("NAME"))
            {
                _name = ArgParams["NAME"].ToUpper();
            }
            if (ArgParams.ContainsKey("MNEM"))
            {
                _mnem = ArgParams["MNEM"].ToLower();
            }

            if (ArgParams.ContainsKey("ADDR"))
            {
                // When ADDR is absent or unparsable, _addr ends up 0, so all such plugins share
                // key 0.
                int.TryParse(ArgParams["ADDR"], out _addr);
            }
            if (!FullShortControls.ContainsKey(_addr))
            {
                FullShortControls.Add(_addr, this);
            }
            else
            {
                FullShortControls[_addr] = this;
            }
        }

        public void MakeShortMode() 
        {
            if(_view != null)
                _view.MakeShortMode();
        }

        public override object GetSidePanelControl()
        {
            // Each call creates a fresh control and replaces the previous one, so later updates
            // reach only the newest view.
            _view = new AKC_NPF_FULL_SHORT_Control();
            _view.Tag = "AKC_NPF_FULL_SHORT" + _name;
            _view.ToolName = _name;
            _view.Adress = _addr;
            _view.Mnem = _mnem;
            return _view;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (_view != null )
            {
                // Data is pushed only when the raw frame reports new data.
                if(raw.HasNewData)
                    _view.SetData(data);
            }
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            if (_view != null)
            {
                _view.SetRegistringState(true);
            }
        }

        public override void StopRegistring()
        {
            base.StopRegistring();
            if (_view != null)
            {
                _view.SetRegistringState(false);
            }
        }
    }
}
