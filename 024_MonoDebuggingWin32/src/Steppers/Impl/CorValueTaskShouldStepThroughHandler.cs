/*
 * Tells the stepper to step through methods of the ValueTask async method builders, both the
 * non-generic AsyncValueTaskMethodBuilder and AsyncValueTaskMethodBuilder`1, and through nothing
 * when the state has no owner type.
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
  public class CorValueTaskShouldStepThroughHandler : ICustomShouldStepThroughHandler<ICorThread, CorAfterStepState, CorStepContext>
  {
    public bool ShouldStepThrough(CorAfterStepState state)
    {
      IMetadataClassType ownerType = state.MethodInfo?.OwnerType;
      if (ownerType == null)
        return false;

      // The second check compares the open generic definition, so AsyncValueTaskMethodBuilder<int>
      // and AsyncValueTaskMethodBuilder<string> both match.
      return ownerType.FullName == "System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder" ||
             ownerType.GetGenericTypeDefinition().FullName == "System.Runtime.CompilerServices.AsyncValueTaskMethodBuilder`1";
    }
  }
}
