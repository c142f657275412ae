/*
 * Supplies fallback quick-definition rules for both known and unknown languages. Type elements,
 * type members and local variables are accepted; type parameters and everything else are rejected,
 * and a declaration is presented as a range of exactly that node. Both members are virtual so
 * language-specific services can widen them.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [Language(typeof (KnownLanguage), Instantiation.DemandAnyThreadSafe)]
  [Language(typeof (UnknownLanguage), Instantiation.DemandAnyThreadSafe)]
  public class DefaultQuickDefinitionLanguageService : IQuickDefinitionLanguageService
  {
    public virtual bool IsSupported(IDeclaredElement declaredElement)
    {
      switch (declaredElement)
      {
        // Tested before ITypeElement, so a type parameter that also matches a later case is still
        // rejected.
        case ITypeParameter _:
          return false;
        case ITypeElement _:
        case ITypeMember _:
        case ILocalVariable _:
          return true;
        default:
          return false;
      }
    }

    public virtual ITreeRange GetPresentableTreeRange([NotNull] ITreeNode node) => new TreeRange(node);
  }
}
