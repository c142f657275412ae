using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Env
{
  [EnvironmentComponent]
  [ZoneMarker]
  public class RiderFileSystemTracker : FileSystemTrackerImpl, IRequire<IRiderFeatureEnvironmentZone>
  {
    public RiderFileSystemTracker(Lifetime lifetime, [CanBeNull] SynchronizationPoints synchronizationPoints, [CanBeNull] IThreading threading)
      : base(lifetime, synchronizationPoints, threading)
    {
      // It is possible to optimize FS tracking in isolation mode within Rider
      // since all changes are made inside IDE and we don't need to track FS events.
      base.Enabled = false;
    }

    /// <summary>
    /// Tracking stays off for good: the getter always returns false, and trying to enable it fails
    /// an assertion.
    /// </summary>
    public override bool Enabled
    {
      get => false;
      set => Assertion.Assert(!value, "Can't enable file system tracker");
    }
  }
}
