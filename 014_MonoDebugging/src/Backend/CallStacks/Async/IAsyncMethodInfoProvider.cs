using Debugger.Common;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

namespace Mono.Debugging.Backend.CallStacks.Async
{
  /// <summary>Finds, through a runtime's modules and symbols, the async method a state machine runs and where it awaits.</summary>
  public interface IAsyncMethodInfoProvider<TValue, TModule, TFrame> where TValue : class
  {
    /// <summary>Null when the state machine's module or method cannot be found.</summary>
    [CanBeNull] AsyncMethodInfo Retrieve([NotNull] AsyncStateMachineDecorator<TValue> asyncStateMachine, SymbolsSourceType symbolsSourceType);
  }
}
