using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation
{
  /// <summary>
  /// The session's evaluators together: the first one gives the result, and an expression that
  /// one does not support goes to the next.
  /// </summary>
  [DebuggerSessionComponent]
  public class ExpressionEvaluators<TValue> : IExpressionEvaluators<TValue>
  {
    private readonly IReadOnlyList<IExpressionEvaluator<TValue>> myEvaluators;

    public ExpressionEvaluators(IEnumerable<IExpressionEvaluator<TValue>> evaluators)
    {
      myEvaluators = evaluators.ToList();
    }

    public IValueReference<TValue> Evaluate(IStackFrame frame, string expression, IEvaluationOptions options)
    {
      NotSupportedExpressionException notSupported = null;
      foreach (var evaluator in myEvaluators)
      {
        try
        {
          return evaluator.Evaluate(frame, expression, options);
        }
        catch (NotSupportedExpressionException e)
        {
          notSupported = e;
        }
      }

      throw notSupported ?? new NotSupportedExpressionException();
    }

    IValueReference IExpressionEvaluators.Evaluate(IStackFrame frame, string expression, IEvaluationOptions options) =>
      Evaluate(frame, expression, options);
  }
}
