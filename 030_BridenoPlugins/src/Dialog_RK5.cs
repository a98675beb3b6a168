/*
 * Defines two device dialogs on DialogBase. Dialog_RK5 builds a fifteen-entry curve table and
 * fixes its name, prefix and driver strings. Dialog_RK4 derives from Dialog_RK5, so it inherits
 * that table and replaces only the text overrides. Every value is a literal.
 */
using Brideno;
using static Brideno.Plugins.Dialog_RK5;

namespace Brideno.Plugins
{
    public class Dialog_RK5 : DialogBase
    {
        protected override void InitCurves()
        {
            // i runs from 0 to 14 with one case per value, so Curves gets fifteen entries in slot
            // order, each with a first argument equal to i.
            for (int i = 0; i < 15; i++)
            {
                switch (i)
                {
                    // All fifteen entries share the same fourth argument. The third argument steps
                    // G1 to G4, then G11 to G21. The last argument is 1 for slots 0 to 4.
                    case 0://g1
                        Curves.Add(new DialogCurveInfo(0, "", "G1", "01320587", "韩国光州", 1));
                        break;
                    case 1:
                        Curves.Add(new DialogCurveInfo(1, "", "G2", "01320587", "韩国光州", 1));
                        break;
                    case 2:
                        Curves.Add(new DialogCurveInfo(2, "", "G3", "01320587", "韩国光州", 1));
                        break;
                    case 3:
                        Curves.Add(new DialogCurveInfo(3, "", "G4", "01320587", "韩国光州", 1));
                        break;
                    case 4:
                        Curves.Add(new DialogCurveInfo(4, "", "G11", "01320587", "韩国光州", 1));
                        break;
                    case 5:
                        // Slots 5 to 9 pass 2 as the last argument.
                        Curves.Add(new DialogCurveInfo(5, "", "G12", "01320587", "韩国光州", 2));
                        break;
                    case 6:
                        Curves.Add(new DialogCurveInfo(6, "", "G13", "01320587", "韩国光州", 2));
                        break;
                    case 7:
                        Curves.Add(new DialogCurveInfo(7, "", "G14", "01320587", "韩国光州", 2));
                        break;
                    case 8:
                        Curves.Add(new DialogCurveInfo(8, "", "G15", "01320587", "韩国光州", 2));
                        break;
                    case 9:
                        // Slots 9 and 11 pass a different fifth string from the other thirteen
                        // entries.
                        Curves.Add(new DialogCurveInfo(9, "", "G16", "01320587", "华光州", 2));
                        break;
                    case 10:
                        // Slots 10 to 14 pass 3, giving three blocks of five.
                        Curves.Add(new DialogCurveInfo(10, "", "G17", "01320587", "韩国光州", 3));
                        break;
                    case 11:
                        Curves.Add(new DialogCurveInfo(11, "", "G18", "01320587", "华光州", 3));
                        break;
                    case 12:
                        Curves.Add(new DialogCurveInfo(12, "", "G19", "01320587", "韩国光州", 3));
                        break;
                    case 13:
                        Curves.Add(new DialogCurveInfo(13, "", "G20", "01320587", "韩国光州", 3));
                        break;
                    case 14:
                        Curves.Add(new DialogCurveInfo(14, "", "G21", "01320587", "韩国光州", 3));
                        break;
                }
            }
        }
        public override string PltName { get { return "蜻 门"; } }
        public override string DevName { get { return "RK-5高级数据采集和分析系统"; } }
        /// <summary>
        /// Both classes in this file return "CH" here; the other dialogs in this document do not
        /// override ChannlePrefix.
        /// </summary>
        protected override string ChannlePrefix { get { return "CH"; } }
        public override string Driver { get { return "200508-35"; } }
        public Dialog_RK5() : base()
        {
        }
    }
    /// <summary>
    /// Dialog_RK4 does not override InitCurves, so it gets Dialog_RK5's fifteen curves. Of its
    /// overrides, only DevName returns a value that differs from the parent's.
    /// </summary>
    public class Dialog_RK4 : Dialog_RK5
    {
        public override string PltName { get { return "蜻 门"; } }
        public override string DevName { get { return "RK-4高级数据采集和分析系统"; } }
        protected override string ChannlePrefix { get { return "CH"; } }
        public override string Driver { get { return "200508-35"; } }
        public Dialog_RK4() : base()
        {
        }
    }

}
