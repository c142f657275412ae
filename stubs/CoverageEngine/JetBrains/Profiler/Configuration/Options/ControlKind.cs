// Stand-in for the profiler's kinds of control of a session: Auto takes a snapshot when the
// profiled program ends, Manual only when one is asked for.
namespace JetBrains.Profiler.Configuration.Options
{
  public enum ControlKind
  {
    Auto,
    Manual
  }
}
