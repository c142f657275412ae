/*
 * Lists the namespaces that an expression evaluated in a frame can use. These are the namespace of
 * the frame's declaring type, then the non-aliased namespace imports in the method's symbols, then
 * the evaluation options' imports, with duplicates removed.
 */
using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Soft.CallStacks;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.Evaluation
{
  /// <summary>The namespaces an expression sees: the frame's type's, those its method's symbols import (its usings), and those the options import.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftImportedNamespacesProvider : IImportedNamespacesProvider
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }

    public IEnumerable<string> GetImports(IStackFrame frame, IEvaluationOptions options)
    {
      var method = frame.GetSoftFrame().Method;
      // A module with no symbol reader gives null symbols, and so the method has no usings.
      var symbols = Session.AppDomainsManager.GetOrCreateModuleInfo(method.DeclaringType.Module).Reader?.GetMethod((uint)method.MetadataToken);
      var usings = symbols?.GetImports().OfType<ManagedImport>().Where(x => x.Alias == null).Select(x => x.Namespace) ?? Enumerable.Empty<string>();
      // Empty names are dropped only from the type's namespace and the usings, before the options'
      // imports are appended. Example: a type in App.Core, usings System and App.Core, and the
      // option System.Linq give App.Core, System, System.Linq.
      return new[] { method.DeclaringType.Namespace }.Concat(usings).Where(x => !string.IsNullOrEmpty(x)).Concat(options.NamespaceImports).Distinct().ToList();
    }
  }
}
