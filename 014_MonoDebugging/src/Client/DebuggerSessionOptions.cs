using JetBrains.Annotations;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Client
{
  /// <summary>The options a session is started with.</summary>
  public class DebuggerSessionOptions
  {
    public DebuggerSessionOptions([NotNull] EvaluationOptions evaluationOptions) => EvaluationOptions = evaluationOptions;

    [NotNull] public EvaluationOptions EvaluationOptions { get; }
  }
}
