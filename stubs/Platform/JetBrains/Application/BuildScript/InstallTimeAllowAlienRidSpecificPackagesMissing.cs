// Stand-in for the vendor build system's InstallTimeAllowAlienRidSpecificPackagesMissing: at
// install time, packages specific to runtimes other than this one may be missing (only those of the
// native runtime must be there).
using JetBrains.Util;

namespace JetBrains.Application.BuildScript
{
  public sealed class InstallTimeAllowAlienRidSpecificPackagesMissing
  {
    public InstallTimeAllowAlienRidSpecificPackagesMissing(JetRuntimeId nativeRid) => NativeRid = nativeRid;

    public JetRuntimeId NativeRid { get; }
  }
}
