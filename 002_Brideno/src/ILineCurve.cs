/*
 * COM-visible description of one line curve: road, colour, scale start and cost, width, formulas
 * and constants.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface ILineCurve
  {
    string Name { get; }

    int Road { get; }

    int IntColor { get; }

    double Record_Point { get; }

    string Unit { get; }

    int LineWidth { get; }

    double Count_Start { get; }

    double Value_Cost { get; }

    string Expression { get; }

    int RepFactor { get; }

    string Formula_Vs { get; }

    string Consts { get; }

    string Refers { get; }

    string ConstantSourse { get; }

    /// <summary>
    /// SaveCurveToLas is the only member of this interface that has a setter.
    /// </summary>
    bool SaveCurveToLas { get; set; }
  }
}
