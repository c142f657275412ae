// Stand-in for the profiling engine's IHostOptions: the options of the host of a profiling session.
namespace JetBrains.Profiler.Configuration.Options
{
  public interface IHostOptions
  {
  }
}
