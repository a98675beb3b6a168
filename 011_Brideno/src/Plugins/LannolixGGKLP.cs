/*
 * A plugin that echoes each received packet to the console, offers no control, and keeps the most
 * recent calculated data set.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class LannolixGGKLP : SourseActParamPlugin
    {
        public LannolixGGKLP()
        {
        }

        public override void RegDataReceived(RegData raw)
        {
            // Writes the whole packet text to the console for each received packet.
            Console.WriteLine(raw.ToString());
        }

        static LannolixGGKLPControl tab;
        /// <summary>
        /// Returns null for every parameter.
        /// </summary>
        public override object GetControl(object param)
        {
            return null;
        }

        private RegistredData real;
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Overwritten on each call, so only the latest data set is kept.
            real = data;
        }
    }
}
