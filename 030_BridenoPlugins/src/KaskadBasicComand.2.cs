namespace Brideno.Plugins
{
  /// <summary>
  /// Pairs a command name with its numeric code; nothing validates either value, so Name may be
  /// null.
  /// </summary>
  public class KaskadBasicComand
  {
    public string Name
    {
      get;
      set;
    }

    public int Cmd
    {
      get;
      set;
    }
  }
}
