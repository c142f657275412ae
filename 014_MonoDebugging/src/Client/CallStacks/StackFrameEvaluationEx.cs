using JetBrains.Annotations;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Client.CallStacks
{
  public static class StackFrameEvaluationEx
  {
    /// <summary>Evaluates the expression in the frame with the session's evaluation options.</summary>
    [NotNull]
    public static IValue EvaluateExpression([NotNull] this IStackFrame frame, [NotNull] string expression) =>
      frame.EvaluateExpression(expression, frame.DebuggerSession.EvaluationOptions);
  }
}
