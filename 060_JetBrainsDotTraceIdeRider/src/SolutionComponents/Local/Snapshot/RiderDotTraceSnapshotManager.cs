using System.Linq;
using JetBrains.Annotations;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Util;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot
{
  /// <summary>
  /// The snapshots that the profiler's viewer has open in the IDE, created in the profiler's
  /// pluggable container with that viewer.
  /// </summary>
  public class RiderDotTraceSnapshotManager
  {
    private readonly IDotTraceViewerApi myViewerApi;

    public RiderDotTraceSnapshotManager([NotNull] IDotTraceViewerApi viewerApi)
    {
      myViewerApi = viewerApi;
    }

    /// <summary>
    /// Closes the open snapshot whose index file is the given path; false when none is open.
    /// </summary>
    public bool TryCloseSnapshot([NotNull] FileSystemPath indexFilePath)
    {
      var snapshot = myViewerApi.Snapshots.FirstOrDefault(controller => controller.SnapshotPath == indexFilePath);
      if (snapshot == null)
        return false;
      snapshot.CloseSnapshot();
      return true;
    }
  }
}
