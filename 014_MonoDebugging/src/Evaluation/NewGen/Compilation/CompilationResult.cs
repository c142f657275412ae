using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Mono.Debugging.Evaluation.NewGen.Compilation
{
  /// <summary>The outcome of compiling the lambdas of an expression: the compiler's errors, or the delegate each lambda became in the debuggee.</summary>
  public sealed class CompilationResult<TValue>
  {
    public CompilationResult([NotNull] IReadOnlyList<string> errors, [NotNull] Dictionary<LambdaExpressionSyntax, TValue> calculatedLambdas)
    {
      Errors = errors;
      CalculatedLambdas = calculatedLambdas;
    }

    [NotNull] public IReadOnlyList<string> Errors { get; }

    public bool HasErrors => Errors.Count > 0;

    [NotNull] public Dictionary<LambdaExpressionSyntax, TValue> CalculatedLambdas { get; }
  }
}
