// Stand-in for the vendor platform's default highlighter model creator: any highlighter that no
// creator of a higher priority takes is sent as a highlighter of its range, drawn with the
// attributes of its id.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  [SolutionComponent]
  public class RiderDefaultHighlighterModelCreator : IRiderHighlighterModelCreator
  {
    private readonly IRiderHighlighterRegistry myRegistry;

    public RiderDefaultHighlighterModelCreator(IRiderHighlighterRegistry registry) { myRegistry = registry; }

    public bool Accept(IHighlighter highlighter) => true;

    public int Priority => HighlighterModelCreatorPriorities.DEFAULT;

    public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift) =>
      new DefaultHighlighterModel(null, true, highlighter.GutterMarkType != null, true, false, myRegistry.GetLayer(highlighter), false, documentVersion,
        false, false, false, "", myRegistry.GetTextAttributesKeyModel(highlighter.AttributeId), id, myRegistry.GetPropertiesOrDefault(highlighter.AttributeId),
        highlighter.Range.StartOffset + shift, highlighter.Range.EndOffset + shift);
  }
}
