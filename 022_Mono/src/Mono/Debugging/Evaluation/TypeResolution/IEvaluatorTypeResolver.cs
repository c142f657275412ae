using JetBrains.Annotations;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation.TypeResolution
{
  /// <summary>
  /// Callers must handle a null result, which means the identifier is unresolved.
  /// </summary>
  public interface IEvaluatorTypeResolver
  {
    /// <summary>
    /// Tries to resolve a fully qualified name of the given <paramref name="identifier" />,
    /// using the debuggee's and the evaluator's type resolvers.
    /// </summary>
    /// <returns>A fully qualified name of the given type, 
    /// or <c>null</c> if it can't be resolved.</returns>
    [CanBeNull]
    string Resolve(
      [NotNull] IStackFrame ctx,
      [NotNull] IEvaluationOptions options,
      [NotNull] string identifier,
      SourceLocation location);
  }
}
