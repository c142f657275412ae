// Stand-in for the profiling engine's IInfo: the information a profiling session shows about what it profiles.
namespace JetBrains.Profiler.Configuration.Info
{
  public interface IInfo
  {
  }
}
