/*
 * Subclasses DialogBase with five curve entries and literal settings. Unlike the other dialogs
 * here, its entries use ma and v as unit strings rather than ops.
 */
using System.ComponentModel.Design;
using System.Dynamic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Dialog_IK6 : DialogBase
    {
        protected override void InitCurves()
        {
            // Indices run from 0 to 4. The first two entries use ma and the remaining three use v.
            Curves.Add(new DialogCurveInfo(0,   "ǿ",  "ֱ",  "ǿ", "ma", 1));
            Curves.Add(new DialogCurveInfo(1,   "ǿ",  "", "ǿ", "ma", 1));
            Curves.Add(new DialogCurveInfo(2,   "ѹ",  "ֱ",  "ѹ", "v", 1));
            Curves.Add(new DialogCurveInfo(3,   "ѹȷ", "Ϊ",  "ѹ", "v", 2));
            Curves.Add(new DialogCurveInfo(4,   "ѹȷ", "Ϊ",  "ѹ", "v", 2));
        }

        /// <summary>
        /// Set to 90 here, against 250 in Dialog_E2BK.
        /// </summary>
        public override double Cicle { get { return 90; } }

        public override string PltName => "Microsoft Print to PDF";

        public override string DevName => "E2Plugins_IK6";

        public override string Driver => "";

        protected override string ChannlePrefix => @"";
    }
}
