/*
 * Registers the Cor-debugger variant of the generic global-watch evaluator for ICorValue values,
 * forwarding the session and value services to the base class with no added behavior.
 */
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.Win32.Evaluation;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorDebuggerGlobalWatchEvaluator : DebuggerGlobalWatchEvaluator<ICorValue>
{
  public CorDebuggerGlobalWatchEvaluator(CorDebuggerSession debuggerSession, IValueServicesFacade<ICorValue> servicesFacade)
    : base(debuggerSession, servicesFacade)
  {
  }
}
