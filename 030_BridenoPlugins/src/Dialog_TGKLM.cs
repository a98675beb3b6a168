/*
 * Declares a DialogBase subclass that adds ten DialogCurveInfo entries, indexed 0 to 9. Of the
 * string properties it overrides only DevName, PltName and Driver, so ChannlePrefix and DllPrefix
 * keep their base-class definitions.
 */
using System.Windows.Forms;
using System.Resources;


namespace Brideno.Plugins
{
    public class Dialog_TGKLM : DialogBase
    {
        internal static Dialog_TGKLM Instance;

        protected override void InitCurves()
        {
            // The final argument is 1 for indices 0–2, 2 for indices 3–6 and 3 for indices 7–9.
            Curves.Add(new DialogCurveInfo(0, ("K"), "Knee", ("3;23;1"), "0:125:25", 1));
            Curves.Add(new DialogCurveInfo(1, ("V"), ("U'Gain"), ("0.5;2.0;0.1"), ("-12;20;2"), 1));
            Curves.Add(new DialogCurveInfo(2, ("U"), ("U,dB"), "-12;20;0.5", "-12;20;2", 1));
            // From index 3 onward the fourth argument is an empty string, whereas indices 0–2 pass
            // a non-empty value there.
            Curves.Add(new DialogCurveInfo(3, "P", ("P,EV"), "", "-3.0;3.0;0.5", 2));
            Curves.Add(new DialogCurveInfo(4, ("Z"), ("Z:NTSC"), "", ("0;125;25"), 2));
            Curves.Add(new DialogCurveInfo(5, "R", ("R,%"), "", ("0:100:10"), 2));
            Curves.Add(new DialogCurveInfo(6, ("Sharp"), ("d'Sharp"), "", ("2000;4098;2"), 2));
            Curves.Add(new DialogCurveInfo(7, ("G"), ("Gamma"), "", "100;200;50", 3));
            Curves.Add(new DialogCurveInfo(8, ("I'Sat"), ("S,I,dB"), "", "-12;20;3", 3));
            Curves.Add(new DialogCurveInfo(9, ("Y"), ("L"), "", "K", 3));
        }

        public override string DevName
        {
            get
            {
                return "DMPJVCNL";
            }
        }
        public override string PltName
        {
            get
            {
                return "PCL";
            }
        }
        public override string Driver
        {
            get
            {
                return "MP5IDL";
            }
        }


        public Dialog_TGKLM()
        {
        }
    }//class

}//namespace
