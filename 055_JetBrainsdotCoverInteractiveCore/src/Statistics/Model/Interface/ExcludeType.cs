namespace JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface
{
  /// <summary>
  /// Defines the set of types for entity excluding.
  /// </summary>
  public enum ExcludeType
  {
    /// <summary>
    /// Values logged as the exclude_type field of exclusion events.
    /// </summary>
    This,
    AllExceptThis,
    ThisAndCreateRuntimeFilter,
  }
}
