using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.NewGen.Compilation;

namespace Mono.Debugging.Win32.Evaluation
{
  /// <summary>The assemblies an expression compiled by Roslyn (a lambda) references: those of the frame's app domain that are files.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorRoslynReferencesProvider : IRoslynReferencesProvider
  {
    [Injected] public CorDebuggerSession Session { get; protected internal set; }

    public IEnumerable<MetadataReference> GetReferences(IStackFrame frame) =>
      frame.GetCorAppDomain() is { } appDomain && Session.AppDomainsManager.TryGetAppDomainInfo(appDomain) is { } domain
        ? domain.GetAllAssemblies().Select(x => x.MetadataReferenceForRoslyn?.Reference).Where(x => x != null).ToList()
        : Enumerable.Empty<MetadataReference>();
  }
}
