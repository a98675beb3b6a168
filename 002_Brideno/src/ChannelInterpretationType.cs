/*
 * Whether a channel value is read as signed (0) or unsigned (1).
 */
using System.ComponentModel;

namespace Brideno
{
  public enum ChannelInterpretationType
  {
    [Description("Знаковое")] Signed,
    [Description("Беззнаковое")] Unsigned,
  }
}
