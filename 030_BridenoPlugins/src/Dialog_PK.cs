/*
 * Declares a dialog with a 13-entry curve table and a cycle value of 30. It overrides neither
 * LoadGetDataFunc nor GetData, so data loading follows the inherited path.
 */
namespace Brideno.Plugins
{
    public class Dialog_PK : DialogBase
    {
        /// <summary>
        /// 60 / 2 is integer division giving 30, which is then converted to 30.0 for the double
        /// return.
        /// </summary>
        public override double Cicle => 60 / 2;

        /// <summary>
        /// Adds indices 0 to 12 in order, grouped into bands 1 to 3 by the last argument. Entry 12
        /// carries "3LC" after two "4LC" entries.
        /// </summary>
        protected override void InitCurves()
        {
            Curves.Add(new DialogCurveInfo(0, "Inclin", "URI", "Gra", "1LC", 1));
            Curves.Add(new DialogCurveInfo(1, "Inclin", "URI", "Gra", "1LC", 1));
            Curves.Add(new DialogCurveInfo(2, "GAL", "Density", "qPlast.", "1LC", 1));
            Curves.Add(new DialogCurveInfo(3, "GAL", "Density", "qPlast.", "1LC", 1));
            Curves.Add(new DialogCurveInfo(4, "GAL", "QBK_mean", "qCalib", "2LC", 2));
            Curves.Add(new DialogCurveInfo(5, "GAL", "QBK_mean", "qCalib", "2LC", 2));
            Curves.Add(new DialogCurveInfo(6, "GAL", "QPK_mean", "qCalib", "3LC", 2));
            Curves.Add(new DialogCurveInfo(7, "GAL", "QPK_mean", "qCalib", "3LC", 2));
            Curves.Add(new DialogCurveInfo(8, "PULS", "N_cnt_mean", "N_cnt_mean", "3LC", 3));
            Curves.Add(new DialogCurveInfo(9, "COUNT", "NPK_cnt_mean", "qPorow", "3LC", 3));
            Curves.Add(new DialogCurveInfo(10, "H2O", "Hw", "Porw", "4LC", 3));
            Curves.Add(new DialogCurveInfo(11, "H2O", "Hw", "Porw", "4LC", 3));
            Curves.Add(new DialogCurveInfo(12, "COUNT", "NPK_byHw", "N_byHw", "3LC", 3));
        }

        public override string PltName => "GK";

        public override string DevName => "PLKG";

        public override string Driver => "PK";
    }
}
