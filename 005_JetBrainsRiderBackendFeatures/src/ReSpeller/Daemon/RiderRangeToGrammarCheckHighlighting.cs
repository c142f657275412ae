/*
 * Marks one document range as a target for grammar checking and carries the checking context and
 * grammar-checker data that go with it. The range is stored once and is used both for the validity
 * check and as the highlighted span. The attribute id is fixed and registered as a hidden text
 * effect that transmits updates. The suppressed ids come from a static lookup keyed by the
 * checking context.
 */
using System.Collections.Generic;
using JetBrains.Application.I18n;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  [RegisterHighlighter(ATTRIBUTE_ID, GroupId = "Hidden", EffectType = EffectType.TEXT, TransmitUpdates = true)]
  public class RiderRangeToGrammarCheckHighlighting : ICustomAttributeIdHighlighting, ISuppressableStaticSeverityHighlighting
  {
    public const string ATTRIBUTE_ID = "Grammar checker target";

    /// <summary>
    /// Comment and ProtoComment share one id. The indexer at the bottom only accepts these five
    /// contexts; any other context throws KeyNotFoundException when SuppressedHighlightingIds is
    /// read.
    /// </summary>
    private static readonly Dictionary<CheckingContext, string[]> ourSuppressedHighlightingIdsMapping = new()
    {
      { CheckingContext.Comment, new[] { "GrammarMistakeInComment" } },
      { CheckingContext.ProtoComment, new[] { "GrammarMistakeInComment" } },

      { CheckingContext.MarkupAttribute, new[] { "GrammarMistakeInMarkupAttribute" } },
      { CheckingContext.MarkupText, new[] { "GrammarMistakeInMarkupText" } },

      { CheckingContext.StringLiteral, new[] { "GrammarMistakeInStringLiteral" } },
    };

    private readonly DocumentRange myRange;

    public RiderRangeToGrammarCheckHighlighting(DocumentRange documentRange, CheckingContext checkingContext, RiderGrammarCheckerData data)
    {
      myRange = documentRange;
      CheckingContext = checkingContext;
      Data = data;
    }

    public CheckingContext CheckingContext { get; }
    public RiderGrammarCheckerData Data { get; }
    public string ToolTip => "".NON_LOCALIZABLE();
    public string ErrorStripeToolTip => "".NON_LOCALIZABLE();

    public bool IsValid()
    {
      // Validity depends on the stored range alone; Data is never checked.
      return myRange.IsValid();
    }

    public DocumentRange CalculateRange()
    {
      return myRange;
    }

    public string AttributeId => ATTRIBUTE_ID;
    public string[] SuppressedHighlightingIds => ourSuppressedHighlightingIdsMapping[CheckingContext];
  }
}
