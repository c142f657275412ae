// Stand-in for the vendor platform's IHighlighterTooltipProvider: gives the tooltips of a highlighter
// in place of its highlighting's own.
using JetBrains.TextControl.DocumentMarkup.Adornments;
using JetBrains.UI.RichText;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IHighlighterTooltipProvider
  {
    bool ShouldShowTooltip(IHighlighter highlighter, HighlighterTooltipKind kind);
    RichText TryGetTooltip(IHighlighter highlighter, HighlighterTooltipKind kind);
  }
}
