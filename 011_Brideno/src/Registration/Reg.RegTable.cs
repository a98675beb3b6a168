namespace Brideno.Registration {
  /// <summary>
  /// Форматы таблиц
  /// </summary>
  public enum TableSize { 
    /// <summary>
    /// Small is 0, so an unset table size reads as Small.
    /// </summary>
    Small = 0,
    Large = 1,
  }

}
