// Stand-in for the vendor platform's IRiderHighlighterRegistry: what the registered highlighters of an attribute id are drawn with.
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public interface IRiderHighlighterRegistry
  {
    int GetLayer(IHighlighter highlighter);
    TextAttributesKeyModel GetTextAttributesKeyModel(string attributeId);
    HighlighterProperties GetPropertiesOrDefault(string attributeId);
  }
}
