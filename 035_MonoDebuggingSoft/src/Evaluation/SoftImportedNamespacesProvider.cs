using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Soft.CallStacks;

namespace Mono.Debugging.Soft.Evaluation
{
  /// <summary>The namespaces an expression sees: the frame's type's and those the options import.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftImportedNamespacesProvider : IImportedNamespacesProvider
  {
    public IEnumerable<string> GetImports(IStackFrame frame, IEvaluationOptions options) =>
      new[] { frame.GetSoftFrame().Method.DeclaringType.Namespace }.Where(x => !string.IsNullOrEmpty(x)).Concat(options.NamespaceImports).Distinct().ToList();
  }
}
