// Stand-in for the vendor platform's IRiderHighlighterSuppressor: keeps highlighters that it knows
// the other side shows by itself from being sent there.
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public interface IRiderHighlighterSuppressor
  {
    bool IsSuppressed(IHighlighter highlighter);
  }
}
