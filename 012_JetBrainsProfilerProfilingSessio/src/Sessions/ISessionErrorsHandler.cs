namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  /// <summary>
  /// Handles the errors of the profilers' sessions; every session tracker of the shell is handed the
  /// same one.
  /// </summary>
  public interface ISessionErrorsHandler
  {
  }
}
