using System.Linq;
using Brideno.Plugins.Lannolix2Auto;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Status plug-in of a Lannolix2 auto-detected assembly ("Brideno : Plugins.Lannolix2AutoStatus : 0",
    /// put first in the planshet's library list by Lannolix2AutoFormModel). It shows the Lannolix2Auto
    /// window and the acoustic gain panel, runs each frame through the entries of the detected table and
    /// stores the table with the interval, where Lannolix2AutoFlashDataRestorer reads it back.
    /// </summary>
    public class Lannolix2AutoStatus : BasePlugin
    {
        /// <summary>
        /// Word 0 of a telemetry frame: the high byte is the reply state (0xD0 received, 0xD1 no
        /// answer, 0xD2 error, as Lannolix2StatusForm reads it); the low byte is the frame kind.
        /// Normal frames carry 0 there (the flash restorer writes 0xD000 into restored frames).
        /// </summary>
        const int ReplyOk = 0xD0;
        const int NormalFrame = 0x00;
        const int TableFrame = 0x01;
        const int PowerInitFrame = 0x02;

        static ILannolix2AutoForm Form;
        ILannolixAkGainControl AcControl;

        /// <summary>
        /// Set by the window before a table read: whether the read command is sent to the tool.
        /// </summary>
        public bool SendToolCmd { get; set; }

        /// <summary>
        /// While the window reads the table, frames are not handed to the table entries.
        /// </summary>
        public bool SuspendPlugins { get; set; }

        public Lannolix2AutoTablesData Table { get; set; }

        public static bool ReceiveOK(RegData rd)
        {
            return rd != null && rd.DataB != null && rd.DataB.Length > 0 && (rd.DataB[0] >> 8) == ReplyOk;
        }

        static int FrameKind(RegData rd)
        {
            return rd.DataB[0] & 0xFF;
        }

        public static bool IsNormalData(RegData rd)
        {
            return ReceiveOK(rd) && FrameKind(rd) == NormalFrame;
        }

        public static bool IsTableData(RegData rd)
        {
            return ReceiveOK(rd) && FrameKind(rd) == TableFrame;
        }

        public static bool IsPowerInit(RegData rd)
        {
            return ReceiveOK(rd) && FrameKind(rd) == PowerInitFrame;
        }

        /// <summary>
        /// The acoustic gain panel's MKS8 mode (4) or the usual one (2) becomes the Delta of every
        /// acoustic of the planshet, which the flash restorer reads back to pick the wave layout.
        /// </summary>
        public void SetAcDelta(int delta)
        {
            if (Planshet == null)
                return;
            foreach (var ac in Planshet.Acoustics)
                ac.Delta = delta;
            SendReRenderMainPanel();
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (Registrator.CurrentConnected)
                RegistratorConnected();
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            if (Form == null || Form.IsDisposed)
            {
                Form = PluginUIService.Instance.CreateMainWindow<ILannolix2AutoForm>();
                if (Form == null)
                    return;
                Form.Lannolix2AutoStatus = this;
                Table = Form.Table;
                Form.Show();
            }
            else
            {
                Form.Lannolix2AutoStatus = this;
            }
        }

        public override void RegistratorDisconnected()
        {
            Close();
        }

        public override void Close()
        {
            if (Form != null)
            {
                Form.RealClose();
                Form = null;
            }
        }

        public override object GetAcControl(object param)
        {
            AcControl = PluginUIService.Instance.CreateAcousticPanel<ILannolixAkGainControl>();
            // Only the acoustic module entry handles the second gain channel (word 16 high byte 254).
            AcControl?.Init(this, Table != null && Table.Any(e => e is MakAsmAutoEntry));
            return AcControl;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (Form != null && !Form.IsDisposed)
                Form.SetData(raw);
            if (SuspendPlugins || Table == null)
                return;
            foreach (AsmAutoDetectEntry entry in Table)
                entry.ProcessData(raw);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (Form != null && !Form.IsDisposed)
                Form.SetData(data, raw);
            AcControl?.SetData(raw, data);
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            info.AsmAutoDetectTable = Table;
            if (Form != null)
                info.LannolixMtVersion = Form.MTVersion;
        }
    }
}
