namespace JetBrains.DotTrace.Api.Viewer
{
  /// <summary>The performance profiler's feature in the IDE: its state, and its activation behind a paywall.</summary>
  public interface IDotTraceFeature
  {
    DotTracePluginState State { get; }
    void ActivateFeature(string paywallReason);
  }
}
