namespace Brideno.Registrators {
  /// <summary>
  /// Частота актора
  /// </summary>
  public enum AktorFreq {
    /// <summary>
    /// Each value is the number in its name, so F300 is 300; NULL is 0.
    /// </summary>
    F200 = 200,
    F300 = 300,
    F400 = 400,
    NULL = 0
  }

}
