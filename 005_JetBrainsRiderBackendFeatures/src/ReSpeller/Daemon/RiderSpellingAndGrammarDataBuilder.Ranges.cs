using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

public partial class RiderSpellingAndGrammarDataBuilder
{
  /// <summary>
  /// The document ranges of the text from start to end (both in it) of the text to check: one for
  /// each piece of the document that the text covers there; pieces that the document does not hold
  /// (padding) and pieces that the checkers skip give none.
  /// </summary>
  private static DocumentRange[] GetOriginalRanges(SparseTextToCheck textToCheck, int start, int end)
  {
    var wanted = new TextRange(start, end + 1);
    var result = new List<DocumentRange>();
    foreach (var range in textToCheck.GetTextWithRanges().Ranges)
    {
      if (range.Ignored || !range.DocumentRange.IsValid())
        continue;
      var from = System.Math.Max(wanted.StartOffset, range.RangeInText.StartOffset);
      var to = System.Math.Min(wanted.EndOffset, range.RangeInText.EndOffset);
      if (from >= to)
        continue;
      var shift = range.DocumentRange.StartOffset.Offset - range.RangeInText.StartOffset;
      result.Add(new DocumentRange(range.DocumentRange.Document, new TextRange(from + shift, to + shift)));
    }
    return result.ToArray();
  }
}
