// Stand-in for the vendor platform's StackTraceHighlighterUtil: the attribute ids of the names of a
// stack trace and the links to declared elements.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces
{
  public static class StackTraceHighlighterUtil
  {
    public const string ElementLinkPrefix = "clrelement://";

    public static string TryGetAttributeId(IdentifierNode node)
    {
      if (node.ParameterListExists) return "MelbeTra Stack Trace Method";
      return node.ResolveState.Candidates.Any(candidate => candidate is ITypeElement) ? "MelbeTra Stack Trace Type" : null;
    }

    /// <summary>A link to the first of the elements that has a CLR name, null if none has.</summary>
    public static string GetLink(IEnumerable<IDeclaredElement> elements)
    {
      var type = elements.OfType<ITypeElement>().FirstOrDefault();
      return type == null ? null : ElementLinkPrefix + type.GetClrName().FullName;
    }
  }
}
