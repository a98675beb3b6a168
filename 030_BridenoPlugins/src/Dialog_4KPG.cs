/*
 * Declares a DialogBase subclass whose InitCurves adds twelve DialogCurveInfo entries, indexed 0
 * to 11, to Curves. Its overridden properties return fixed platform, device, driver,
 * channel-prefix and DLL-prefix strings. Cicle is not overridden here.
 */
using System.Windows.Forms;
using System.Resources;

namespace Brideno.Plugins
{
    public class Dialog_4KPG : DialogBase
    {
        private static Dialog_4KPG Inst;
       
        protected override void InitCurves()
        {
            // The final argument splits the entries into three sets of four: indices 0–3 pass 1,
            // 4–7 pass 2 and 8–11 pass 3.
            Curves.Add(new DialogCurveInfo(0, ("Y"), ("D"), "INDIFF", ("0;125;25"), 1));
            Curves.Add(new DialogCurveInfo(1, ("Block"), ("S"), "INDIFF", ("1;100;3"), 1));
            Curves.Add(new DialogCurveInfo(2, ("Zone"), "K", "INDIFF", "-100;100;25", 1));
            Curves.Add(new DialogCurveInfo(3, ("Blind"), ("S"), "INDIFF", ("1;100;3"), 1));
            Curves.Add(new DialogCurveInfo(4, ("XpandHue"), "G", "INDIFF", ("1;100;3"), 2));
            Curves.Add(new DialogCurveInfo(5, ("Skin"), "Q", "INDIFF", ("1;100;3"), 2));
            Curves.Add(new DialogCurveInfo(6, ("3DMtx"), "3DMtx", "INDIFF", ("0;100;25"), 2));
            // Indices 7 and 11 are the only entries whose fourth argument is not "INDIFF".
            Curves.Add(new DialogCurveInfo(7, ("K"), "Knee", ("3;23;1"), ("0:125:25"), 2));
            // Indices 8–10 repeat the first four arguments of indices 1–3, but pass 3 as the final
            // argument.
            Curves.Add(new DialogCurveInfo(8, ("Block"), ("S"), "INDIFF", ("1;100;3"), 3));
            Curves.Add(new DialogCurveInfo(9, ("Zone"), "K", "INDIFF", ("-100;100;25"), 3));
            Curves.Add(new DialogCurveInfo(10, ("Blind"), ("S"), "INDIFF", ("1;100;3"), 3));
            Curves.Add(new DialogCurveInfo(11, ("V"), ("U'Gain"), ("0.5;2.0;0.1"), ("1;100;3"), 3));
        }
        public override string PltName
        {
            get
            {
                return "PL7700";
            }
        }
        public override string DevName
        {
            get
            {
                return "LJVC32B";
            }
        }
        public override string Driver
        {
            get
            {
                return "MP4ID";
            }
        }
        protected override string ChannlePrefix
        {
            get
            {
                return "m123";
            }
        }
        protected override string DllPrefix
        {
            get
            {
                return "Dialog_4KPG";
            }
        }


        public Dialog_4KPG()
        {
        }
    }
}
