// Stand-in for the profiling engine's ISnapshotStateAccessorFactory: the saved view state of a
// snapshot, in the settings storage mounted at a path.
using JetBrains.Application.Settings.Implementation;

namespace JetBrains.DotTrace.Features.SavedState
{
  public interface ISnapshotStateAccessorFactory
  {
    ISnapshotStateAccessor GetAccessor(SettingsStorageMountPoint.MountPath mountPath = null);
  }
}
