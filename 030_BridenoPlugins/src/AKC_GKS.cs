/*
 * Plugin that gives its side panel the channel from the "chan" argument, passes it calculated data
 * and enables it only while the last receive succeeded.
 */
using Brideno;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_GKS : BasePlugin
    {
        /// <summary>
        /// Static, so all instances share the most recently created panel.
        /// </summary>
        static AKC_GKS_Control _ctrl;
        int _channelNum;

        public override object GetSidePanelControl()
        {
            // Address is copied here, so Activate must run first.
            _ctrl = new AKC_GKS_Control { Adress = _channelNum };
            return _ctrl;
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // A missing or unparsable "chan" leaves the channel at 0.
            if (base.ArgParams.ContainsKey("chan"))
                int.TryParse(base.ArgParams["chan"], out _channelNum);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (_ctrl != null)
                if (raw.HasNewData)
                    _ctrl.SetData(data);
        }

        public override void RegDataReceived(RegData raw)
        {
            if (_ctrl != null)
                _ctrl.Enabled = AksAsm.LastReceiveOK;
        }
    }
}
