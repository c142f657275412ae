// Stand-in for the vendor platform's ImmutableContextBoundMountPoints: the settings layers (mount
// points) that a settings store is bound to.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Settings.Implementation
{
  public sealed class ImmutableContextBoundMountPoints
  {
    public ImmutableContextBoundMountPoints(IEnumerable<ISettingsStorageMountPoint> mountPoints) { MountPoints = mountPoints.ToList(); }

    public IReadOnlyList<ISettingsStorageMountPoint> MountPoints { get; }

    public static ImmutableContextBoundMountPoints Create(params ISettingsStorageMountPoint[] mountPoints) => new ImmutableContextBoundMountPoints(mountPoints);
  }
}
