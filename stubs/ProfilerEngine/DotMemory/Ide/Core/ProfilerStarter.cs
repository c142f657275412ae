// Stand-in for the memory profiler's ProfilerStarter, which starts the profiler's own program for
// a configuration. That program is not here, so starting a session fails with the reason.
using System;
using JetBrains.Application.Install.Installable;
using JetBrains.Profiler.Configuration;

namespace DotMemory.Ide.Core
{
  public static class ProfilerStarter
  {
    public static void Profile(ProfileConfiguration configuration, InstalledProductsDiscoveryComponent installedProducts, ICommandLineParametersInheritor inheritor) =>
      throw new InvalidOperationException($"The memory profiler is not installed here; cannot profile with {string.Join(" ", inheritor.InheritedArguments)}".TrimEnd());
  }
}
