// Stand-in for the vendor platform's registry of highlighters: a highlighter's layer is its own; the protocol's attribute keys and properties carry nothing here.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  [SolutionComponent]
  public class RiderHighlighterRegistry : IRiderHighlighterRegistry
  {
    public int GetLayer(IHighlighter highlighter) => highlighter.Layer ?? 0;
    public TextAttributesKeyModel GetTextAttributesKeyModel(string attributeId) => new TextAttributesKeyModel();
    public HighlighterProperties GetPropertiesOrDefault(string attributeId) => new HighlighterProperties();
  }
}
