/*
 * Per-language quick definition support: it checks an element and picks the tree range to present.
 */
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.QuickDefinition;

public interface IQuickDefinitionLanguageService
{
  bool IsSupported(IDeclaredElement declaredElement);
  ITreeRange GetPresentableTreeRange(ITreeNode node);
}
