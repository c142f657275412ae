// Stand-in for the vendor platform's DaemonCustomDataConstants: the keys of what a daemon run tells
// its stages.
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.MelbeTra.Daemon
{
  public static class DaemonCustomDataConstants
  {
    /// <summary>The lowest severity that the run's caller keeps.</summary>
    public static readonly Key<Boxed<Severity>> MinimalSeverityKey = new Key<Boxed<Severity>>("MinimalSeverity");
  }
}
