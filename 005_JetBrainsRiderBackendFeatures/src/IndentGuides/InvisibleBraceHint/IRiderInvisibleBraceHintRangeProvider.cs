/*
 * Computes the document range for a hint tied to a left brace node; the node may be null.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.IndentGuides.InvisibleBraceHint;

public interface IRiderInvisibleBraceHintRangeProvider
{
  DocumentRange GetHintRange([NotNull] IDocument document, [CanBeNull] ITreeNode lBraceNode);
}
