using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Панель статусов индикаторов прибора АКЦ Инструмент для печати в журнале заполнения.
    /// </summary>
    public class AKCToolStatus : BasePlugin
    {
        AKCToolStatusControl sidePanel;
        string printIndicators = "";
        /// <summary>
        /// Каналы, которые нужно отобразить в панели. Через запятую номера каналов, можно диапазоном (3-5). 
        /// </summary>
        string channelsToShow = "";
        /// <summary>Имя класса плагина (в Tag панели).</summary>
        string ClsName => GetType().Name;

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("channels"))
            {
                // Lower-cased before being handed to the panel's channel parser.
                channelsToShow = ArgParams["channels"].ToLower();
            }
            if (ArgParams.ContainsKey("print"))
            {
                printIndicators = ArgParams["print"].ToUpper();
            }
        }

        public override object GetSidePanelControl()
        {
            // The panel is rebuilt on each call, so the field always points at the latest one; the
            // Tag carries the class name with the upper-cased print list appended.
            sidePanel = new AKCToolStatusControl(channelsToShow) { Tag = ClsName + printIndicators };
            return sidePanel;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Updates happen only when the raw frame has new data, and are skipped until a panel
            // has been created.
            if (raw.HasNewData && sidePanel != null)
            {
                sidePanel.SetStates(data);
            }
        }
    }
}
