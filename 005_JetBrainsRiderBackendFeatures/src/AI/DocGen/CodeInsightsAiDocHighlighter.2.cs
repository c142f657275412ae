/*
 * Highlighting that marks a document range and carries an AI doc context entry; it is registered
 * as a hidden hint-severity code insight with no visual effect, shows no tooltips and reports no
 * statistics key.
 */
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.RichText;
using JetBrains.MelbeTra.Feature.Services.CodeInsights;


namespace JetBrains.Rider.Backend.Features.AI.DocGen;

[RegisterHighlighter(AttributeId,
    GroupId = "Hidden", EffectType = EffectType.None,
    Layer = HighlighterLayer.DIFF_PLUS_ONE, TransmitUpdates = true)]
[StaticSeverityHighlighting(Severity.HINT, typeof(HighlightingGroupIds.CodeInsights), AttributeId = AttributeId,
    OverlapResolve = OverlapResolveKind.NONE)]
public class CodeInsightsAiDocHighlighter : IHighlighting, IHighlightingWithFeatureStatisticsKey
{
    /// <summary>
    /// Both the registration attribute and the severity attribute refer to this id, which ties them
    /// to the same highlighter.
    /// </summary>
    public const string AttributeId = "RiderLLMDocRangesHighlighter";
    /// <summary>
    /// Fixed at construction, and CalculateRange returns it unchanged.
    /// </summary>
    private readonly DocumentRange myRange;
    public string ToolTip { 
        get => null; }

    public string ErrorStripeToolTip { get => null;  }

    public CodeInsightsAiDocHighlighter(DocumentRange range, ContextEntry context)
    {
        this.myRange = range;
        this.Context = context;
    }

    public DocumentRange CalculateRange()
    {
        return myRange;
    }

    public ContextEntry Context { get; }
    public int? GetStatisticsKey()
    {
        return null;
    }
}
