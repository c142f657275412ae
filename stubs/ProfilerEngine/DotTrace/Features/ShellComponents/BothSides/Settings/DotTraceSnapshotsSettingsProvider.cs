// Stand-in for the profiling engine's snapshots settings: snapshots are kept in a folder of the
// system's temporary folder.
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.ShellComponents.BothSides.Settings
{
  [ShellComponent]
  [ZoneMarker(typeof(IDotTraceZone))]
  public sealed class DotTraceSnapshotsSettingsProvider : IDotTraceSnapshotsSettingsProvider
  {
    public FileSystemPath SnapshotsFolder { get; } = FileSystemPath.Parse(System.IO.Path.GetTempPath()).Combine("Snapshots");
  }
}
