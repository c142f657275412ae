// Stand-in for the profiling engine's ICoreOptions: the options of the profiling core (profiling type, measure).
namespace JetBrains.Profiler.Configuration.Options
{
  public interface ICoreOptions
  {
  }
}
