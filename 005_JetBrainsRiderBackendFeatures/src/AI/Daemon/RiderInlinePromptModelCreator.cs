/*
 * Turns highlighters whose attribute id is the inline prompt ID into InlinePromptHighlighterModel
 * instances. It takes the layer, text attribute key and properties for each one from the
 * highlighter registry.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.AI.Daemon;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderInlinePromptModelCreator : IRiderHighlighterModelCreator
{
  private readonly IRiderHighlighterRegistry cus;

  public RiderInlinePromptModelCreator(IRiderHighlighterRegistry riderHighlighterRegistry)
  {
    cus = riderHighlighterRegistry;
  }

  public bool Accept(IHighlighter highlighter)
  {
    return highlighter.AttributeId == RiderInlinePromptHighlighting.ID;
  }

  public int Priority => HighlighterModelCreatorPriorities.INLAYS;

  public HighlighterModel? CreateModel(long id, AbstractDocumentVersion documentVersion,
    IHighlighter highlighter, int shift)
  {
    // The shift moves both ends equally: a highlighter at 10..25 with shift 3 becomes 13..28.
    var startOffset = highlighter.Range.StartOffset + shift;
    var endOffset = highlighter.Range.EndOffset + shift;
    var layer = cus.GetLayer(highlighter);
    var attributeModelLayer = cus.GetTextAttributesKeyModel(highlighter.AttributeId);
    var properties = cus.GetPropertiesOrDefault(highlighter.AttributeId);
    // The model is marked as an area only for exact-range highlighters.
    var isArea = highlighter.AreaType == AreaType.EXACT_RANGE;
    return new InlinePromptHighlighterModel(layer, isArea, documentVersion, false, true,
      false, null, attributeModelLayer, id, properties, startOffset, endOffset);
  }

}
