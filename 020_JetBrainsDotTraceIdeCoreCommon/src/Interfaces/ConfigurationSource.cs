namespace JetBrains.DotTrace.Ide.Core.Common.Interfaces
{
  /// <summary>
  /// Where a profiling session's configuration comes from: a run configuration of the IDE, or an
  /// attach to a running process.
  /// </summary>
  public enum ConfigurationSource
  {
    Rider,
    Attach
  }
}
