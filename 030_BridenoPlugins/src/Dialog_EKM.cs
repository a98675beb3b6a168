/*
 * Subclasses DialogBase with four curve entries and literal names for one device. Unlike
 * Dialog_E2BK, it leaves Cicle and ChannlePrefix to the base class.
 */
using System.ComponentModel.Design;
using System.Dynamic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Dialog_EKM : DialogBase
    {
        protected override void InitCurves()
        {
            // Indices run from 0 to 3. The last argument is 1 for the first pair and 2 for the
            // second.
            Curves.Add(new DialogCurveInfo(0,   "һ·",   "ʱ", "ʱ", "ops", 1));
            Curves.Add(new DialogCurveInfo(1,   "һ·",   "", "ʱ",     "ops", 1));
            Curves.Add(new DialogCurveInfo(2,   "а",     "ʱ", "ʱ",     "ops", 2));
            Curves.Add(new DialogCurveInfo(3,   "а·",   "ʱ", "ʱ",     "ops", 2));
        }

        public override string PltName => "General";

        public override string DevName => "E2Plugins_EKM";

        public override string Driver => "ƽ";
    }
}
