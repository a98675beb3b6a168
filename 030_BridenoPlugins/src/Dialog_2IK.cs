/*
 * Declares a DialogBase subclass that adds eleven DialogCurveInfo entries to the inherited Curves
 * collection. It also returns fixed strings for the platform, device, driver, channel prefix and
 * DLL prefix, and reports a Cicle value of 240. InitCurves is protected, so only DialogBase or its
 * subclasses can call it, not outside code.
 */
using System.Windows.Forms;
using System.Resources;

namespace Brideno.Plugins
{
    public class Dialog_2IK : DialogBase
    {
        private static Dialog_2IK Inst;
        public override double Cicle { get { return 240d; } }

        protected override void InitCurves()
        {
            // Indices run from 0 to 10 in order. The final argument is 1 for the first four
            // entries, 2 for the next four and 3 for the last three.
            Curves.Add(new DialogCurveInfo(0, ("V"), "Lift Master", "P", ("-100;100;10"), 1));
            Curves.Add(new DialogCurveInfo(1, ("V"), "Lift B", "P", "-100;100;10", 1));
            Curves.Add(new DialogCurveInfo(2, ("V"), "Lift R", "P", "-100;100;10", 1));
            Curves.Add(new DialogCurveInfo(3, ("V"), "Lift G", "P", "-100;100;10", 1));
            Curves.Add(new DialogCurveInfo(4, ("V"), "Skin Detail", "P", "-100;100;50", 2));
            Curves.Add(new DialogCurveInfo(5, ("V"), "Chroma", "P", "-100;100;10", 2));
            Curves.Add(new DialogCurveInfo(6, ("V"), "Cr Hi", "P", "-100;100;10", 2));
            Curves.Add(new DialogCurveInfo(7, ("V"), "Gamma B", "P", "-100;100;5", 2));
            Curves.Add(new DialogCurveInfo(8, ("V"), "Gamma R", "P", "-100;100;5", 3));
            Curves.Add(new DialogCurveInfo(9, ("V"), "Gamma G", "P", "-100;100;5", 3));
            Curves.Add(new DialogCurveInfo(10, ("V"), "Curve 10", "P", "-100;100;10", 3));
        }

        public override string PltName { get { return ("PP6200"); } }
        public override string DevName { get { return ("MangerMP"); } }
        public override string Driver { get { return ("MP4IDL"); } }
        protected override string ChannlePrefix { get { return ($"kjodsp"); } }
        protected override string DllPrefix { get { return (@"Dialog_2IK"); } }



        public Dialog_2IK()
        {
        }
    }
}
