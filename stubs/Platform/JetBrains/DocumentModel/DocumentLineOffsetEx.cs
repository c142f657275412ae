// Stand-in for the vendor platform's offset of a line of a document given by its plain index.
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.DocumentModel
{
  public static class DocumentLineOffsetEx
  {
    public static int GetLineStartOffset(this IDocument document, int line) => document.GetLineStartOffset((Int32<DocLine>)line);
  }
}
