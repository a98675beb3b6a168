/*
 * Describes one device to the shared DialogBase code through fixed overrides: two numeric
 * settings, name and driver strings, and a curve table of twenty-four DialogCurveInfo entries.
 * Every value is a literal, and nothing here reads input or keeps state of its own. In the table,
 * each entry's first argument is its slot number, and the last argument rises from 1 to 4 in
 * blocks of six.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class Dialog_EKP:DialogBase
    {
        /// <summary>
        /// Of the dialogs in this document, only this one overrides KbCount and Cicle, returning
        /// 256 and 250 here.
        /// </summary>
        public override int KbCount { get { return 256; } }
        public override double Cicle { get { return 250; } }
        protected override void InitCurves()
        {
            // i runs from 0 to 23, and each value hits exactly one case, so Curves gets one entry
            // per slot, added in slot order. A new curve needs both a higher loop bound and a
            // matching case, or the case never runs.
            for (int i = 0; i < 24; i++)
            {
                switch (i)
                {
                    // The first argument repeats i, so slot number and insertion position agree.
                    // Slots 0 to 5 pass 1 as the last argument.
                    case 0://g1
                    Curves.Add(new DialogCurveInfo(0, "", "G1", "方向盘-A峰值", "EKP 1000(Renteria)", 1));
                    break;
                    case 1:
                    Curves.Add(new DialogCurveInfo(1, "", "G2", "方向盘-B峰值", "EKP 1000(Renteria)", 1));
                    break;
                    case 2:
                    Curves.Add(new DialogCurveInfo(2, "", "G2 Ridge", "方向盘-B矩阵", "EKP 1000(Renteria)", 1));
                    break;
                    case 3:
                    Curves.Add(new DialogCurveInfo(3, "", "G4", "方向盘-D峰值", "EKP 1000(Renteria)", 1));
                    break;
                    case 4:
                    Curves.Add(new DialogCurveInfo(4, "", "G6", "方向盘-F峰值", "EKP 1000(Renteria)", 1));
                    break;
                    case 5:
                    Curves.Add(new DialogCurveInfo(5, "", "G7", "方向盘-G峰值", "EKP 1000(Renteria)", 1));
                    break;
                    // Slots 6 to 11 pass 2 as the last argument.
                    case 6:
                    Curves.Add(new DialogCurveInfo(6, "", "G7 Ridge", "方向盘-G矩阵", "EKP 1000(Renteria)", 2));
                    break;
                    case 7:
                    Curves.Add(new DialogCurveInfo(7, "", "G8", "方向盘-H峰值", "EKP 1000(Renteria)", 2));
                    break;
                    case 8:
                    Curves.Add(new DialogCurveInfo(8, "", "G8 Ridge", "方向盘-H矩阵", "EKP 1000(Renteria)", 2));
                    break;
                    case 9:
                    Curves.Add(new DialogCurveInfo(9, "", "G9 Ridge", "制动踏板-C矩阵", "EKP 1000(Renteria)", 2));
                    break;
                    case 10:
                    Curves.Add(new DialogCurveInfo(10, "", "G9", "制动踏板-C峰值", "EKP 1000(Renteria)", 2));
                    break;
                    case 11:
                    Curves.Add(new DialogCurveInfo(11, "", "G10", "制动踏板-E峰值", "EKP 1000(Renteria)", 2));
                    break;
                    // Slots 12 to 17 pass 3.
                    case 12:
                    Curves.Add(new DialogCurveInfo(12, "", "G10 Ridge", "制动踏板-E矩阵", "EKP 1000(Renteria)", 3));
                    break;
                    // Unlike its neighbours, slot 13 passes an empty fifth argument.
                    case 13:
                    Curves.Add(new DialogCurveInfo(13, "", "G11", "制药品名-H", "", 3));
                    break;
                    case 14:
                    Curves.Add(new DialogCurveInfo(14, "", "G12", "油门踏板-A矩阵", "EKP 1000(Renteria)", 3));
                    break;
                    case 15:
                    Curves.Add(new DialogCurveInfo(15, "", "G13 Ridge", "油门踏板-B矩阵", "EKP 1000(Renteria)", 3));
                    break;
                    case 16:
                    Curves.Add(new DialogCurveInfo(16, "", "G13", "油门踏板-B峰值", "EKP 1000(Renteria)", 3));
                    break;
                    case 17:
                    Curves.Add(new DialogCurveInfo(17, "", "G14 Ridge", "油门踏板-C矩阵", "EKP 1000(Renteria)", 3));
                    break;
                    // Slots 18 to 23 pass 4, which completes four blocks of six.
                    case 18:
                    Curves.Add(new DialogCurveInfo(18, "", "G14", "油门踏板-C峰值", "EKP 1000(Renteria)", 4));
                    break;
                    case 19:
                    Curves.Add(new DialogCurveInfo(19, "", "G15", "油门踏板-D峰值", "EKP 1000(Renteria)", 4));
                    break;
                    case 20:
                    Curves.Add(new DialogCurveInfo(20, "", "G16", "油门踏板-E峰值", "EKP 1000(Renteria)", 4));
                    break;
                    case 21:
                    Curves.Add(new DialogCurveInfo(21, "", "G17", "方向盘-A峰值", "EKP 1000(Renteria)", 4));
                    break;
                    case 22:
                    Curves.Add(new DialogCurveInfo(22, "", "G18", "方向盘-C峰值", "EKP 1000(Renteria)", 4));
                    break;
                    // Slot 23 passes empty text for every string but still adds an entry, keeping
                    // the count at 24 and the last block at six.
                    case 23:
                    Curves.Add(new DialogCurveInfo(23, "", "", "", "", 4));
                    break;
                }
            }
        }
        public override string PltName { get { return "惠州"; } }
        public override string DevName { get { return "1000型碰撞波形分析系统"; } }
        /// <summary>
        /// Driver and BitDriver both return empty strings here, while the other dialogs in this
        /// document return a non-empty Driver.
        /// </summary>
        public override string Driver { get { return ""; } }
        protected override string BitDriver { get => "" ; }
        public Dialog_EKP() : base()
        {
        }

    }
}
