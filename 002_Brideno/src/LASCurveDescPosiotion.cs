/*
 * Where a curve's description goes in a LAS file: on the curve line or in the OtherInformation
 * block.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum LASCurveDescPosiotion
  {
    [Description("Описание кривой")] Curve,
    [Description("Блок OtherInformation")] OtherInformationBlock,
  }
}
