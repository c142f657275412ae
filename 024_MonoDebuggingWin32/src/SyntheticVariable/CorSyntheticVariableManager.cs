/*
 * Builds synthetic variable references for exceptions in the Cor debugger: one for an exception
 * thrown during an evaluation, stored under ResultKey, and one for an exception thrown in the
 * debuggee, stored under ExceptionKey. Both resolve the metadata type from the value's exact
 * runtime type through the session.
 */
using JetBrains.Debugger.CorApi.Cache;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.SyntheticVariable;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Values;

namespace Mono.Debugging.Win32.SyntheticVariable
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorSyntheticVariableManager : SyntheticVariableManager<ICorValue>
  {
    private readonly CorDebuggerSession mySession;

    public CorSyntheticVariableManager(
      IValueRoleFactory<ICorValue> valueRoleFactory,
      IEvaluateResultHolder<ICorValue> evaluationResultHolder,
      CorDebuggerSession session) : base(valueRoleFactory, evaluationResultHolder)
    {
      mySession = session;
    }

    /// <summary>
    /// Always produces a reference and returns true; the app domain comes from the evaluation
    /// result holder, not from a stack frame.
    /// </summary>
    protected override bool TryGetSyntheticFromEvalException(
      EvaluatorExceptionThrownException<ICorValue> evalException,
      out IImmediateSyntheticVariable<ICorValue> result)
    {
      var value = evalException.Exception.Value;

      result = new SyntheticVariableReference<ICorValue>(
        evalException.Exception,
        ResultKey,
        ValueRoleFactory,
        value.GetExactType().GetMetadataType(mySession),
        EvaluateResultHolder.DomainId);

      return true;
    }

    /// <summary>
    /// Here the app domain id is taken from the supplied stack frame.
    /// </summary>
    protected override IImmediateSyntheticVariable<ICorValue> CreateSyntheticVariableForThrownException(ICorValue exception, IStackFrame stackFrame) => new SyntheticVariableReference<ICorValue>(
      exception,
      ExceptionKey,
      ValueRoleFactory,
      exception.Value.GetExactType().GetMetadataType(mySession),
      stackFrame.GetAppDomainId());
  }
}
