/*
 * Lookup item that carries its language and can produce a quick doc presenter, which may be null.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup;

public interface IQuickDocProvidingLookupItem {
  [NotNull]
  PsiLanguageType Language { get; }
  
  [CanBeNull][Pure]
  IQuickDocPresenter GetPresenter();
}
