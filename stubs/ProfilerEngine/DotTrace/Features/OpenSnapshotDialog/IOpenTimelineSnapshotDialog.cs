// Stand-in for the profiling engine's IOpenTimelineSnapshotDialog: asks the user for a timeline
// snapshot file.
using System.Threading.Tasks;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Util;

namespace JetBrains.DotTrace.Features.OpenSnapshotDialog
{
  public interface IOpenTimelineSnapshotDialog
  {
    Task<FileSystemPath> ShowAsync(IDataSink<SnapshotFilter> filterProvider = null);
  }
}
