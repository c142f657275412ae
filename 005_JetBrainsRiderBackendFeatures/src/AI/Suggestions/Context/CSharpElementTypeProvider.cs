/*
 * Classifies C# declared elements for the AI suggestion context. Elements that are not symbol
 * aliases, and global aliases, are reported as namespaces; any other alias is a named scope.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Util;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.DeclaredElements;

namespace JetBrains.Rider.Backend.Features.AI.Suggestions.Context
{
  [Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class CSharpElementTypeProvider : IElementTypeProvider
  {
    public ElementType GetElementType(IDeclaredElement declaredElement)
    {
      var symbolAlias = declaredElement as ISymbolAlias;
      // The null test catches every non-alias element, so types and members also yield NAMESPACE.
      return symbolAlias == null || symbolAlias.IsGlobal ? ElementType.NAMESPACE : ElementType.NAMED_SCOPE;
    }
  }
}
