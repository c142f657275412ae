// Stand-in for the profiling engine's SnapshotFilter: which snapshot files an open dialog shows.
namespace JetBrains.DotTrace.Features.OpenSnapshotDialog
{
  public sealed class SnapshotFilter
  {
    public SnapshotFilter(string extension) { Extension = extension; }

    public string Extension { get; }
  }
}
