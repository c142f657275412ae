// Stand-in for the vendor platform's SparseTextToCheck: the text of several pieces of a document joined to be checked, with
// where each piece stands in the document.
using System.Collections.Generic;
using System.Text;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.ReSpeller.Daemon
{
  public class SparseTextToCheck
  {
    private readonly StringBuilder myText = new();
    private readonly List<GrammarCheckerTextRange> myRanges = new();

    /// <summary>A piece of the text: its range in the joined text and in the document (invalid for
    /// padding that the document does not hold), and whether the checkers skip it.</summary>
    public class GrammarCheckerTextRange
    {
      public GrammarCheckerTextRange(TextRange rangeInText, DocumentRange documentRange, bool ignored)
      {
        RangeInText = rangeInText;
        DocumentRange = documentRange;
        Ignored = ignored;
      }

      public TextRange RangeInText { get; }
      public DocumentRange DocumentRange { get; }
      public bool Ignored { get; }
    }

    /// <summary>Adds a piece of text; the document range is invalid for text that the document does not hold.</summary>
    public void Append(string text, DocumentRange documentRange, bool ignored = false)
    {
      myRanges.Add(new GrammarCheckerTextRange(new TextRange(myText.Length, myText.Length + text.Length), documentRange, ignored));
      myText.Append(text);
    }

    public (string Text, IReadOnlyList<GrammarCheckerTextRange> Ranges) GetTextWithRanges() => (myText.ToString(), myRanges);

    public override string ToString() => myText.ToString();
  }
}
