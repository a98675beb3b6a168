/*
 * Interface languages valued 0 to 3. Default is declared last, so default(Language) is Russian,
 * not Default.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum Language
  {
    [Description("Русский")] Russian,
    [Description("Английский")] English,
    [Description("Азербайджанский")] Azerbaijani,
    [Description("По умолчанию")] Default,
  }
}
