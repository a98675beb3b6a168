/*
 * GKS variant whose packet handling only updates a GKSMonitor with the current parameter and
 * inclinometer values; it builds no frames and does not step through depth like BaseGKS.
 */
using System;
using System.Windows.Forms;
using Brideno.Plugins.GKS;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class GKS_90 : BaseGKS
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // frm must be set; once the form is disposed, packets are dropped.
            if (frm.IsDisposed)
                return;
            // Example: data[0]=0x12 and data[1]=0x34 give the parameter 0x1234, and data[12]=0xAB
            // and data[13]=0xCD give the inclinometer value 0xABC.
            if ((GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Administrator ||
                GarteDex.My.MyProject.Application.ActiveUser.Type == Brideno.DataBase.UserType.Operator)
                && ((Mon as GKSMonitor) != null))
            {
                (Mon as GKSMonitor).SetCurrentParameter(raw.Channel, raw.data[0] << 8 | raw.data[1]);
                (Mon as GKSMonitor).SetCurrentInclinometer((raw.data[12] << 4) | (raw.data[13] >> 4));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param = null)
        {
            if (GainControl == null || (param!= null && param is IQDevice && ((IQDevice)param).CtrlDevice.IsOpen))
                GainControl = new GKS.GKSGainControl(param as IQDevice);
            if (GainControl != null)
                GainControl.Circumnavigation();
            // BaseGKS.GetControl then runs with null, so it keeps this gain control and calls
            // Circumnavigation a second time.
            return base.GetControl();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] GetFrame(RegData rd)
        {
            // This class's RegDataReceived never calls GetFrame.
            return null;
        }
    }
}
