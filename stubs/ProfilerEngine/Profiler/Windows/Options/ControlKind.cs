// Stand-in for the profiling engine's ControlKind: who starts and stops the collection of data.
namespace JetBrains.Profiler.Windows.Options
{
  public enum ControlKind
  {
    User,
    Api
  }
}
