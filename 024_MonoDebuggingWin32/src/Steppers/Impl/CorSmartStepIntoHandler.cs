/*
 * Cor debugger binding of the generic smart step-into handler; it only forwards the session and
 * logger to the base class and adds no behavior of its own.
 */
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSmartStepIntoHandler : SmartStepIntoHandler<ICorThread, CorAfterStepState, CorStepContext>
  {
    public CorSmartStepIntoHandler(CorDebuggerSession session, ILogger logger) : base(session, logger)
    {
    }
  }

}
