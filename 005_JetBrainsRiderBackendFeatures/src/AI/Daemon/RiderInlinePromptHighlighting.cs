/*
 * Carries the range found by the inline prompt highlighter. It has no tooltips, is valid only
 * while that range is, and reports the shared ID as its attribute id so the model creator can
 * select it.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.AI.Daemon;

[RegisterHighlighter(ID, EffectType = EffectType.TEXT, Layer = HighlighterLayer.ADDITIONAL_SYNTAX,
  GroupId = "Hidden", TransmitUpdates = true)]
[StaticSeverityHighlighting(Severity.INFO, typeof(RiderInlinePromptHighlightingGroup),
  OverlapResolve = OverlapResolveKind.NONE, ShowToolTipInStatusBar = false)]
public class RiderInlinePromptHighlighting : ICustomAttributeIdHighlighting
{
  public const string ID = "Inline Prompt Highlighting";

  private DocumentRange cur;

  public RiderInlinePromptHighlighting(DocumentRange range)
  {
    cur = range;
  }

  public string? ToolTip => null;

  public string? ErrorStripeToolTip => null;

  public string AttributeId => ID;
  public bool IsValid()
  {
    return cur.IsValid();
  }

  public DocumentRange CalculateRange()
  {
    return cur;
  }

}
