/*
 * Turns grammar-check highlighters into protocol models for the frontend. `Accept` picks the
 * highlighters carrying a `RiderRangeToGrammarCheckHighlighting`. `CreateModel` then builds a
 * `GrammarCheckerTargetRangeHighlighterModel` from the registry's text attributes and properties,
 * the checked ranges, a target type mapped from the checking context, and the highlighter range
 * moved by `shift`.
 */
using System;
using System.Linq;
using JetBrains.Rider.Backend.Features.InlineDoc;
using JetBrains.Util.Collections;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.TestRunner.Abstractions.Extensions;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Rider.Model;
using JetBrains.TextControl.Data;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderGrammarMarkHighlighterModelCreator : IRiderHighlighterModelCreator
  {
    private readonly IRiderHighlighterRegistry myRiderHighlighterRegistry;

    public RiderGrammarMarkHighlighterModelCreator(IRiderHighlighterRegistry riderHighlighterRegistry)
    {
      myRiderHighlighterRegistry = riderHighlighterRegistry;
    }

    public bool Accept(IHighlighter highlighter)
    {
      // Because only highlighters with this highlighting are accepted, the `NotNull` lookup in
      // `CreateModel` holds for any highlighter routed here.
      return highlighter.GetHighlighting<RiderRangeToGrammarCheckHighlighting>() != null;
    }

    public int Priority => HighlighterModelCreatorPriorities.TYPO;

    public HighlighterModel CreateModel(long id, AbstractDocumentVersion documentVersion, IHighlighter highlighter, int shift)
    {
      // Both registry lookups are keyed by the highlighter's attribute id.
      var textAttributesKeyModel = myRiderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
      var properties = myRiderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);
      var riderRangeToGrammarCheckHighlighting = highlighter.GetHighlighting<RiderRangeToGrammarCheckHighlighting>().NotNull();
      // The document range is moved by `shift` before its offsets go into the model. For example,
      // 10..14 with shift 3 becomes 13..16+1, that is 13..17.
      var range = highlighter.Range.Shift(shift);
      // The target data copies the checked ranges into a list and takes the first suppressed
      // highlighting id. `First()` throws if that id collection is empty.
      return new GrammarCheckerTargetRangeHighlighterModel(new GrammarCheckerTargetDataModel(GetTargetType(riderRangeToGrammarCheckHighlighting.CheckingContext),
        riderRangeToGrammarCheckHighlighting.Data.Ranges.ToList(),
        riderRangeToGrammarCheckHighlighting.SuppressedHighlightingIds.First()), -1, true, documentVersion,
        false,
        false,
        false,
        null,
        textAttributesKeyModel,
        id,
        properties,
        range.StartOffset,
        range.EndOffset
      );
    }

    /// <summary>
    /// Maps the checking context to the frontend target kind. Comment and ProtoComment map to
    /// COMMENT, StringLiteral maps to LITERAL, and the five general, markup and XML-doc contexts
    /// map to OTHER. Any other value throws `ArgumentOutOfRangeException`.
    /// </summary>
    private GrammarCheckerTargetType GetTargetType(CheckingContext context)
    {
      switch (context)
      {
        case CheckingContext.Comment:
        case CheckingContext.ProtoComment:
          return GrammarCheckerTargetType.COMMENT;
        case CheckingContext.StringLiteral:
          return GrammarCheckerTargetType.LITERAL;
        case CheckingContext.General:
        case CheckingContext.MarkupAttribute:
        case CheckingContext.MarkupText:
        case CheckingContext.XmlDocOneString:
        case CheckingContext.XmlDocTagBody:
          return GrammarCheckerTargetType.OTHER;
        default:
          throw new ArgumentOutOfRangeException(nameof(context), context, null);
      }
    }
  }
}
