// Stand-in for the vendor platform's MatchingBraceUtil: the range of a construct up to the node
// where its hint stops.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.MatchingBrace
{
  public static class MatchingBraceUtil
  {
    public static DocumentRange PrepareRange(IDocument document, ITreeNode construct, ITreeNode stopperNode)
    {
      var start = construct.GetDocumentRange();
      var stop = stopperNode.GetDocumentRange();
      if (!start.IsValid() || !stop.IsValid() || stop.TextRange.StartOffset < start.TextRange.StartOffset) return DocumentRange.InvalidRange;
      return new DocumentRange(document, new JetBrains.Util.TextRange(start.TextRange.StartOffset, stop.TextRange.StartOffset));
    }
  }
}
