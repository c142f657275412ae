// Stand-in for the profiler's identity of a profiler core: one per profiled process.
using System;

namespace JetBrains.Profiler.Identities
{
  public sealed class CoreIdentity : IIdentity
  {
    public CoreIdentity(Guid coreGuid) { CoreGuid = coreGuid; }

    public Guid CoreGuid { get; }
    CoreIdentity IIdentity.CoreIdentity => this;
  }
}
