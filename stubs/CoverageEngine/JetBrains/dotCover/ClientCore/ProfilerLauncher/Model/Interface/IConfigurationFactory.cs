// Stand-in for the coverage core's factory of profiling configurations.
namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface
{
  public interface IConfigurationFactory
  {
    ProfilingConfiguration CreateConfiguration(ConfigurationContext context);
  }
}
