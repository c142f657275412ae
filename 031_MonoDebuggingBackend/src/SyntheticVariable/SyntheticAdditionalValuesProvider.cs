/*
 * Supplies the extra locals a frame shows after an evaluation: first a $result entry built from
 * what the evaluate-result holder last recorded, then one group with every synthetic variable the
 * manager holds for the frame. The value services facade turns each reference into a displayable
 * value. The constructor is protected, so only a subclass can create an instance.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Evaluation;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.Values;

namespace Mono.Debugging.Backend.SyntheticVariable {
  public class SyntheticAdditionalValuesProvider<TValue> : IAdditionalValuesProvider where TValue : class {
    private readonly IValueServicesFacade<TValue> myValueServicesFacade;
    private readonly SyntheticVariableManager<TValue> mySyntheticVariableManager;
    private readonly IEvaluateResultHolder<TValue> myEvaluateResultHolder;

    protected SyntheticAdditionalValuesProvider(IValueServicesFacade<TValue> valueServicesFacade,
                                                SyntheticVariableManager<TValue> syntheticVariableManager,
                                                IEvaluateResultHolder<TValue> evaluateResultHolder) {
      myValueServicesFacade = valueServicesFacade;
      mySyntheticVariableManager = syntheticVariableManager;
      myEvaluateResultHolder = evaluateResultHolder;
    }

    /// <summary>
    /// Being an iterator, this body runs only when the caller enumerates, so the holder and manager
    /// are read at that moment. Native frames get no extra locals.
    /// </summary>
    public IEnumerable<IValueEntity> GetAdditionalLocals(IStackFrame frame, JetBrains.Lifetimes.Lifetime lifetime) {
      if (frame.Properties.FrameKind == StackFrameKind.NativeFrame) {
        yield break;
      }

      // A failed evaluation wins: its exception is shown as a stub named $result and the success
      // branch is skipped.
      if (myEvaluateResultHolder.ExceptionEvalResult?.EvalException is {} evalException) {
        yield return myValueServicesFacade.ValueRenderers.GetValueStubForException(evalException, "$result", frame);
      }
      else if (myEvaluateResultHolder.SuccessEvalResult is {} successEvalInfo) {
        // A void expression that created exactly one synthetic variable shows that newest variable
        // as $result instead of an empty void value. The same variable still appears in the group
        // below.
        if (successEvalInfo.EvalSuccessType.IsVoid() &&
            myEvaluateResultHolder.CreatedSyntheticVariablesCountWithinCall == 1) {
          yield return
            mySyntheticVariableManager.GetAll(frame)
                                      .Last()
                                      .ToFrameBound(frame)
                                      .ToNameBound("$result")
                                      .ToValue(myValueServicesFacade);
        }
        else {
          // Otherwise the returned value becomes $result, tagged with its type and the frame's app
          // domain.
          yield return new SyntheticVariableReference<TValue>(successEvalInfo.EvalSuccessValue, "$result",
                                                              myValueServicesFacade.RoleFactory, successEvalInfo.EvalSuccessType, frame.GetAppDomainId())
                       .ToFrameBound(frame)
                       .ToValue(myValueServicesFacade);
        }
      }

      // Materialized once so the emptiness check and the group read the same snapshot.
      var variables = mySyntheticVariableManager.GetAll(frame).ToList();

      if (variables.Any()) {
        yield return new SyntheticVariableGroup(
          variables
            .Select(x =>
                      x.ToFrameBound(frame)
                       .ToValue(myValueServicesFacade)
            ));
      }
    }
  }
}
