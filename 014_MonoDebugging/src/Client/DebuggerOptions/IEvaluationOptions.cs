using System.Collections.Generic;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Client.DebuggerOptions
{
  /// <summary>The options an expression is evaluated with.</summary>
  public interface IEvaluationOptions : IPresentationOptions
  {
    /// <summary>Namespaces imported at the place of evaluation, for resolving short type names.</summary>
    IReadOnlyList<string> NamespaceImports { get; }

    IReadOnlyList<ExtraAssemblyInfo> ExtraAssemblyInfos { get; }

    bool PinToTopShouldChangePresentation { get; }

    bool ShowTypeVariables { get; }
  }
}
