// Stand-in for the coverage core's client components: the profiling configurations and the
// profiler launcher.
using JetBrains.Application.Components;
using JetBrains.dotCover.ClientCore.ProfilerLauncher.Model;

namespace JetBrains.dotCover.ClientCore.SimpleContainer
{
  public static class ClientCoreComponentsFactory
  {
    public static void AddShellComponents(ComponentContainer container) =>
      container.RegisterTypes(new[] { typeof(ConfigurationFactory), typeof(ProfilerLauncher.Model.ProfilerLauncher) });
  }
}
