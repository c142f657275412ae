// Stand-in for the vendor platform's HighlightingInfo: a highlighting at its range of a document.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed class HighlightingInfo
  {
    public HighlightingInfo(DocumentRange range, IHighlighting highlighting)
    {
      Range = range;
      Highlighting = highlighting;
    }

    public DocumentRange Range { get; }
    public IHighlighting Highlighting { get; }
    public override string ToString() => $"{Range}: {Highlighting.ToolTip}";
  }
}
