using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;

namespace Mono.Debugging.Evaluation.NewGen.Compilation
{
  /// <summary>The namespaces the code of a frame imports, which names in an expression are looked up in.</summary>
  public interface IImportedNamespacesProvider
  {
    [NotNull] IEnumerable<string> GetImports([NotNull] IStackFrame frame, [NotNull] IEvaluationOptions options);
  }

  /// <summary>The assemblies the debuggee has loaded, as references for compiling code that runs in it.</summary>
  public interface IRoslynReferencesProvider
  {
    [NotNull] IEnumerable<Microsoft.CodeAnalysis.MetadataReference> GetReferences([NotNull] IStackFrame frame);
  }
}
