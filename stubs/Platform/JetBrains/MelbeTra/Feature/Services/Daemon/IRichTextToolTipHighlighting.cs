// Stand-in for the vendor platform's IRichTextToolTipHighlighting: a highlighting whose tooltips are
// rich text.
using JetBrains.TextControl.DocumentMarkup.Adornments;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IRichTextToolTipHighlighting : IHighlighting
  {
    RichText TryGetTooltip(HighlighterTooltipKind kind);
  }
}
