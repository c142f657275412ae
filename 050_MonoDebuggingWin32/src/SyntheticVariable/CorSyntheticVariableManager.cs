/*
 * Specializes synthetic variable handling for CorDebug values so that an exception thrown during
 * expression evaluation appears as a "$result" variable.
 */
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.SyntheticVariable;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.ValueRoles;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.SyntheticVariable
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSyntheticVariableManager : SyntheticVariableManager<ICorValue>
  {
    private readonly CorDebuggerSession mySession;

    public CorSyntheticVariableManager(
      IValueRoleFactory<ICorValue> valueRoleFactory, 
      IEvaluateResultHolder<ICorValue> evaluationResultHolder,
      CorDebuggerSession session)
      : base(valueRoleFactory, evaluationResultHolder)
    {
      mySession = session;
    }

    /// <summary>
    /// Always succeeds. The thrown exception value is wrapped as a "$result" reference whose type
    /// is the exception object's exact runtime type, mapped to metadata through the session, in the
    /// domain recorded by the evaluation result holder.
    /// </summary>
    protected override bool TryGetSyntheticFromEvalException(EvaluatorExceptionThrownException<ICorValue> evalException, out IImmediateSyntheticVariable<ICorValue> result)
    {
      result = new SyntheticVariableReference<ICorValue>(
        evalException.Exception, 
        "$result", 
        ValueRoleFactory,
        evalException.Exception.Value.GetExactType().GetMetadataType(mySession), 
        EvaluateResultHolder.DomainId);
      return true;
    }
  }

}
