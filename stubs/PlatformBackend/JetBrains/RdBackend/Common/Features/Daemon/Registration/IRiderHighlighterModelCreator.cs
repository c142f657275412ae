// Stand-in for the vendor platform's IRiderHighlighterModelCreator: makes the protocol's model of the highlighters it accepts (those of higher priority first).
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public interface IRiderHighlighterModelCreator
  {
    bool Accept(IHighlighter highlighter);
    int Priority { get; }
    HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift);
  }
}
