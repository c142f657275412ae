// Stand-in for the profiling engine's IArgument: the argument of a profiling session: what is started or attached to.
namespace JetBrains.Profiler.Configuration.Argument
{
  public interface IArgument
  {
  }
}
