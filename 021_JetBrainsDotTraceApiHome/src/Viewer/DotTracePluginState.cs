namespace JetBrains.DotTrace.Api.Viewer
{
  /// <summary>Whether the performance profiler's plug-in can run in this IDE.</summary>
  public enum DotTracePluginState
  {
    Unsupported,
    Enabled
  }
}
