/*
 * Subclasses DialogBase to supply a fixed table of fifteen curve entries and constant settings for
 * one device. InitCurves fills the inherited Curves collection, and the overridden properties
 * return literals, so the class holds no state of its own.
 */
using System.ComponentModel.Design;
using System.Dynamic;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Dialog_E2BK : DialogBase
    {
        protected override void InitCurves()
        {
            // Indices run consecutively from 0 to 14, and every entry uses the unit string ops.
            // The final argument rises from 1 to 3 in groups as the list goes on.
            Curves.Add(new DialogCurveInfo(0,   "", "I",    "һ·",   "ops", 1));
            Curves.Add(new DialogCurveInfo(1,   "", "һ·",   "ìä·",   "ops", 1));
            Curves.Add(new DialogCurveInfo(2,   "", "w",    "һ·",   "ops", 1));
            Curves.Add(new DialogCurveInfo(3,   "", "һ·",   "w", "ops", 1));

            Curves.Add(new DialogCurveInfo(4,   "", "·I",   "һ·",   "ops", 1));
            Curves.Add(new DialogCurveInfo(5,   "", "һ·",   "ìä·",   "ops", 2));
            Curves.Add(new DialogCurveInfo(6,   "", "w",    "һ·",   "ops", 2));
            Curves.Add(new DialogCurveInfo(7,   "", "һ·",   "w",    "ops", 2));

            Curves.Add(new DialogCurveInfo(8,   "", "\nҶ",  "a",    "ops", 2));
            Curves.Add(new DialogCurveInfo(9,   "", "a",    "a",    "ops", 2));
            Curves.Add(new DialogCurveInfo(10,  "", "a",    "\nҶ",  "ops", 3));
            Curves.Add(new DialogCurveInfo(11,  "", "a",    "a",    "ops", 3));

            Curves.Add(new DialogCurveInfo(12,  "", "ؼ·",  "?",    "ops", 3));
            Curves.Add(new DialogCurveInfo(13,  "", "Ҽ·",  "?",    "ops", 3));
            Curves.Add(new DialogCurveInfo(14,  "", "a",    "?",    "ops", 3));



        }

        /// <summary>
        /// Fixed at 250, replacing whatever DialogBase would otherwise return.
        /// </summary>
        public override double Cicle { get { return 250; } }

        public override string PltName => "General";

        public override string DevName => "E2Plugins_E2BK";

        public override string Driver => "ƽ";

        protected override string ChannlePrefix => "12";
    }
}
