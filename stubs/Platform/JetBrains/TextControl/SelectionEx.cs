// Stand-in for the vendor platform's helpers of an editor's selection.
using System.Linq;
using JetBrains.DocumentModel;

namespace JetBrains.TextControl
{
  public static class SelectionEx
  {
    public static bool HasSelection(this ISelection selection) => selection.Ranges.Value.Any(range => !range.TextRange.IsEmpty);

    /// <summary>The one selected range of the document, where the caret is (the first range).</summary>
    public static JetBrains.Util.TextRange OneDocRangeWithCaret(this ISelection selection) => selection.Ranges.Value.FirstOrDefault().TextRange;
  }
}
