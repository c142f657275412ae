/*
 * Highlighting that marks a document range and carries the ContextEntry for an AI documentation
 * target. It is registered as hidden, with no visual effect, with info severity in the
 * code-insights group, and with updates transmitted.
 */
using JetBrains.Application.UI.Controls.BulbMenu.ItemsSources;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.CodeInsights.Providers;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

[RegisterHighlighter("RiderLLMDocRangesHighlighter", GroupId = HighlighterGroupIds.HIDDEN, Layer = HighlighterLayer.CUSTOM, EffectType = EffectType.NONE, TransmitUpdates = true)]
[StaticSeverityHighlighting(Severity.INFO, typeof(HighlightingGroupIds.CodeInsights), AttributeId = AttributeId, OverlapResolve = OverlapResolveKind.NONE)]
public class CodeInsightsAiDocHighlighter(DocumentRange range, ContextEntry context) : IHighlighting, IHighlightingWithFeatureStatisticsKey
{
  public const string AttributeId = "RiderLLMDocRangesHighlighter";
  /// <summary>
  /// The range is fixed at construction and returned unchanged by CalculateRange.
  /// </summary>
  private readonly DocumentRange myRange = range;
  
  /// <summary>
  /// No tooltip is shown, so both tooltips are null.
  /// </summary>
  public string? ToolTip => null;
  public string? ErrorStripeToolTip => null;
  public DocumentRange CalculateRange() => myRange;

  public ContextEntry Context { get; } = context;

  /// <summary>
  /// No statistics key is reported for this highlighting.
  /// </summary>
  public int? GetStatisticsKey()
  {
    return null;
  }
}
