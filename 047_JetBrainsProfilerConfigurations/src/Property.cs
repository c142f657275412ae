namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Enum of all possible configurable application properties
  /// </summary>
  public enum Property
  {
    /// <summary>
    /// Single member, so its underlying value is zero and the default of Property.
    /// </summary>
    IsEnabled
  }
}
