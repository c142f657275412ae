/*
 * Forwards user log events from the debuggee to the session as debug output, passing level,
 * category and message through unchanged.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof (SoftDebuggerType))]
  public class SoftUserLogEventsProcessor
  {
    [Injected]
    public SoftDebuggerSession Session { get; protected internal set; }

    public void HandleUserLogEvents(UserLogEvent @event) => this.Session.OnTargetDebug(@event.Level, @event.Category, @event.Message);
  }
}
