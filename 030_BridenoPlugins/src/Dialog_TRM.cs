 
/*
 * Describes a four-curve device to DialogBase through overrides that return fixed literal values.
 */
namespace Brideno.Plugins
{
    public class Dialog_TRM : DialogBase
    {
        protected override void InitCurves()
        {
            // Adds four entries in case order. All four pass 0 as the first argument rather than
            // i. The last argument is 1 for the first two entries and 2 for the last two.
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        Curves.Add(new DialogCurveInfo(0, "", "加速度", "24650", "TRM3028L", 1));
                        break;
                    case 1:
                        Curves.Add(new DialogCurveInfo(0, "", "速度", "24650", "TRM3028L", 1));
                        break;
                    case 2:
                        Curves.Add(new DialogCurveInfo(0, "", "位移", "24650", "TRM3028L", 2));
                        break;
                    case 3:
                        // This fourth entry uses a different fourth argument from the first three.
                        Curves.Add(new DialogCurveInfo(0, "", "转速", "61803", "TRM3028L", 2));
                        break;
                }
            }
        }
        public override string PltName { get { return "转速分析"; } }

        public override string DevName { get { return "TRM测试系统"; } }
        public override string Driver { get { return "2025C00001"; } }
        public Dialog_TRM() : base()
        {
        }
    }
}
