/*
 * Registers the soft debugger's async frame values provider as a session component; it passes the
 * logger to the shared base class and keeps the session it was given.
 */
using Mono.Debugging.Autofac;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Soft.Values;
using JetBrains.Util;

namespace Mono.Debugging.Soft.CallStacks.Async
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftAsyncFrameValuesProvider : AsyncFrameValuesProvider<StackFrame, Value>
  {
    private readonly SoftDebuggerSession mySession;

    public SoftAsyncFrameValuesProvider(SoftDebuggerSession session, ILogger logger) : base(logger)
    {
      mySession = session;
    }
  }
}
