using JetBrains.Annotations;
using Mono.Debugging.Client;

namespace Mono.Debugging.Evaluation.TypeResolution
{
  /// <summary>
  /// Unlike IEvaluatorTypeResolver, this takes no stack frame or options. Any further context must
  /// come from the implementation.
  /// </summary>
  public interface IExternalTypeResolver
  {
    ///<summary>
    /// Resolves a fully qualified type name of the give <paramref name="identifier" />,
    /// using debugger context information - stack, source location, and process.
    ///</summary>
    /// <remarks>
    /// For example, this method handles the situation when a generic
    /// type may refer to a using alias declared in the body of code.
    /// </remarks>
    /// <returns>A fully qualified name of the given type, 
    /// or <c>null</c> if it can't be resolved.</returns>
    [CanBeNull]
    string ResolveType(
      string identifier,
      SourceLocation location);
  }
}
