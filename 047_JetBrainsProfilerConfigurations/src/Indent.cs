namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Numbers of left panel indent.
  /// </summary>
  public enum Indent
  {
    /// <summary>
    /// Values are contiguous from zero, so the numeric value equals the indent depth.
    /// </summary>
    NoIndent = 0, Indent1 = 1, Indent2 = 2
  }
}
