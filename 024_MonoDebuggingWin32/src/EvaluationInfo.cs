using JetBrains.Annotations;

namespace Mono.Debugging.Win32
{
  /// <summary>An evaluation the debugger runs in the debuggee, as the log tells it.</summary>
  public sealed class EvaluationInfo
  {
    public EvaluationInfo([NotNull] string evalDescription) => EvalDescription = evalDescription;

    [NotNull] public string EvalDescription { get; }
  }
}
