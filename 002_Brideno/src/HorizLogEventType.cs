/*
 * Four tags for log entries, valued 0 to 3. Each AddLogData overload takes one of them.
 */
namespace Brideno
{
  public enum HorizLogEventType
  {
    Adap,
    Reg,
    Dev,
    Success,
  }
}
