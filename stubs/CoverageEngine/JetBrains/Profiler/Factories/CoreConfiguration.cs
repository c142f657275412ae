// Stand-in for the profiler's configuration of its core. The stand-in engine has no core to
// configure: the launcher only notes that one was given.
namespace JetBrains.Profiler.Factories
{
  public struct CoreConfiguration
  {
  }
}
