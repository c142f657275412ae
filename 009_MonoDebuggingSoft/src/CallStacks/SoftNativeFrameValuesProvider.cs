/*
 * Registers the soft debugger's values provider for native frames as a session component, passing
 * the logger to the shared base class and keeping the session it receives.
 */
using JetBrains.Lifetimes;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugger.Soft;
using Mono.Debugging.Soft.Values;
using JetBrains.Util;

namespace Mono.Debugging.Soft.CallStacks
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftNativeFrameValuesProvider : NativeFrameValuesProvider<StackFrame, Value>
  {
    private readonly SoftDebuggerSession mySession;

    public SoftNativeFrameValuesProvider(SoftDebuggerSession session, ILogger logger)
      : base(logger)
    {
      mySession = session;
    }
  }
}
