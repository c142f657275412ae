/*
 * Has the same language and presenter members as the lookup item contract, but applies them to
 * lookup item info. GetPresenter is marked pure and may return null.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup;

public interface IQuickDocProvidingLookupItemInfo : ILookupItemInfo {
  [NotNull]
  PsiLanguageType Language { get; }

  [CanBeNull]
  [Pure]
  IQuickDocPresenter GetPresenter();
}
