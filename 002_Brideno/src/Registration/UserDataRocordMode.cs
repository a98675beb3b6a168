/*
 * When user data is recorded: on Sk (0) or on every frame (1).
 */
using System.ComponentModel;

namespace Brideno.Registration
{
  public enum UserDataRocordMode
  {
    [Description("На ШК")] Sk,
    [Description("Каждый кадр")] EveryFrame,
  }
}
