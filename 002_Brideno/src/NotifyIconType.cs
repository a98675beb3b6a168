/*
 * The icon kind passed to ShowNotifyMessage: Info, Warning or Error, valued 0 to 2.
 */
namespace Brideno
{
  public enum NotifyIconType
  {
    Info,
    Warning,
    Error,
  }
}
