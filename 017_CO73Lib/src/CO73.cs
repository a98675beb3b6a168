/*
 * Sends record start and stop commands, carrying the current time and depth, to the current
 * registrator, and passes incoming depth and data to an on-screen control. GetControl creates the
 * control, and RegDataReceived updates it only after GetControl has run. RegDataReceived also
 * keeps CurrentDepth current, so later commands carry the latest depth.
 */
using System;
using System.Linq;
using System.Text;
using Brideno;
using System.Windows.Forms;

namespace CO73Lib
{
    public class CO73 : BasePlugin
    {

        public override void StartRegistring()
        {
        }

        public override void StopRegistring()
        {
        }

        public override void StartRecord()
        {
            // Start uses code 12 and stop uses code 13. Both append the same time and depth words.
            SendCmdToV3("cmd_prm 12 " + GetDateDepthCmd());
        }

        public override void StopRecord()
        {
            SendCmdToV3("cmd_prm 13 " + GetDateDepthCmd());
        }

        public static void SendCmdToV3(string cmd)
        {
            // The command is dropped without notice unless a connection exists and it is a
            // VulcanRegistrator.
            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
                reg.PerformComand(new RegCommand(cmd), null);
            }
        }



        private string GetDateDepthCmd()
        {
            // FileTime is a 64-bit count. The loop writes it as four 16-bit words, most
            // significant first, so 0x0001000200030004 becomes "1 2 3 4 ".
            long file_time = DateTime.Now.ToFileTime();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 4; i++)
            {
                int shift_count = 16 * (3 - i);
                sb.Append(((file_time >> shift_count) & 0xFFFF) + " ");
            }

            // Depth is split into high and low 16-bit halves, so 70000 becomes "1 4464".
            sb.Append((CurrentDepth >> 16) + " " + (CurrentDepth & 0xFFFF));

            return sb.ToString();
        }

        CO73_Control CO73_Control;
        int prevCounter = 0;
        int CurrentDepth = 0;

        public override void RegDataReceived(RegData raw)
        {
            CurrentDepth = raw.DepthCM;

            // Data is forwarded only when the counter drops below the previous value. Since
            // prevCounter starts at 0, the first packet with a non-negative counter is never
            // shown.
            if (raw.Counter < prevCounter)
            {
                if (CO73_Control != null && !CO73_Control.IsDisposed)
                    CO73_Control.SetData(raw.DepthCM, raw.DataB);
            }
            prevCounter = raw.Counter;

        }

        public override object GetControl(object param)
        {
            // Each call replaces the field, so only the newest control gets data.
            CO73_Control = new CO73_Control();
            return CO73_Control;
        }
    }
}
