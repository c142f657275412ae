/*
 * Cor debugger binding of the generic synthetic additional-values provider for ICorValue; the
 * constructor forwards the value services, synthetic variable manager and evaluation result holder
 * to the base class and adds nothing else.
 */
using JetBrains.Debugger.CorApi.Cache;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.SyntheticVariable;
using Mono.Debugging.Backend.Values;

namespace Mono.Debugging.Win32.SyntheticVariable
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSyntheticAdditionalValuesProvider : SyntheticAdditionalValuesProvider<ICorValue>
  {
    public CorSyntheticAdditionalValuesProvider(
      IValueServicesFacade<ICorValue> valueServicesFacade,
      SyntheticVariableManager<ICorValue> syntheticVariableManager,
      IEvaluateResultHolder<ICorValue> holder) : base(valueServicesFacade, syntheticVariableManager, holder)
    {
    }
  }
}
