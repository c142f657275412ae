/*
 * Sends an expression through the session's evaluators in the order given and returns the result
 * of the first one that does not throw NotSupportedExpressionException. Each evaluation first
 * tells the shared result holder which frame it starts in, then records either the value or the
 * EvaluatorException it ended with.
 */
using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.EvaluateResultValueTracker;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation
{
  /// <summary>
  /// The session's evaluators together: the first one gives the result, and an expression that
  /// one does not support goes to the next. Each evaluation's value, or the error it ended with, is
  /// kept as the session's last result.
  /// </summary>
  [DebuggerSessionComponent]
  public class ExpressionEvaluators<TValue> : IExpressionEvaluators<TValue>
  {
    /// <summary>
    /// Materialized once, so every evaluation tries the evaluators in the same order.
    /// </summary>
    private readonly IReadOnlyList<IExpressionEvaluator<TValue>> myEvaluators;
    private readonly EvaluateResultHolder<TValue> myResultHolder;

    public ExpressionEvaluators(IEnumerable<IExpressionEvaluator<TValue>> evaluators, EvaluateResultHolder<TValue> resultHolder)
    {
      myEvaluators = evaluators.ToList();
      myResultHolder = resultHolder;
    }

    public IValueReference<TValue> Evaluate(IStackFrame frame, string expression, IEvaluationOptions options)
    {
      myResultHolder.OnEvaluationStarted(frame);
      try
      {
        var result = EvaluateFirstSupported(frame, expression, options);
        // Only a non-null value is recorded.
        if (result.GetValue(options) is { } value)
          myResultHolder.OnSucceeded(value);
        return result;
      }
      catch (EvaluatorException e)
      {
        myResultHolder.OnFailed(e);
        // The failure is recorded, then passed on unchanged to the caller.
        throw;
      }
    }

    private IValueReference<TValue> EvaluateFirstSupported(IStackFrame frame, string expression, IEvaluationOptions options)
    {
      NotSupportedExpressionException notSupported = null;
      foreach (var evaluator in myEvaluators)
      {
        try
        {
          // Any exception other than not-supported ends the search at once.
          return evaluator.Evaluate(frame, expression, options);
        }
        catch (NotSupportedExpressionException e)
        {
          notSupported = e;
        }
      }

      // When every evaluator declines, the last one's exception is thrown; with no evaluators, a
      // new one.
      throw notSupported ?? new NotSupportedExpressionException();
    }

    IValueReference IExpressionEvaluators.Evaluate(IStackFrame frame, string expression, IEvaluationOptions options) =>
      Evaluate(frame, expression, options);
  }
}
