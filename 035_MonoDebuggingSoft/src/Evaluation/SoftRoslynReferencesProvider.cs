using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Soft.CallStacks;

namespace Mono.Debugging.Soft.Evaluation
{
  /// <summary>The assemblies an expression compiled by Roslyn (a lambda) references: those loaded into the frame's domain that the debugger can read.</summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftRoslynReferencesProvider : IRoslynReferencesProvider
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }

    public IEnumerable<MetadataReference> GetReferences(IStackFrame frame)
    {
      var domain = Session.AppDomainsManager.TryGetAppDomainInfo(frame.GetSoftFrame().Domain);
      return domain == null
        ? Enumerable.Empty<MetadataReference>()
        : domain.GetAllAssemblies().Select(x => x.MetadataReferenceForRoslyn?.Reference).Where(x => x != null).ToList();
    }
  }
}
