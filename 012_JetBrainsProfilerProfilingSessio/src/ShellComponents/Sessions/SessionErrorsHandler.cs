using JetBrains.Profiler.ProfilingSessions.Sessions;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions
{
  /// <summary>The shell's handler of the profilers' sessions' errors.</summary>
  [ShellComponent]
  public class SessionErrorsHandler : ISessionErrorsHandler
  {
  }
}
