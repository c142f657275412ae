// Stand-in for the vendor platform's references of a node: those that a file's reference provider makes (none: nothing resolves in the stand-in).
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Resolve
{
  public static class ReferencesEx
  {
    public static IReadOnlyList<IReference> GetReferences(this ITreeNode node, IReferenceProvider referenceProvider) => new List<IReference>();

    /// <summary>The range of the reference's node in its document.</summary>
    public static JetBrains.DocumentModel.DocumentRange GetDocumentRange(this IReference reference) => reference.GetTreeNode().GetDocumentRange();
  }
}
