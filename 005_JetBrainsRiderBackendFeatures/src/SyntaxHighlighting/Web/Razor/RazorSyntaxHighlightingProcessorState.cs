/*
 * Holds at most one open text range while Razor code tokens are scanned. InitializeRange asserts
 * that no range is open, and ExtendRange asserts that one is. AddCodeHighlighting reports the
 * range as a code-block highlighting and then clears it, and CanAddHighlighting tells the caller
 * which of these calls is allowed next.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.Rider.Backend.Features.Highlightings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Web.Razor
{
  public class RazorSyntaxHighlightingProcessorState
  {
    private TextRange? CurrentRange { get; set; }

    public void InitializeRange(int startOffset, int endOffset)
    {
      Assertion.Assert(!CurrentRange.HasValue, "Rider Razor lexer highlighter failure: CurrentRange expected to be null");
      CurrentRange = new TextRange(startOffset, endOffset);
    }

    public void ExtendRange(int newEndOffset)
    {
      Assertion.AssertNotNull(CurrentRange, "Rider Razor lexer highlighter failure: CurrentRange expected to be NOT null");
      // Keeps the original start; for example, range 10–13 extended to 18 becomes 10–18.
      CurrentRange = new TextRange(CurrentRange.Value.StartOffset, newEndOffset); 
    }

    public bool CanAddHighlighting => CurrentRange.HasValue;
    
    public void AddCodeHighlighting([NotNull] IDocument document, [NotNull] IHighlightingConsumer context)
    {
      var documentRange = new DocumentRange(document, Assertion.NotNull(CurrentRange, "CurrentRange"));
      context.AddHighlighting(new RazorCodeBlockHighlighting(documentRange));
      CurrentRange = null;
    }
  }
}
