/*
 * Recording direction and sampling basis. Down is 0 although it is declared after Up, so
 * default(RecDirection) is Down.
 */
using System.ComponentModel;

namespace Brideno.Registration
{
  public enum RecDirection
  {
    [Description("Подъём")] Up = 1,
    [Description("Спуск")] Down = 0,
    [Description("По времени")] ByTime = 2,
  }

  public enum SamplingType
  {
    [Description("По глубине")] Depth,
    [Description("По времени")] Time,
    [Description("По счётчику")] Counter,
  }
}
