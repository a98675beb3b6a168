/*
 * Subclasses DialogBase with eight curve entries, indexed 0 to 7, and literal device names. Cicle
 * and ChannlePrefix are not overridden, so the base class values apply.
 */
using System.ComponentModel.Design;
using System.Dynamic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Dialog_GK : DialogBase
    {
        protected override void InitCurves()
        {
            // All entries use the unit string ops. The last argument steps from 1 to 3 across
            // three groups: three entries at 1, three at 2 and two at 3.
            Curves.Add(new DialogCurveInfo(0,   "ͼ",      "Igbt",     "ͼ",  "ops", 1));
            Curves.Add(new DialogCurveInfo(1,   "·Ͼл", "··",     "ͼ",  "ops", 1));
            Curves.Add(new DialogCurveInfo(2,   "ĸ°װ", "ĸ·",     "ͼ",  "ops", 1));
            Curves.Add(new DialogCurveInfo(3,   "ĸ",      "ĸ",     "ͼ",  "ops", 2));
            Curves.Add(new DialogCurveInfo(4,   "Բο°װ", "Բο",    "ͼ",  "ops", 2));
            Curves.Add(new DialogCurveInfo(5,   "Դи",    "xA",     "xVдʱ", "ops", 2));
            Curves.Add(new DialogCurveInfo(6,   "ϵ͵ƽи",  "Ŀ",    "ʱ",   "ops", 3));
            Curves.Add(new DialogCurveInfo(7,   "ϵ͵ƽ·",  "·",    "ͼ",  "ops", 3));
        }

        public override string PltName => "General";

        public override string DevName => "E2Plugins_GK";

        public override string Driver => "ƽ";
    }
}
