// Stand-in for the profiler's identity of a snapshot: the core that took it.
namespace JetBrains.Profiler.Identities
{
  public sealed class SnapshotIdentity : IIdentity
  {
    public SnapshotIdentity(CoreIdentity coreIdentity) { CoreIdentity = coreIdentity; }

    public CoreIdentity CoreIdentity { get; }
  }
}
