// Stand-in for the coverage core's contexts of a profiling configuration.
namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface
{
  public enum ConfigurationContext
  {
    ProfilingWithoutTest,
    ProfilingWithTest
  }
}
