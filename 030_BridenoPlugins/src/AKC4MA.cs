/*
 * Builds a status side panel for the AKC4MA instrument and refreshes it each time a register
 * packet arrives. Three words of the packet's ushort array are turned into labelled strings, and
 * the panel shows them. RegDataReceived runs the base handling first and then updates the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;


namespace Brideno.Plugins
{
    public class AKC4MA: VAK32
    {
        /// <summary>
        /// Per instance, so each AKC4MA instance feeds the panel its own GetSidePanelControl created last.
        /// </summary>
        AKC8CM_Status_Control stc = new AKC8CM_Status_Control();


        protected override string PrmName
        {
            get { return "AKS Control"; }
        }
        public override object GetSidePanelControl()
        {
            // Each call replaces the field, and the Tag carries the Planshet name.
            stc = new AKC8CM_Status_Control();
            stc.Tag = this.Planshet.Name;
            return stc;
        }

        /// <summary>
        /// разбор данных, полученных с прибора
        /// </summary>
        Dictionary<string, string> GetValues(ushort[] a)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();

            // Only the low byte is kept and read as a character, so a word of 0x0061 gives 'a',
            // which is shown as "A".
            char diameter = (char)(a[504] & 0xFF);
            d.Add("профиль номер", "номер профиля: " + diameter.ToString().ToUpper());

            d.Add("Сработавшие секции", string.Format("{0}", a[506]));

            d.Add("Ошибка СД", GetSdErrStatus(a[517]));

            return d;
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            if (stc != null)
                stc.SetValues(GetValues((ushort[])raw.DataB));
        }
    }
}
