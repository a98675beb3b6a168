/*
 * Three options, with Russian display texts, for adding a curve: not at all (0), at the start (1)
 * or at the end (2).
 */
using System.ComponentModel;

namespace Brideno
{
  public enum AddCurveParam
  {
    [Description("Нет")] No,
    [Description("В начале")] Begin,
    [Description("В конце")] End,
  }
}
