/*
 * Registers the generic smart-step-into handler for the CorDebug debugger type, binding it to
 * CorAfterStepState and CorStepContext without adding behavior.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.Steppers;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSmartStepIntoHandler : SmartStepIntoHandler<ICorDebugThread, CorAfterStepState, CorStepContext>
  {
    public CorSmartStepIntoHandler(CorDebuggerSession session, ILogger logger)
      : base(session, logger)
    {
    }
  }
}
