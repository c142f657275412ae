// Stand-in for the vendor platform's RiderHighlighterDescription: a highlighter that the backend
// registered, from its RegisterHighlighter attribute.
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public sealed class RiderHighlighterDescription
  {
    public RiderHighlighterDescription(RegisterHighlighterAttribute attribute) { Attribute = attribute; }

    public RegisterHighlighterAttribute Attribute { get; }
    public string AttributeId => Attribute.AttributeId;
    public string HighlighterID => Attribute.AttributeId;
    public override string ToString() => AttributeId;
  }
}
