using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation
{
  /// <summary>Evaluates an expression in a frame with the session's expression evaluators.</summary>
  public interface IExpressionEvaluators
  {
    [NotNull] IValueReference Evaluate([NotNull] IStackFrame frame, [NotNull] string expression, [NotNull] IEvaluationOptions options);
  }

  public interface IExpressionEvaluators<TValue> : IExpressionEvaluators
  {
    [NotNull] new IValueReference<TValue> Evaluate([NotNull] IStackFrame frame, [NotNull] string expression, [NotNull] IEvaluationOptions options);
  }

  /// <summary>One way of evaluating expressions; the session tries its evaluators in turn.</summary>
  public interface IExpressionEvaluator<TValue>
  {
    [NotNull] IValueReference<TValue> Evaluate([NotNull] IStackFrame frame, [NotNull] string expression, [NotNull] IEvaluationOptions options);
  }
}
