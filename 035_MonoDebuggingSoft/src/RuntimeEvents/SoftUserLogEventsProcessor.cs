/*
 * Forwards a user log event's level, category and message to the session's target debug output.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftUserLogEventsProcessor
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }

    public void HandleUserLogEvents(UserLogEvent @event)
    {
      Session.OnTargetDebug(@event.Level, @event.Category, @event.Message);
    }
  }
}
