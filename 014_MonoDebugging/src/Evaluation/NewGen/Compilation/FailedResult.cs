using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Evaluation.NewGen.Compilation
{
  /// <summary>An expression that did not compile: the message to show and the compiler's diagnostics.</summary>
  public sealed class FailedResult
  {
    public FailedResult([NotNull] string errorMessage, [NotNull] IReadOnlyList<string> diagnostics)
    {
      ErrorMessage = errorMessage;
      Diagnostics = diagnostics;
    }

    [NotNull] public string ErrorMessage { get; }

    [NotNull] public IReadOnlyList<string> Diagnostics { get; }
  }
}
