/*
 * A registration plugin that gathers three decimals from a dialog, sends a result speed built from
 * them and writes them into each recorded well's custom variables. Activate may preload the CPM
 * value from user settings. The menu and values are static, so every instance shares them, and
 * WritingInterval stores whatever the last confirmed dialog or the saved setting left there.
 */
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;
using static HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu;

namespace Brideno.Plugins
{
    public class KatkoTomDepth : BasePlugin
    {

        /// <summary>
        /// Built once in the static constructor; PluginMenuClick matches it by reference.
        /// </summary>
        private static PluginMenu registrationMenu;
        /// <summary>
        /// These stay zero until the dialog is confirmed, except cpmValue, which Activate can load
        /// first.
        /// </summary>
        private static decimal tomValue;
        private static decimal cpmValue;
        private static decimal nMetValue;


        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            object obj = UserSettings.Get(jauOneo4u95(83556));
            if (!(obj is decimal))
            {
                // A missing or non-decimal setting leaves cpmValue as it was.
                return;
            }
            cpmValue = (decimal)obj;
        }

        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[] { registrationMenu };
        }


        public override void PluginMenuClick(PluginMenu m)
        {
            decimal mResSpeed;
            if (m != registrationMenu)
            {
                return;
            }
            var form = new KatkoTomDepthForm();
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            tomValue = form.TOM_numericUpDown.Value;
            cpmValue = form.CPM_numericUpDown.Value;
            nMetValue = form.N_MET_numericUpDown.Value;
            // N_MET plus CPM minus TOM; for example 10 + 2 - 5 gives 7.
            mResSpeed = (((form.N_MET_numericUpDown.Value + form.CPM_numericUpDown.Value) - form.TOM_numericUpDown.Value) );
            Registrator.SendRegComand(new RegCommand(RegCommandType.SetResultSpeed_ChangeMode, new decimal[]{mResSpeed}), this);
        }
      



        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);

            if (info.Well.ReferInfo.CustomVaribles == null)
            {
                // Creates the collection so the Set calls below have a target.
                info.Well.ReferInfo.CustomVaribles = new VaribleCollection();
            }
            VaribleCollection obj = info.Well.ReferInfo.CustomVaribles;
            obj.Set(jauOneo4u95(83630), tomValue.ToString());
            obj.Set(jauOneo4u95(83640), cpmValue.ToString());
            obj.Set(jauOneo4u95(83654), nMetValue.ToString());
            obj.Set(jauOneo4u95(36994), BuildRecordPoints(cpmValue));
        }
        
        
        
        private string BuildRecordPoints(decimal a)
        {
            StringBuilder builder = new StringBuilder();
            foreach (LineCurve curve in ((Planshet)Planshet).LineCurves)
            {
                decimal mRecordPoint = curve.RecordPoint;
                // Curves with a zero or negative record point are left out.
                if (mRecordPoint > 0)
                {
                    // Each point is shifted by the offset; record point 3 with CPM 2 is written as
                    // 5.
                    builder.Append(string.Format(jauOneo4u95(37026), curve.Name, mRecordPoint + a));
                }
            }
            // Returns an empty string when no curve qualifies.
            return builder.ToString().Trim();
        }

        static KatkoTomDepth()
        {
            PluginMenu menu = new PluginMenu();
            menu.Caption = jauOneo4u95(83682);
            menu.Category = PluginMenuCategory.Registration;
            registrationMenu = menu;
        }
    }
}
