/*
 * Folding highlighting that hides a doc comment's range and carries the rendered HTML text shown
 * in its place. It stays valid only while its document range does, and it reports that range
 * unchanged.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.DocRender;

[RegisterHighlighter(
  ID,
  EffectType = EffectType.FOLDED,
  GroupId = "Hidden",
  TransmitUpdates = true
)]
[StaticSeverityHighlighting(
  Severity.INFO,
  typeof(RiderInlineDocHighlightingsGroup),
  OverlapResolve = OverlapResolveKind.NONE,
  ShowToolTipInStatusBar = false
)]
public class RiderInlineDocFoldingHighlighting : ICustomAttributeIdHighlighting
{
  public const string ID = "Inline Doc Backend Folding Highlighting";

  public string? ToolTip => null;

  public string? ErrorStripeToolTip => null;

  public string AttributeId => ID;

  public DocumentRange Range { get; init; }

  public string Text { get; init; }

  /// <summary>
  /// Refers to the gutter mark built over the same range, so the two highlightings come in pairs.
  /// </summary>
  public RiderInlineDocGutterMarkHighlighting ParentGutterHighlighting { get; init; }

  public bool IsValid() => Range.IsValid();

  public DocumentRange CalculateRange() => Range;
}
