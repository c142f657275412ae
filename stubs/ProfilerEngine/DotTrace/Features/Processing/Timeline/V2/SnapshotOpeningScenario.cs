// Stand-in for the profiling engine's SnapshotOpeningScenario: why a snapshot is opened.
namespace JetBrains.DotTrace.Features.Processing.Timeline.V2
{
  public enum SnapshotOpeningScenario
  {
    Open
  }
}
