// Stand-in for the profiling engine's IDotTraceSnapshotsSettingsProvider: where snapshots and
// their temporary files are kept.
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings
{
  public interface IDotTraceSnapshotsSettingsProvider
  {
    FileSystemPath SnapshotsFolder { get; }
  }
}
