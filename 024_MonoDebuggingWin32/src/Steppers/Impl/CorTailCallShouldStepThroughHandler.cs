/*
 * Tells the stepper to step through RuntimeHelpers.DispatchTailCalls, matched by method name and
 * the owning type's full name; every other method, and a state without method metadata, gives
 * false.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorTailCallShouldStepThroughHandler : ICustomShouldStepThroughHandler<ICorThread, CorAfterStepState, CorStepContext>
  {
    public bool ShouldStepThrough(CorAfterStepState state)
    {
      if (state.MethodInfo != null && state.MethodInfo.Method?.Name == "DispatchTailCalls" && state.MethodInfo.OwnerType?.FullName == "System.Runtime.CompilerServices.RuntimeHelpers")
        return true;
      return false;
    }
  }
}
