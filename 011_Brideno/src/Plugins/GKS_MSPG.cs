/*
 * Plugin that holds its config, control, a GKS43Writer and a list of byte arrays, with a data
 * counter, a recording flag and a first-pass flag, behind the base plugin's control, data,
 * registering and recording overrides.
 */
using System.Collections.Generic;
using Brideno.Models;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_MSPG : BasePlugin
    {
        GKS_MSPG_Config conf;
        GKS_MSPG_Control control;
        int dataCounter = 0;
        bool isRecording = false;
        int Cnt = 0;
        GKS43Writer writer = new GKS43Writer();
        bool first = true;
        List<byte[]> Datas_GK_MSPG = new List<byte[]>();

        public override object GetControl(object param)
        {
            return null;
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void StartRegistring()
        {
        }

        /// <summary>
        /// Each GdsStatus value names its own ini file.
        /// </summary>
        string IniFileName { get { return "GKS_MSPG_" + WellInfo.GdsStatus.ToString() + ".ini"; } }

        public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
        }
    }

}
