namespace Mono.Debugging.Client
{
  /// <summary>
  /// The kind of runtime a session debugs; each backend derives its own. A session component marked
  /// for a debugger type is created in sessions of that type and of the types derived from it, so
  /// one marked for this base type is created in every session that has a debugger type.
  /// </summary>
  public abstract class DebuggerType
  {
  }
}
