// Stand-in for the coverage core's factory of profiling configurations: a new configuration with
// no program, automatic control and no filters.
using JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface;

namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model
{
  public class ConfigurationFactory : IConfigurationFactory
  {
    public ProfilingConfiguration CreateConfiguration(ConfigurationContext context) => new ProfilingConfiguration(context);
  }
}
