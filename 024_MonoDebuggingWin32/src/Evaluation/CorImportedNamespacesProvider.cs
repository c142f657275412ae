using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.NewGen.Compilation;

namespace Mono.Debugging.Win32.Evaluation
{
  /// <summary>The namespaces an expression sees: the namespace of the frame's method's type and those the options import.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorImportedNamespacesProvider : IImportedNamespacesProvider
  {
    [Injected] public CorDebuggerSession Session { get; protected internal set; }

    public IEnumerable<string> GetImports(IStackFrame frame, IEvaluationOptions options) =>
      new[] { CorMetadataUtil.GetMetadataMethod(Session, frame.CorFrame())?.DeclaringType.NamespaceName }
        .Where(x => !string.IsNullOrEmpty(x)).Concat(options.NamespaceImports).Distinct().ToList();
  }
}
