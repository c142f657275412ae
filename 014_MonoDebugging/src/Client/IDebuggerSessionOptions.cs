namespace Mono.Debugging.Client
{
  /// <summary>The options of a session that its handlers read.</summary>
  public interface IDebuggerSessionOptions
  {
    /// <summary>Whether Debugger.BreakForUserUnhandledException stops (null: as the IDE decides, which is off).</summary>
    bool? SupportForDebuggerBreakWhenUserUnhandledExceptionEnabled { get; }
  }
}
