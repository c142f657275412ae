// Stand-in for the vendor platform's StackTraceResolveHelper: resolves the names of a stack trace in
// the solution's code model (types by their CLR names, methods among their type's members), and
// finds where an element is named in code.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace
{
  public static class StackTraceResolveHelper
  {
    public static void ResolveCandidates(IdentifierNode node, ISolution solution)
    {
      var scope = solution.GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true);
      Resolve(node, scope);
    }

    private static void Resolve(IdentifierNode node, JetBrains.MelbeTra.Psi.Caches.ISymbolScope scope)
    {
      if (node.Qualifier != null) Resolve(node.Qualifier, scope);
      foreach (var argument in node.TypeParameters) Resolve(argument, scope);
      foreach (var parameter in node.ParameterList ?? new List<ParameterNode>()) Resolve(parameter.Type, scope);
      var type = node.ParameterListExists ? null : scope.GetTypeElementByCLRName(node.QualifiedName);
      if (type != null)
      {
        node.ResolveState = new ResolveState(NodeState.ResolvedActual, new IDeclaredElement[] { type });
        return;
      }
      var container = node.Qualifier == null ? null : scope.GetTypeElementByCLRName(node.Qualifier.QualifiedName);
      if (container == null) return;
      var members = container.GetMembers().Where(member => member.ShortName == node.Name).ToList();
      node.ResolveState = members.Count > 0
        ? new ResolveState(NodeState.ResolvedActual, members)
        : new ResolveState(NodeState.ResolvedPart, new IDeclaredElement[] { container });
    }

    /// <summary>Where the element is declared, in the files of the code.</summary>
    public static StackTraceNavigationInfo GetNavigationsToCodeWithElement(IDeclaredElement element, IdentifierNode node, ISolution solution, CompositeNode root) =>
      new StackTraceNavigationInfo(element.GetDeclarations().Select(declaration => new TextNavigationPoint(declaration.GetSourceFile(), declaration.GetNameDocumentRange().TextRange)).ToList());
  }

  public sealed class StackTraceNavigationInfo
  {
    public StackTraceNavigationInfo(IList<TextNavigationPoint> textRanges) { TextRanges = textRanges; }
    public IList<TextNavigationPoint> TextRanges { get; }
  }
}
