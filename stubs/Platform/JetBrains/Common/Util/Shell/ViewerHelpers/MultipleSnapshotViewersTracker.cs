// Stand-in for the vendor platform's MultipleSnapshotViewersTracker: the running viewers that have a
// snapshot open. The viewer programs are not here, so none has one open.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.Common.Util.Shell.ViewerHelpers
{
  public sealed class MultipleSnapshotViewersTracker
  {
    public MultipleSnapshotViewersTracker(IRemoteInstanceManager remoteInstanceManager) { }

    public IEnumerable<ActiveViewer> GetConflictingViewersBySnapshot(FileSystemPath snapshot) => Enumerable.Empty<ActiveViewer>();
  }
}
