/*
 * Gutter mark highlighting placed over a doc comment's range. It has no tooltip and takes its
 * attribute id from its registered ID. It stays valid only while its range does, and a folding
 * highlighting for the same range refers to it.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.DocRender;

[RegisterHighlighter(
  ID,
  EffectType = EffectType.GUTTERMARK,
  GroupId = "Hidden",
  TransmitUpdates = true
)]
[StaticSeverityHighlighting(
  Severity.INFO,
  typeof(RiderInlineDocHighlightingsGroup),
  OverlapResolve = OverlapResolveKind.NONE,
  ShowToolTipInStatusBar = false
)]
public class RiderInlineDocGutterMarkHighlighting : ICustomAttributeIdHighlighting
{
  public const string ID = "Inline Doc Backend Gutter Highlighting";

  public string? ToolTip => null;

  public string? ErrorStripeToolTip => null;

  public string AttributeId => ID;

  public DocumentRange Range { get; init; }

  public bool IsValid() => Range.IsValid();

  public DocumentRange CalculateRange() => Range;
}
